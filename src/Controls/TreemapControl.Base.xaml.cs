/*
 * Turns a layout result into a nested treemap and tracks which items the user has picked.
 * CreateStructure builds a data table, then chooses the size (value) block and the color block,
 * first by their stored GUIDs and then by fallbacks. GetTreeFromDataTable and CreateTree then walk
 * the table rows into top groups, groups and leaf items, and assign the result to Data. Clicks on
 * items fill _selectedItems, which sets which expander buttons appear, feeds drill-down, and is
 * handed to the base class through SelectedValuesFunc. _isTemporaryMasterActive follows the master
 * button and, when set, makes a click run the base master action instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BoardClientLibrary.Utilities;
using BoardLayoutConfigurator;
using BoardProcedures;
using BoardServerInterface;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardSharedStructures.BoardBaseClasses;

// ReSharper disable PossibleInvalidOperationException
namespace BoardToolbox.Controls
{
    public sealed partial class TreemapControl : BoardToolboxControlWithLayout, ISelectingControl, IDrillableControl, IAddinToolboxControl, ISilverlightControlProvider
    {
        #region constants

        const DXGrid.ToolbarMode ToolbarMode = DXGrid.ToolbarMode.Full;

        #endregion constants
        #region atributes

        /// <summary>
        /// Persisted block ids (their properties are designer-visible, unlike the Block
        /// properties). CreateStructure uses them to find the blocks again in the current layout,
        /// and Guid.Empty means no choice is stored.
        /// </summary>
        Guid _selectedValueBlockGuid = Guid.Empty;
        Guid _selectedColorBlockGuid = Guid.Empty;

        /// <summary>
        /// When true, ItemGrid_MouseDown still updates the selection but then calls base.DoMaster
        /// and shows no selection or drill-down buttons. DoMaster and UpdateMasterButton both set
        /// it.
        /// </summary>
        bool _isTemporaryMasterActive;

        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;
        List<FormattingObject> _formattingObject;
        HashSet<ITreemapItem> _data;
        GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> _currentUserSelections;
        Block _selectedValueBlock;
        Block _selectedColorBlock;
        /// <summary>
        /// The last non-empty table built by CreateStructure; GetAlertBrush passes it to the
        /// block's alert lookup.
        /// </summary>
        BoardDataTable _table;

        /// <summary>
        /// Static, so it is shared by every treemap instance. It is keyed by a top-level item's row
        /// element index, and GetTreeFromDataTable uses a matching entry as the fill for that
        /// item's uncolored children.
        /// </summary>
        static readonly Dictionary<int, string> ColorsDictionary = new Dictionary<int, string>();

        /// <summary>
        /// Keyed by item Id so a Ctrl-click on an already selected item can remove it. Holding the
        /// view models lets ResetItemsSelection clear their IsSelected flags.
        /// </summary>
        readonly Dictionary<Guid, TreemapItemViewModel> _selectedItems = new Dictionary<Guid, TreemapItemViewModel>();
        #endregion antributes

        #region properties

        public bool ForceToolbarOpen
        {
            get { return false; }
        }

        public bool ShowToolbar
        {
            get { return true; }
        }
        /// <summary>
        /// Opens a drill-down with the layout's first drill-down action for the clicked row, then
        /// clears the selection. ShowResetOrCollapse leaves the expander open only when saved user
        /// selections exist.
        /// </summary>
        private void DoDrilldown(SpreadRowAttribute deRow)
        {
            if (Layout == null || Result == null || deRow == null) return;

            OpenDrillDownWindow((Layout).DrillDownActions[0], deRow);
            ResetItemsSelection();

            ShowResetOrCollapse();
        }
        protected override void PartiallyExpandAndResetVisible()
        {
            AnimatedExpander.PartiallyExpand();
            ResetSelectionButton.Visibility = Visibility.Visible;
        }

        

        protected override void ResetSelectedItemsAndCollapseExpander()
        {
            ResetItemsSelection();
            AnimatedExpander.Collapse();
        }

        /// <summary>
        /// Always collapses first, so the expander ends partially open, with only the reset button
        /// made visible, exactly when CurrentUserSelections has entries.
        /// </summary>
        protected override void ShowResetOrCollapse()
        {
            ResetItemsSelection();
            AnimatedExpander.Collapse();
            if (CurrentUserSelections.Count <= 0) return;
            AnimatedExpander.PartiallyExpand();
            ResetSelectionButton.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Does not call the base action; it only records the button state. The base master action
        /// runs later, from ItemGrid_MouseDown, when an item is clicked while the flag is set.
        /// </summary>
        protected override void DoMaster()
        {
            _isTemporaryMasterActive = MasterButton.IsPressed;
        }
        /// <summary>
        /// Keeps the button visibility, its pressed state and _isTemporaryMasterActive in step with
        /// the IsMasterLayout value; a non-master layout hides the button and unpresses it.
        /// </summary>
        private void UpdateMasterButton(bool isMaster)
        {
            AnimatedExpander.Collapse();
            AnimatedExpander.ForceStandardActionVisibility(MasterButton, isMaster ? Visibility.Visible : Visibility.Collapsed);
            MasterButton.IsPressed = isMaster;
            _isTemporaryMasterActive = isMaster;
        }
        #region configurationControlsProperties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreemapControlConfigurationProperties TreemapConfigurationProperties
        {
            // The cast relies on the constructor having assigned a
            // TreemapControlConfigurationProperties instance.
            get { return (TreemapControlConfigurationProperties) ConfigurationProperties; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get { return base.ConfigurationProperties; }
            set
            {
                base.ConfigurationProperties = value;
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get {
                // Built once on first access; the ribbon gets font, master-layout and treemap
                // configurators ahead of whatever the base class supplies.
                if (_ribbonConfigurationControls == null)
                {
                        _ribbonConfigurationControls = new BoardConfigurationControlCollection
                        {
                            new FontConfiguration(),
                            new MasterLayoutConfigurationControl(),
                            new TreemapControlConfigurator()
                        };
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;}
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get {
                if (_windowConfigurationControls == null)
                {
                    // Same lazy pattern as the ribbon list, but the window list has no treemap
                    // configurator.
                    _windowConfigurationControls = new BoardConfigurationControlCollection
                                                       {
                                                           new FontConfiguration(),
                                                           new MasterLayoutConfigurationControl()
                                                       };

                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }
                return _windowConfigurationControls;}
        }




        #region FormattingObject

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<FormattingObject> FormattingObject
        {
            get
            {
                // Every get clears and refills the list, so it always returns exactly Cells,
                // TopGroups and Groups. A list given through the setter is emptied and overwritten
                // on the next read.
                if (_formattingObject == null) _formattingObject = new List<FormattingObject>();
                else _formattingObject.Clear();
                _formattingObject.Add(new FormattingObject("Cells"));
                _formattingObject.Add(new FormattingObject("TopGroups"));
                _formattingObject.Add(new FormattingObject("Groups"));

                return _formattingObject;
            }
            set
            {
                _formattingObject = value;
            }
        }
        #endregion FormattingObject
        #endregion configurationControlsProperties

        /// <summary>
        /// Data view items
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HashSet<ITreemapItem> Data
        {
            // Created on first read, so callers never see null.
            get { return _data ?? (_data = new HashSet<ITreemapItem>()); }
            set
            {
                _data = value;
                // Raising the notification lets bindings pick up the rebuilt tree that
                // CreateStructure assigns here.
                NotifyPropertyChanged("Data");
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections
        {
            // Created lazily; its Count decides throughout the control whether the reset-selection
            // button is shown.
            get { return _currentUserSelections ?? (_currentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>()); }
            set
            {
                _currentUserSelections = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Block SelectedValueBlock
        {
            get { return _selectedValueBlock; }
            set
            {
                _selectedValueBlock = value;
                // The GUID is updated before CreateStructure runs, because CreateStructure
                // resolves the value block from that GUID.
                SelectedValueBlockGuid = value != null ? value.ID : Guid.Empty;
                CreateStructure();
                NotifyPropertyChanged("SelectedValueBlock");
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Guid SelectedValueBlockGuid
        {
            get { return _selectedValueBlockGuid; }
            set { _selectedValueBlockGuid = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Block SelectedColorBlock
        {
            get { return _selectedColorBlock; }
            set
            {
                _selectedColorBlock = value;
                SelectedColorBlockGuid = value != null ? value.ID : Guid.Empty;
                CreateStructure();
                NotifyPropertyChanged("SelectedColorBlock");
                // ColorVisiblity is derived from the color block's alert type, so it must be
                // re-raised whenever the color block changes.
                NotifyPropertyChanged("ColorVisiblity");
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Guid SelectedColorBlockGuid
        {
            get { return _selectedColorBlockGuid; }
            set { _selectedColorBlockGuid = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Visibility ColorVisiblity
        {
            get
            {
                // Collapsed only when a color block is chosen and it uses alerts, because
                // CreateTree then colors items from alert brushes instead of the shared gradient
                // colorizer.
                if (!(_selectedColorBlock == null || _selectedColorBlock.AlertType == AlertTypeEnum.None))
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Visibility ColorComboVisiblity
        {
            get
            {
                // Collapsed when there is no layout or the layout has no color blocks; the cast
                // assumes the layout is a TreemapLayout.
                if (Layout == null || (!((TreemapLayout)Layout).ColorBlocks.Any()))
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        #endregion properties

        #region constructors

        public TreemapControl()
        {
            // TreemapConfigurationProperties casts this value, so it must be assigned before
            // anything reads that property.
            ConfigurationProperties = new TreemapControlConfigurationProperties();
            InitializeComponent();

            // IsMasterLayout changes are handled both through this event and through the
            // dependency-property override below; either path calls UpdateMasterButton.
            PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "IsMasterLayout")
                UpdateMasterButton(IsMasterLayout);
        }

        public override void ControlEventsInitialization()
        {
            base.ControlEventsInitialization();

            UpdateMasterButton(IsMasterLayout);
            // Gives the base class a way to read the current item selection without knowing this
            // control's fields.
            SelectedValuesFunc = GetAllSelectedValues;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == "IsMasterLayout")
                UpdateMasterButton(IsMasterLayout);
        }

        ~TreemapControl()
        {
            PropertyChanged -= OnPropertyChanged;
        }

        #endregion constructors

        #region Implemented methods

        public override void Accept(IBoardToolboxVisitor visitor) { visitor.Visit(this); }

        ///////////////////////////////////////
        // Returns a valid Default Layout   //
        ///////////////////////////////////////

        #region Layout

        public override Layout GetDefaultLayout()
        {
            // The default database is taken from the owning screen when there is one, otherwise
            // null.
            return new TreemapLayout(OwnerScreenObj == null?null : OwnerScreenObj.DefaultDatabase);
        }

        #endregion Layout


        /////////////////////////////////////////////////////////////////////
        // method to actually draw the result (layout screen and Run !!!   //
        /////////////////////////////////////////////////////////////////////

        #region Result

        protected override void DisplayLayoutResult()
        {
            placeholderImage.Visibility = Visibility.Collapsed;
            // Saved user selections keep the expander state; without them, any stale item
            // selection is cleared before the tree is rebuilt.
            if (CurrentUserSelections.Count <= 0) ResetSelectedItemsAndCollapseExpander();
            CreateStructure();

        }

        protected override void ConfigurationPropertiesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a ColorBrush change redraws, because that brush is applied to uncolored
            // children in GetTreeFromDataTable.
            if (e.PropertyName == "ColorBrush")
            {
                DisplayLayoutResult();
            }
        }

        private void CreateStructure()
        {
            // Nothing can be built until both a result with values and a layout exist.
            if (Result == null || Result.Values == null || Layout == null) return;
            var builder = new DefaultDataTableBuilder();
            var table = builder.BuildDataStructure(null, Layout.CoreLayout, Result, new DataViewConfigurationProperties
            {
                EnableAlertsDesaturation = true
            }, null, null, null);
            // An empty table returns early, leaving the previous _table and Data in place.
            if (table.Rows.Count == 0 || table.Columns.Count == 0)
                return;
            _table = table;
            var tl = Layout as TreemapLayout;
            if (tl == null) return;
            // A stored color GUID that matches no color block in the layout leaves
            // _selectedColorBlock as it was. Without a stored GUID the first color block is used,
            // if the layout has one.
            if (_selectedColorBlockGuid != Guid.Empty)
            {
                foreach (var block in tl.ColorBlocks.Where(b => b.ID == _selectedColorBlockGuid))
                {
                    _selectedColorBlock = block;
                    break;
                }
            }
            else
            {
                var firstColorBlock = tl.ColorBlocks.FirstOrDefault();
                if (firstColorBlock != null)
                    _selectedColorBlock = firstColorBlock;
            }
            if (_selectedValueBlockGuid != Guid.Empty)
            {
                foreach (var block in tl.ValueBlocks.Where(b => b.ID == _selectedValueBlockGuid))
                {
                    _selectedValueBlock = block;
                    break;
                }
            }
            // A value block that is no longer part of the layout is dropped so the fallbacks below
            // pick another.
            if (_selectedValueBlock != null && tl.ValueBlocks.All(block => block.ID != _selectedValueBlock.ID))
                _selectedValueBlock = null;
            // First fallback: take value blocks in layout order and keep the first one that has a
            // Values column in the table's first row.
            if (_selectedValueBlock == null && tl.ValueBlocks.Any())
            {
                foreach (var vb in tl.ValueBlocks)
                {
                    if (_selectedValueBlock != null) break;
                    for (var i = 0; i < table.Columns.Count; i++)
                    {
                        var cell = table.Rows[0][i] as IBoardDataViewValue;
                        if (cell == null || !cell.HasColumnAttribute() || cell.GetColumnTypeEnum() != ColumnType.Values || cell.GetBlockID() != vb.ID) continue;
                        _selectedValueBlock = Layout.CoreLayout.GetBlockByID(cell.GetBlockID());
                        break;
                    }
                }
            }
            // Last fallback: use the first Values or UserInput column of the first row, whatever
            // its block. If none exists, the tree is not rebuilt.
            if (_selectedValueBlock == null)
            {
                for (var i = 0; i < table.Columns.Count; i++)
                {
                    var cell = table.Rows[0][i] as IBoardDataViewValue;
                    if(cell != null && cell.HasColumnAttribute())
                    {
                        if (cell.GetColumnTypeEnum() == ColumnType.Values || cell.GetColumnTypeEnum() == ColumnType.UserInput)
                        {
                            _selectedValueBlock = Layout.CoreLayout.GetBlockByID(cell.GetBlockID());
                            break;
                        }
                    }
                }
                if (_selectedValueBlock == null) return;
            }
            // Selections point at the old view models, which are about to be replaced.
            ResetItemsSelection();
            Data = GetTreeFromDataTable(builder, table, Result, _selectedValueBlock, _selectedColorBlock, Layout.CoreLayout);
            // The fields were assigned directly rather than through the setters, so the
            // notifications are raised here.
            NotifyPropertyChanged("SelectedValueBlock");
            NotifyPropertyChanged("SelectedColorBlock");
            NotifyPropertyChanged("ColorComboVisiblity");
        }
        /// <summary>
        /// Maps each group description to the index of the matching table column, comparing column
        /// objects and keeping the order of GroupDescriptions. For example, descriptions pointing
        /// at columns 1 and 3 give [1, 3], outermost level first. It then builds the tree and fills
        /// any child without a color, using either a per-element entry or the configured brush.
        /// </summary>
        public HashSet<ITreemapItem> GetTreeFromDataTable(DefaultDataTableBuilder builder, BoardDataTable table, LayoutResponse Result, Block selectedValueBlock, Block selectedColorBlock, CoreLayout coreLayout)
        {
            var listOfGroupsObject = new List<int>();
            builder.GroupDescriptions.ForEach(gd =>
            {
                for (var i = 0; i < table.Columns.Count; i++)
                    if (table.Columns[gd] == table.Columns[i])
                        listOfGroupsObject.Add(i);
            });
            var data = CreateTree(new BoardDataTableAdapter(table), selectedValueBlock, selectedColorBlock, listOfGroupsObject, table.FirstLabelColumnPosition);
            foreach (var treemapItem in data)
            {
                // The lookup key is the top-level item's row element index.
                if (ColorsDictionary.ContainsKey(((BoardDataViewValue)treemapItem.DataViewValue).RowAttribute.ElementIdx))
                    ((IVisitableItem)treemapItem).ForEachChild<TreemapItemViewModel>(child => child.ApplyColorIfEmpty(ColorsDictionary[((BoardDataViewValue)treemapItem.DataViewValue).RowAttribute.ElementIdx]));
                else
                    ((IVisitableItem)treemapItem).ForEachChild<TreemapItemViewModel>(child => child.ApplyColorIfEmpty(TreemapConfigurationProperties.ColorBrush.ToString()));
            }
            return data;
        }
        /// <summary>
        /// Returns the brush text only when the block reports an alert brush for the cell and that
        /// brush is not transparent. Otherwise it returns an empty string, which CreateTree treats
        /// as no alert color.
        /// </summary>
        private string GetAlertBrush(Block selectedColorBlock, IBoardDataViewValue cell)
        {
            System.Windows.Media.Brush brush;
            if (selectedColorBlock.GetAlertBrush(Layout.CoreLayout, (BoardDataViewValue)cell, _table, out brush, true) &&
                !brush.IsTransparent())
                return brush.ToString();
            return string.Empty;
        }

        /// <summary>
        /// The group cell is cast to GroupByValue, and its label row position indexes
        /// Result.SpreadRowAttributes to get the element description used as the group caption.
        /// </summary>
        private string GetElementDescription(IBoardDataViewValue groupValue)
        {
            return Result.SpreadRowAttributes[((GroupByValue)groupValue).LabelRowPosition].ElementDescription;
        }
        #endregion Result

        #region Layout Window

        protected override void SetUpLayoutWindow(LayoutWindow lw)
        {
            lw.OptionsTabContent = new TreemapLayoutOptions();
        }

        #endregion Layout Window

        #region misc

        public override string GetObjectFriendlyName
        {
            get { return Localize.Me("Treemap"); }
        }

        public override string ToString()
        {
            return Localize.Me("Treemap");
        }

        /// <summary>
        /// Adds nothing of its own to the base strings.
        /// </summary>
        public override List<string> GetStringsForTranslation()
        {
            var res = new List<string>();
            res.AddRange(base.GetStringsForTranslation());

            return res;
        }
        #endregion misc

        #endregion Implemented methods

        /// <summary>
        /// A mouse-down that does not land on an item is swallowed. Without left Ctrl the old
        /// selection is cleared first, so a plain click always leaves just this item selected,
        /// while a Ctrl-click toggles the item in or out.
        /// </summary>
        private void ItemGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var item = GetItemFromObject(sender);
            if (item == null)
            {
                e.Handled = true;
                return;
            }
            bool ctrlDown = Keyboard.IsKeyDown(Key.LeftCtrl);
            if (!ctrlDown)
                ResetItemsSelection();

            if (_selectedItems.ContainsKey(item.Id))
            {
                item.IsSelected = false;
                _selectedItems.Remove(item.Id);
            }
            else
            {
                item.IsSelected = true;
                _selectedItems.Add(item.Id, item);
            }
            // In master mode the selection has already been updated, and base.DoMaster uses it
            // instead of showing buttons.
            if (_isTemporaryMasterActive)
            {

                base.DoMaster();
                e.Handled = true;
                return;
            }
            // On a double-click the second click has just reselected the item; drill-down then
            // runs on its row and clears the selection again.
            if (e.ClickCount == 2 && !_isTemporaryMasterActive && !ConfigurationProperties.DisableDrillDown)
            {
                DoDrilldown(GetRowAttributeFromObject(sender));
                e.Handled = true;
                return;
            }
            // This handler only turns buttons on. A multi-selection offers selection, a single
            // item also offers drill-down unless it is disabled, and an empty selection after a
            // Ctrl-toggle offers only reset when saved selections exist.
            if (_selectedItems.Count > 1)
            {
                AnimatedExpander.PartiallyExpand();
                SelectionButton.Visibility = Visibility.Visible;
                if (CurrentUserSelections.Count > 0)
                    ResetSelectionButton.Visibility = Visibility.Visible;
            }
            else if (_selectedItems.Count == 1)
            {
                AnimatedExpander.PartiallyExpand();
                SelectionButton.Visibility = Visibility.Visible;
                if (CurrentUserSelections.Count > 0)
                    ResetSelectionButton.Visibility = Visibility.Visible;
                if (!ConfigurationProperties.DisableDrillDown)
                    DrilldownButton.Visibility = Visibility.Visible;
            }
            else
            {
                AnimatedExpander.PartiallyExpand();
                if (CurrentUserSelections.Count > 0)
                    ResetSelectionButton.Visibility = Visibility.Visible;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The sender can be the view model itself or a UI element whose DataContext is Telerik
        /// TreeMapData wrapping one; anything else gives null.
        /// </summary>
        private SpreadRowAttribute GetRowAttributeFromObject(object sender)
        {
            var data = sender as TreemapItemViewModel;
            if (data != null) return ((BoardDataViewValue)data.DataViewValue).RowAttribute;
            var treeMapData = GetItemFromObject(sender);
            if (treeMapData != null) return ((BoardDataViewValue)treeMapData.DataViewValue).RowAttribute;
            return null;
        }

        private TreemapItemViewModel GetItemFromObject(object sender)
        {
            var dataContext = sender as FrameworkElement;
            if (dataContext == null) return null;
            var data = dataContext.DataContext as Telerik.Windows.Controls.TreeMap.TreeMapData;
            if (data == null)
                return null;
            return data.DataItem as TreemapItemViewModel;
        }
        void ResetItemsSelection()
        {
            foreach (var keyValuePair in _selectedItems)
                keyValuePair.Value.IsSelected = false;
            _selectedItems.Clear();
        }
        /// <summary>
        /// ToList takes a snapshot, so later clicks do not change a sequence the caller already
        /// holds.
        /// </summary>
        private IEnumerable<BoardDataViewValue> GetAllSelectedValues()
        {
            return _selectedItems.Select(selectedItem => (BoardDataViewValue)selectedItem.Value.DataViewValue).ToList();
        }

        #region TransitTreemap
        /// <summary>
        /// Builds one view model per non-footer row; labels come from labelIndex and sizes from the
        /// value block's column. Rows are hung under a group path built from the group columns.
        /// Each row's group path is rebuilt only when its last group cell differs from the previous
        /// group, so rows are expected to arrive grouped.
        /// </summary>
        private HashSet<ITreemapItem> CreateTree(IBoardTable<IBoardDataViewValue> table, Block selectedValueBlock, Block selectedColorBlock, IReadOnlyList<int> listOfGroupsObject, int labelIndex)
        {
            // Missing values size as 0, and negative numbers are clamped to 0; for example "-5"
            // gives 0.0 while "12" gives 12.0.
            Func<IBoardDataViewValue, double> parseDoubleFunc = datawiewValue =>
            {
                if (datawiewValue == null || datawiewValue.OriginalValue == null) return 0.0;
                double resD;
                datawiewValue.OriginalValue.ToString().BoardTryParseNumber(out resD);
                return resD < 0 ? 0.0 : resD;
            }   ;

            var res = new HashSet<ITreemapItem>();
            TreemapGroupViewModel lastGroup = null;
            // The limits start inverted so the first value sets both. Every non-alert item shares
            // this one colorizer, so after values 3 and 7 its range is 3 to 7 for all of them.
            var colorizer = new BoardDesaturationColorizer { DataMaximum = double.MinValue, DataMinimum = double.MaxValue };
            var alertcolorizer = new Dictionary<int, BoardDesaturationColorizer>();
            int colIndex = GetColumnIndexFromBlockId(table, selectedValueBlock.ID);
            int colorColIndex = -1;
            if (selectedColorBlock != null)
                colorColIndex = GetColumnIndexFromBlockId(table, selectedColorBlock.ID);
            var hasAlert = selectedColorBlock != null && selectedColorBlock.AlertType != AlertTypeEnum.None;
            var alertMinMax = new Dictionary<int, Tuple<double, double>>();
            if (hasAlert)
            {
                foreach (var alert in selectedColorBlock.FirstAlert)
                {
                    var key = alert.GetHashCode();
                    alertMinMax.Add(key, new Tuple<double, double>(double.MaxValue, double.MinValue));
                    alertcolorizer.Add(key, new BoardDesaturationColorizer { DataMaximum = double.MinValue, DataMinimum = double.MaxValue });
                }
            }

            for (var i = 0; i < table.Rows; i++)
            {
                var cell = table.GetCell(i, 0);
                // Rows with no first cell and footer rows produce no item.
                if (cell == null || cell.GetRowLTVGenum() == RowLTVGenum.Footer) continue;
                var itemName = table.GetCell(i, labelIndex).GetFormattedValue();
                var toolTipData = new StringBuilder(itemName).Append("\n")
                        .Append(Localize.Me("Size: ") + selectedValueBlock.Label);
                if (selectedColorBlock != null) toolTipData.Append(Localize.Me("\nColor: ") + selectedColorBlock.Label);
                var item = new TreemapItemViewModel
                {
                    Name = itemName,
                    ToolTipHeader = toolTipData.ToString(),
                    ParseNumberFunction = parseDoubleFunc,
                    DataViewValue = table.GetCell(i, colIndex),
                    BoardTableRowIndex = i,

                };
                // Only non-subtotal rows whose color column holds Values get a secondary value.
                // Alert blocks color an item directly from the alert brush; otherwise the shared
                // colorizer's range is widened to include the item.
                if(colorColIndex != -1)
                {
                    var cellColor = table.GetCell(i, colorColIndex);
                    if (cellColor.GetRowLTVGenum() != RowLTVGenum.SubtotalOwnLevel && cellColor.GetColumnTypeEnum() == ColumnType.Values)
                    {
                        item.SecondaryDataViewValue = cellColor;
                        if(hasAlert)
                        {
                            var alertBrush  = GetAlertBrush(selectedColorBlock, cellColor);
                            if (!string.IsNullOrEmpty(alertBrush)) 
                                item.Color = alertBrush;
                        }
                        else
                        {
                            colorizer.DataMinimum = Math.Min(colorizer.DataMinimum, item.SecondaryValue);
                            colorizer.DataMaximum = Math.Max(colorizer.DataMaximum, item.SecondaryValue);
                            item.Colorizer = colorizer;
                        }
                    }
                }
                // The tooltip is built on demand from the row number, using all blocks of the
                // layout.
                item.TooltipFunc = (rowNum) => table.GetToolTipData(rowNum, Layout.CoreLayout.Blocks.Values.ToList());

                if (listOfGroupsObject.Count > 0)
                {
                    // The hash of the last group cell's text is compared with the previous group's
                    // hash, and the group path is walked again only when they differ.
                    var lastGroupObject = table.GetCell(i, listOfGroupsObject.Last()).GetFormattedValue().GetHashCode();
                    if (lastGroup == null || !lastGroupObject.Equals(lastGroup.GetHashCode()))
                    {
                        TreemapGroupViewModel group = null;
                        // Walks group columns outermost first, with a top group at the first level
                        // and plain groups below. An equal group already in res is reused at any
                        // level; otherwise a new top group goes into res. Below the top, an
                        // existing equal child is reused, or a new one is added unless the row is
                        // an own-level subtotal. For example, rows Europe/Paris then Europe/Lyon
                        // give one Europe top group holding Paris and Lyon.
                        foreach (var groupObj in listOfGroupsObject)
                        {
                            var groupValue = table.GetCell(i, groupObj);
                            var groupDescription = GetElementDescription(groupValue);
                            TreemapGroupViewModel newGroup = group == null ? new TreemapTopGroupViewModel(groupDescription) : new TreemapGroupViewModel(groupDescription);
                            newGroup.Code = groupValue.GetFormattedValue();
                            newGroup.ParseNumberFunction = parseDoubleFunc;
                            if (res.Contains(newGroup))
                                //if the group already exist
                            {
                                group = (TreemapGroupViewModel)res.First(it => it.Equals(newGroup));
                            }
                            else if (group == null)
                            {
                                //if the paren is null
                                group = newGroup;
                                res.Add(group);
                            }
                            else if (group.Children.Contains(newGroup))
                            {
                                group = (TreemapGroupViewModel)group.Children.First(it => it.Equals(newGroup));
                            }
                            else if (item.DataViewValue.GetRowLTVGenum() != RowLTVGenum.SubtotalOwnLevel)
                            {
                                ///if this element does not have a subtotal
                                group.Children.Add(newGroup);
                                group = newGroup;
                            }

                        }
                        lastGroup = group;
                    }

                    // For example, a Europe subtotal row stops at the Europe group, because its
                    // child level is not added, and Europe takes the subtotal's value instead of
                    // gaining a child.
                    if (item.DataViewValue.GetRowLTVGenum() == RowLTVGenum.SubtotalOwnLevel)
                    {
                        // If it has, it won't be a group, it will be a data data item,
                        // so, transfer what would be the group to the item.
                        lastGroup.DataViewValue = item.DataViewValue;
                    }
                    else
                        lastGroup.Children.Add(item);
                }
                // With no group columns lastGroup stays null, so every row becomes a top-level
                // item.
                if (lastGroup == null)
                    res.Add(item);
            }
            return res;
        }

        /// <summary>
        /// The index of the first column whose cells come from the block with the given id; each
        /// column is judged by its first cell that carries a column attribute. Gives -1 when no
        /// column comes from that block.
        /// </summary>
        private static int GetColumnIndexFromBlockId(IBoardTable<IBoardDataViewValue> table, Guid blockId)
        {
            for (var col = 0; col < table.Columns; col++)
            {
                for (var row = 0; row < table.Rows; row++)
                {
                    var cell = table.GetCell(row, col);
                    if (cell == null || !cell.HasColumnAttribute()) continue;
                    if (cell.GetBlockID() == blockId) return col;
                    break;
                }
            }
            return -1;
        }

        /// <summary>
        /// Creates the transit treemap and runs the layout for it. When the layout is a treemap
        /// layout, the transit copy gets the lists of value and color block ids plus the currently
        /// chosen ids. Its data table is then filled from this control's layout and result with
        /// default data-view settings.
        /// </summary>
        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen scr)
        {
            var result = new TransitTreemap(this, masterObjectGuid);
            ExecuteLayoutAndAddSilverlightControl(result, targetList, layoutResults, ExecuteLayoutCallback);
            var tMap = Layout as TreemapLayout;
            if (tMap != null)
            {
                result.ValueBlocksGuids = tMap.ValueBlocksIds;
                result.SelectedValueBlockGuid = SelectedValueBlockGuid;
                result.ColorBlocksGuids = tMap.ColorBlocksIds;
                result.SelectedColorBlockGuid = SelectedColorBlockGuid;
            }

            DataTableUtils.FillDataTable(result, Layout, Result, new DataViewConfigurationProperties(), null, true,
                                         GetLastLayoutAnalysis(clientFilters), false, clientFilters, MergeATOandMasterForSilverlight());
            return result;
        }
        #endregion TransitTreemap
    }
}
