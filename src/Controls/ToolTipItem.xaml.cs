/*
 * Drives a small marker on a data-view cell that shows a tooltip and offers edit, add, delete and
 * open actions for a related cell, or a data-entry-based-on hint, or the current formula. Setting
 * MyValue calls ValuesChanged, which moves the PropertyChanged subscription to the new value and
 * calls SetVisibilityAndToolTipCell. SetVisibilityAndToolTipCell finds the related cell through
 * the block's ToolTipByBlockID, stores it in _toolTipValue, sets Opacity and assigns MyToolTip.
 * Assigning MyToolTip raises change notifications for every computed brush, text and visibility
 * property, so bindings re-read them after each recompute. The action handlers call into the owner
 * and then run the same recompute.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardSharedStructures.Security;
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;
using BoardUtilities.Globalization;
using Application = System.Windows.Application;
using Polygon = System.Windows.Shapes.Polygon;
using TextBlock = System.Windows.Controls.TextBlock;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for ToolTipItem.xaml
    /// </summary>
    public partial class ToolTipItem : BoardBindableControl
    {
        /// <summary>
        /// Cell found in the tooltip block for the current value. It is reset to null at the start
        /// of each recompute and stays null when there is no tooltip block or no matching cell; the
        /// action visibility getters then return Collapsed.
        /// </summary>
        private BoardDataViewValue _toolTipValue;
        private FrameworkElement _myToolTip;
        /// <summary>
        /// Static and shared by all instances; TriangleBrush returns it for data-entry-based-on or
        /// formula cells.
        /// </summary>
        private static readonly SolidColorBrush _deBasedOnBrush = new SolidColorBrush((Color)new ColorConverter().ConvertFrom("#FF6C95CA"));

        #region DependencyProveties

        /// <summary>
        /// Registered with ValuesChanged as its change callback, so each new value re-subscribes
        /// and recomputes the tooltip state.
        /// </summary>
        public static DependencyProperty MyValueProperty =
            DependencyProperty.Register("MyValue", typeof(BoardDataViewValue), typeof(ToolTipItem),
                new PropertyMetadata(ValuesChanged));

        public BoardDataViewValue MyValue
        {
            get { return (BoardDataViewValue)GetValue(MyValueProperty); }
            set { SetValue(MyValueProperty, value); }
        }

        /// <summary>
        /// Unhooks the old value, hooks the new one, and always recomputes, even when the new value
        /// is null.
        /// </summary>
        private static void ValuesChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            var me = (ToolTipItem)dpo;

            var oldValue = e.OldValue as BoardDataViewValue;
            if (oldValue != null)
            {
                // Without this unsubscription a replaced value would keep calling
                // valuePropertyChanged and recomputing this control from the wrong cell.
                oldValue.PropertyChanged -= me.valuePropertyChanged;
            }

            var newValue = e.NewValue as BoardDataViewValue;
            if (newValue != null)
            {
                // TrueValue is only replaced for a non-null value. Setting MyValue to null keeps
                // the previous TrueValue, so the recompute below still works from the old cell.
                me.TrueValue = newValue;
                newValue.PropertyChanged += me.valuePropertyChanged;
            }

            me.SetVisibilityAndToolTipCell();
        }
        /// <summary>
        /// The value every getter and handler reads. It is kept separately from MyValue because a
        /// null MyValue does not clear it.
        /// </summary>
        private BoardDataViewValue TrueValue { get; set; }
        private void valuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these two property names trigger a recompute; changes to any other property
            // leave the tooltip state as it is.
            if (e.PropertyName == "BackColor" || e.PropertyName == "FormattedValue")
            {
                SetVisibilityAndToolTipCell();
            }
        }
        #endregion

        public ToolTipItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checked in this order: data-entry-based-on or a formula gives the shared brush;
        /// otherwise a related cell gives green when unedited or the owner's data-entry foreground
        /// when edited; anything else, including a null TrueValue, gives Transparent.
        /// </summary>
        public Brush TriangleBrush
        {
            get
            {
                if (TrueValue != null)
                {
                    if (DataEntryBasedOnVisibility == Visibility.Visible || !String.IsNullOrEmpty(GetFormulaIn(TrueValue)))
                    {
                        return _deBasedOnBrush;
                    }

                    if (_toolTipValue != null)
                    {
                        if (!TrueValue.Owner.CellHasBeenEdited(_toolTipValue))
                        {
                            return System.Windows.Media.Brushes.Green;
                        }
                        else
                        {
                            return TrueValue.Owner.DataViewProperties.DataEntryCellForeground;
                        }

                    }
                }
                return Brushes.Transparent;
            }
        }

        /// <summary>
        /// Collapsed only when all four actions are collapsed and there is no tooltip content, so
        /// either an action or a tooltip keeps the popup available.
        /// </summary>
        public Visibility PopupVisibility
        {
            get
            {
                if (EditToolTipVisibility == Visibility.Collapsed && NewToolTipVisibility == Visibility.Collapsed && OpenToolTipVisibility == Visibility.Collapsed && DeleteToolTipVisibility == Visibility.Collapsed && MyToolTip == null)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Requires a cube-data related cell whose block is an InfocubeBlock with a cube, an
        /// editable cell and a layout analysis entry whose Logic is false. Non-binary cubes then
        /// always allow New; binary cubes allow it only while the cell has no valid value.
        /// </summary>
        public Visibility NewToolTipVisibility
        {
            get
            {
                var val = TrueValue;
                if (_toolTipValue != null && val != null && val.Owner.Layout != null && _toolTipValue.ColumnAttribute != null && _toolTipValue.ColumnAttribute.ColumnType == ColumnTypeEnum.CubeData)
                {
                    var block = val.Owner.Layout.CoreLayout.GetBlockByID(_toolTipValue.ColumnAttribute.BlockID) as InfocubeBlock;
                    if((block != null) && (block.Cube != null) && CellIsEditable(block) && val.Owner.LastLayoutAnalysis.ContainsKey(block.ID)  && val.Owner.LastLayoutAnalysis[block.ID] != null && !val.Owner.LastLayoutAnalysis[block.ID].Logic)
                    {
                        if (block.Cube.DataType != DataTypeEnum.Binary)
                        {
                            return Visibility.Visible;
                        }
                        else if (block.Cube.DataType == DataTypeEnum.Binary && !_toolTipValue.HasValidValue())
                        {
                            // Binary cube with an empty cell, so the action adds a value;
                            // NewToolTipText then reads "Add".
                            return Visibility.Visible;
                        }
                    }
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns null unless the value is an LTVG value in a layout with a known block. Cube mode
        /// asks a DeepestEntityPaCProvider for the formula. TextBlock mode asks a
        /// TextCubeBlockPaCProvider only when the FormulasByBlockID block exists and is a text cube
        /// block. Every other mode returns null.
        /// </summary>
        private string GetFormulaIn(BoardDataViewValue val)
        {
            if (val == null || val.Owner == null || val.Owner.Layout == null || !val.IsLTVGValue()) return null;
            var targetBlock = val.Owner.Layout.CoreLayout.GetBlockByID(val.ColumnAttribute.BlockID);
            if (targetBlock == null) return null;
            if (targetBlock.PointAndClickMode == PointAndClickMode.Cube)
            {
                var pacProvider = new DeepestEntityPaCProvider(targetBlock);
                return pacProvider.GetFormula(val);
            }
            if (targetBlock.PointAndClickMode == PointAndClickMode.TextBlock)
            {
                if (val.Owner.Layout.CoreLayout.Blocks.ContainsKey(targetBlock.FormulasByBlockID))
                {
                    var tempAnyBlock =
                        val.Owner.Layout.CoreLayout.Blocks[targetBlock.FormulasByBlockID];
                    if (tempAnyBlock.IsTextCubeBlock())
                    {
                        return new TextCubeBlockPaCProvider(val.Owner, targetBlock.FormulasByBlockID, targetBlock).GetFormula(val);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns Hidden rather than Collapsed, so the element keeps its layout space;
        /// TriangleBrush and the mouse handler only compare against Visible.
        /// </summary>
        public Visibility DataEntryBasedOnVisibility
        {
            get
            {
                var val = TrueValue;
                return val == null || val.Owner == null || val.Owner.Layout == null || !ShowDataEntryBasedOn(val) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>
        /// Looks up the data dictionary and the security settings for the layout's database and
        /// passes them on, with whether the license is at least Summit.
        /// </summary>
        private static bool ShowDataEntryBasedOn(BoardDataViewValue val)
        {
            var dd = BoardContext.Current.GetDataDictionary(val.Owner.Layout.CoreLayout.DatabaseName);
            var dbSecuritySettings = BoardContext.Current.GetDbSecuritySettings(val.Owner.Layout.CoreLayout.DatabaseName);
            return DataViewUtils.ShowDataEntryBasedOn(val, LicenseUtils.IsAtLeast(LicenseType.Summit), dd, dbSecuritySettings);
        }

        /// <summary>
        /// Unlike New, there is no binary check here: Delete needs a cube-data cell with a valid
        /// value, an editable cell and an analysis entry whose Logic is false.
        /// </summary>
        public Visibility DeleteToolTipVisibility
        {
            get
            {
                var val = TrueValue;
                if (_toolTipValue != null && val != null && val.Owner.Layout != null && _toolTipValue.ColumnAttribute != null && _toolTipValue.ColumnAttribute.ColumnType == ColumnTypeEnum.CubeData)
                {
                    var block = val.Owner.Layout.CoreLayout.GetBlockByID(_toolTipValue.ColumnAttribute.BlockID);
                    if (block != null && val.Owner.LastLayoutAnalysis.ContainsKey(block.ID) && val.Owner.LastLayoutAnalysis[block.ID] != null && !val.Owner.LastLayoutAnalysis[block.ID].Logic && _toolTipValue.HasValidValue() && CellIsEditable(block))
                    {
                        return Visibility.Visible;
                    }
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Open is offered only for read-only cube-data cells that hold a valid value, where the
        /// block is an InfocubeBlock whose cube is not of File type. Logic blocks, editable cells
        /// and non-cube columns all end in Collapsed.
        /// </summary>
        public Visibility OpenToolTipVisibility
        {
            get
            {
                var val = TrueValue;

                if (_toolTipValue != null && val != null && val.Owner.Layout != null && _toolTipValue.ColumnAttribute != null)
                {
                    var block = val.Owner.Layout.CoreLayout.GetBlockByID(_toolTipValue.ColumnAttribute.BlockID);
                    if (block != null && _toolTipValue.HasValidValue())
                    {
                         if (val.Owner.LastLayoutAnalysis.ContainsKey(block.ID) && val.Owner.LastLayoutAnalysis[block.ID] != null && val.Owner.LastLayoutAnalysis[block.ID].Logic)
                        {
                            return Visibility.Collapsed;
                        }

                        if (!CellIsEditable(block) && _toolTipValue.ColumnAttribute.ColumnType == ColumnTypeEnum.CubeData)
                        {
                            var block2 = block as InfocubeBlock;
                            if (block2 == null || block2.Cube == null || block2.Cube.DataType == DataTypeEnum.File) return Visibility.Collapsed;

                            return Visibility.Visible;
                        }
                    }
                }
                

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Needs an editable cell in a block whose analysis entry has Logic false. Non-cube columns
        /// are then always editable here; cube columns also need a valid value and an InfocubeBlock
        /// whose cube is not File.
        /// </summary>
        public Visibility EditToolTipVisibility
        {
            get
            {
                var val = TrueValue;
                if (_toolTipValue != null && val != null && val.Owner.Layout != null && _toolTipValue.ColumnAttribute != null)
                {
                    var block = val.Owner.Layout.CoreLayout.GetBlockByID(_toolTipValue.ColumnAttribute.BlockID);
                    if (block != null && CellIsEditable(block) && val.Owner.LastLayoutAnalysis.ContainsKey(block.ID) && val.Owner.LastLayoutAnalysis[block.ID] != null && !val.Owner.LastLayoutAnalysis[block.ID].Logic)
                    {
                        if (_toolTipValue.ColumnAttribute.ColumnType != ColumnTypeEnum.CubeData)
                        {
                            return Visibility.Visible;
                        }
                        else if (_toolTipValue.HasValidValue() && IsEditableBinaryBlock(_toolTipValue, block))
                        {
                            return Visibility.Visible;
                        }
                    }
                }

                return Visibility.Collapsed;
            }
        }

        public string NewToolTipText
        {
            get
            {
                // A related cell that holds a valid value is replaced; an empty or missing one is
                // added to.
                return _toolTipValue != null && _toolTipValue.HasValidValue() ? "Replace" : "Add";
            }
        }

        /// <summary>
        /// Despite its name, this only checks that the block is an InfocubeBlock with a cube whose
        /// DataType is not File. The value itself only has to be non-null with a column attribute.
        /// </summary>
        private static bool IsEditableBinaryBlock(BoardDataViewValue value, Block tblock)
        {
            if (value == null || value.ColumnAttribute == null) return false;
            var block = tblock as InfocubeBlock;
            return (block != null) && (block.Cube != null) && !(block.Cube.DataType == DataTypeEnum.File);
        }

        /// <summary>
        /// Dereferences TrueValue.Owner and _toolTipValue.ColumnAttribute without checks, so
        /// callers must first confirm that both the value and the related cell are present. Every
        /// caller in this class does so.
        /// </summary>
        private bool CellIsEditable(Block tblock)
        {
            var val = TrueValue;
            return DataViewUtils.CellIsEditable(_toolTipValue, val.Owner.Layout.CoreLayout,
                DataViewAbstractControl.CanDoDataEntryOnBlock(val.Owner.LastLayoutAnalysis, val.Owner.Layout.CoreLayout, tblock, _toolTipValue.ColumnAttribute.ColumnType, false),
                false, val.Owner.LastLayoutAnalysis, val.Owner.Table, val.Owner.HasLockedTotals(tblock.ID));
        }

        /// <summary>
        /// The derived properties raise no notifications of their own, so this setter announces all
        /// of them. Every recompute that assigns MyToolTip therefore refreshes the whole marker,
        /// even when the new tooltip is null.
        /// </summary>
        public FrameworkElement MyToolTip
        {
            get { return _myToolTip; }
            set
            {

                _myToolTip = value;
                NotifyPropertyChanged("TriangleBrush");
                NotifyPropertyChanged("MyToolTip");
                NotifyPropertyChanged("EditToolTipVisibility");
                NotifyPropertyChanged("OpenToolTipVisibility");
                NotifyPropertyChanged("EditToolTipText");
                NotifyPropertyChanged("DeleteToolTipVisibility");
                NotifyPropertyChanged("DataEntryBasedOnVisibility");
                NotifyPropertyChanged("NewToolTipVisibility");
                NotifyPropertyChanged("NewToolTipText");
                NotifyPropertyChanged("PopupVisibility");

            }
        }

        /// <summary>
        /// Paths in order: a tooltip block with a related cell; then data-entry-based-on when no
        /// tooltip block exists; then a formula; otherwise hidden. Example: a related cell with a
        /// valid value in a Logic cube block gets Opacity 1, then 0, and CreateToolTip then clears
        /// MyToolTip because the opacity is below 1.
        /// </summary>
        private void SetVisibilityAndToolTipCell()
        {
            var val = TrueValue;
            // Reset first so getters never read a related cell left over from a previous value.
            _toolTipValue = null;

            if (val != null && val.Owner != null && val.Owner.Layout != null && val.ColumnAttribute != null)
            {
                var block = val.Owner.Layout.CoreLayout.GetBlockByID(val.ColumnAttribute.BlockID);

                if (block != null)
                {
                    // When the tooltip block exists but the related cell is missing, or is empty
                    // and not editable, control skips the data-entry-based-on branch and falls
                    // through to the formula check.
                    if (val.Owner.Layout.CoreLayout.Blocks.ContainsKey(block.ToolTipByBlockID))
                    {
                        // _toolTipValue is assigned only on this path. On the other paths it
                        // stays null, which the visibility getters then read.
                        _toolTipValue = val.Owner.Table.FindCellBasedOnBlockID(val, block.ToolTipByBlockID);
                        
                        if (_toolTipValue != null)
                        {
                            var blockTwo = val.Owner.Layout.CoreLayout.GetBlockByID(_toolTipValue.ColumnAttribute.BlockID);
                            if (blockTwo != null)
                            {
                                // set the opacity
                                if (_toolTipValue.HasValidValue())
                                {
                                    // A valid value shows the marker fully and builds the tooltip
                                    // content.
                                    Opacity = 1.0;
                                    if (_toolTipValue.ColumnAttribute.ColumnType == ColumnTypeEnum.CubeData && val.Owner.LastLayoutAnalysis[blockTwo.ID].Logic)
                                    {
                                        // A Logic block hides the marker completely. The analysis
                                        // is indexed directly here, without the ContainsKey check
                                        // the getters use.
                                        Opacity = 0;
                                    }
                                    CreateToolTip();
                                    return;
                                }
                                else if (CellIsEditable(blockTwo))
                                {
                                    // An empty but editable cell gets a faint marker. Because 0.2
                                    // is below 1, CreateToolTip sets MyToolTip to null, so only
                                    // the actions remain for the popup.
                                    Opacity = 0.2;
                                    if (_toolTipValue.ColumnAttribute.ColumnType == ColumnTypeEnum.CubeData && val.Owner.LastLayoutAnalysis[blockTwo.ID].Logic)
                                    {
                                        Opacity = 0;
                                    }
                                    CreateToolTip();
                                    return;
                                }
                            }
                        }
                    }
                    else if (ShowDataEntryBasedOn(val))
                    {
                        Opacity = 1.0;
                        var dd = BoardContext.Current.GetDataDictionary(val.Owner.Layout.CoreLayout.DatabaseName);

                        // Picks the sentence ending: a previous-year note when the block bases its
                        // data entry on the previous year, otherwise a plain full stop.
                        var da = block.DataEntryBasedOnPreviousYear ? Localize.Me(" (Previous Year).") : ".";
                        MyToolTip = new TextBlock() {Text =  Localize.Me(String.Format("Click to perform a pattern based allocation using the cube '{0}'{1}",dd.GetCube(block.DataEntryBasedOnCubeIdx), da))};
                        return;
                    }

                    // Reached when no earlier branch returned, including a tooltip block whose
                    // related cell was unusable.
                    string formula = GetFormulaIn(val);
                    if (!String.IsNullOrEmpty(formula))
                    {
                        Opacity = 1.0;
                        MyToolTip = new TextBlock() {Text = Localize.Me(String.Format("Current formula: '{0}'", formula))};
                        return;
                    }
                }
            }

            // Fallback: a fully transparent marker, and CreateToolTip clears MyToolTip because the
            // opacity is 0, even if a related cell was found.
            Opacity = 0.0;
            CreateToolTip();
        }

        private void CreateToolTip()
        {
            // Only a fully opaque marker with a related cell gets tooltip content; every lower
            // opacity clears it.
            if (_toolTipValue == null || _toolTipValue.ColumnAttribute == null || Opacity < 1.0)
            {
                MyToolTip = null;
                return;
            }

            MyToolTip = DataViewUtils.GetFrameworkElementForToolTip(_toolTipValue, TrueValue.Owner.Layout, TrueValue.Owner.LastLayoutAnalysis);
        }

        /// <summary>
        /// Each action handler works on _toolTipValue through the owner and then recomputes,
        /// because the action can change the cell's value and so which actions and tooltip apply.
        /// </summary>
        private void EditCellValue(object sender, ExecuteRoutedEventArgs e)
        {
            var val = TrueValue;
            if (val != null)
            {
                DXUtils.OpenDataEntryHelper(val.Owner, _toolTipValue, false);
                SetVisibilityAndToolTipCell();
            }
        }
        private void NewCellValue(object sender, ExecuteRoutedEventArgs e)
        {
            var val = TrueValue;

            if (val != null)
            {
                val.Owner.NewBinaryCell(_toolTipValue);
                SetVisibilityAndToolTipCell();
            }
        }
        private void DeleteCellValue(object sender, ExecuteRoutedEventArgs e)
        {
            var val = TrueValue;
            if (val != null)
            {
                val.Owner.DeleteBinaryCell(_toolTipValue);
                SetVisibilityAndToolTipCell();
            }
        }

        /// <summary>
        /// Acts only when data-entry-based-on is Visible, and marks the event handled so later
        /// handlers of this mouse-up do not also run.
        /// </summary>
        private void Triangle_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var val = TrueValue;
            if (val != null)
            {
                if (DataEntryBasedOnVisibility == Visibility.Visible)
                {
                    val.Owner.PerformDataEntryBasedOn(TrueValue);
                    e.Handled = true;
                }
            }
        }

    }
}
