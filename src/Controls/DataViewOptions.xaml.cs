/*
 * Backs a ribbon panel of data-view options: it binds each DataViewControlCommands command to a
 * handler and exposes bindable properties read from the first IDataViewOptionsControl in
 * ReferenceObjs. Most handlers pass a configuration property name to
 * ConfigurationControlUtilities, then call LayoutModified and/or LayoutResult on each referenced
 * data view so the change shows. The bindable properties keep no state of their own. Each get
 * rebuilds its value from the view's layout and the DataDictionary of its database.
 * RefreshControlProperties raises change notifications when the reference objects change or a
 * popup opens, so bindings read those values again.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;
using BoardLayoutConfigurator;
using BoardSharedStructures;
using BoardToolbox;
using BoardToolbox.Controls;
using BoardToolbox.Controls.DXGrid;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ActiproSoftware.Windows;


namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for DataViewOptions.xaml
	/// </summary>
	public partial class DataViewOptions: BoardRibbonConfigurationControl
	{
        /// <summary>
        /// Loads the markup first and only then registers the command bindings, because the
        /// registration step clears whatever bindings exist at that point.
        /// </summary>
        public DataViewOptions()
        {
            InitializeComponent(); 
            InitializeCommandBindings();
        }


        void InitializeCommandBindings()
        {
            // Clearing runs after InitializeComponent, so any bindings already present, including
            // ones declared in markup, are dropped and only the list below applies; calling this
            // method again also cannot add duplicates.
            CommandBindings.Clear();
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.DisableAlternateRowHighlighting, DisableAlternateRowHighlitingExecute, DisableAlternateRowHighlitingCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.WrapHeader, WrapHeaderExecute, WrapHeaderCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.WrapRowHeader, WrapRowHeaderExecute, WrapRowHeaderCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.FlatHeader, FlatHeaderExecute, FlatHeaderCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.ApplyRowFormattingToDrill, ApplyRowFormattingToDrillExecute, ApplyRowFormattingToDrillCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.PrintColors, PrintColorsExecute, PrintColorsCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.Flattening, FlatteningExecute, FlatteningCanExecute));
            // FlattenLevel, RowFormatter and LinkDataView execute nothing here; their bindings
            // only supply the CanExecute checks that enable or disable the related ribbon items.
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.FlattenLevel, DoNothing, FlattenLevelCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.RowFormatter, DoNothing, RowFormatterCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.CollapseGrouping, CollapseGroupingExecute, CollapseGroupingCanExecute));
            // Each inline CanExecute lambda passes the same property name string as its execute
            // handler, so the enabled or checked state is read for the same setting that the
            // handler changes.
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.DisableGroupByAlerts, DisableGroupByAlertsExecute, (sender, e) => ConfigurationControlUtilities.ManageCanExecute("DisableGroupByAlerts", this, e)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.DisableDefaultRowFormatter, DisableDefaultRowFormatterExecute, DisableDefaultRowFormatterCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.EditRowFormatter, EditRowFormatterExecute, EditRowFormatterCanExecute));
            // The simple on/off options below all share ToggleCheckboxAndRefresh, which changes
            // the named setting and then re-lays out every referenced data view.
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.ShowTotalsOnExpandedGroups, (sender, e) => ToggleCheckboxAndRefresh(e, "ShowTotalsOnExpandedGroups"), ShowTotalsOnExpandedGroupsCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.WrapTextColumns, (sender, e) => ToggleCheckboxAndRefresh(e, "WrapTextColumns"), WrapTextColumnsCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.UnbalancedHierarchies, (sender, e) => ToggleCheckboxAndRefresh(e, "UnbalancedHierarchies"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("UnbalancedHierarchies", this, args)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.HideHeader, (sender, e) => ToggleCheckboxAndRefresh(e, "HideHeader"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("HideHeader", this, args)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.HideScrollBars, (sender, e) => ToggleCheckboxAndRefresh(e, "HideScrollBars"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("HideScrollBars", this, args)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.ShowImagesOnTotals, (sender, e) => ToggleCheckboxAndRefresh(e, "ShowImagesOnTotals"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("ShowImagesOnTotals", this, args)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.ShowOnlyGrandTotal, (sender, e) => ToggleCheckboxAndRefresh(e, "ShowOnlyGrandTotal"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("ShowOnlyGrandTotal", this, args)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.SlidingToolbarHidden, (sender, e) => ToggleCheckboxAndRefresh(e, "SlidingToolbarHidden"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("SlidingToolbarHidden", this, args)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.DisableInCellDataEntryBasedOn, (sender, e) => ToggleCheckboxAndRefresh(e, "DisableInCellDataEntryBasedOn"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("DisableInCellDataEntryBasedOn", this, args)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.EnableAlertsDesaturation, (sender, e) => ToggleCheckboxAndRefresh(e, "EnableAlertsDesaturation"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("EnableAlertsDesaturation", this, args)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.ConfigureBlocksWidth, ConfigureBlocksWidthExecute, ConfigureBlocksWidthCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.LinkDataView, DoNothing, CanAlwaysExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.ShowEntityNameInGroup, (sender, e) => ToggleCheckboxAndRefresh(e, "ShowEntityNameInGroup"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("ShowEntityNameInGroup", this, args)));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.AllowColumnResize, (sender, e) => ToggleCheckboxAndRefresh(e, "AllowColumnResize"), (sender, args) => ConfigurationControlUtilities.ManageCanExecute("AllowColumnResize", this, args)));
        }


        /// <summary>
        /// After the base class takes the new reference objects, every computed property is
        /// announced as changed so bindings re-read it for the new selection.
        /// </summary>
        public override void ReferenceObjsIsChanged()
        {
            base.ReferenceObjsIsChanged();
            RefreshControlProperties();
        }


        /// <summary>
        /// Because the properties are computed on each read, raising change notifications as the
        /// popup opens makes its lists match the current layout, even if the layout changed while
        /// the popup was closed.
        /// </summary>
        void PopupButtonBase_OnPopupOpening(object sender, CancelRoutedEventArgs cancelRoutedEventArgs)
        {
            RefreshControlProperties();
        }


        /// <summary>
        /// The strings must match the property names exactly, or the bound controls will not
        /// refresh.
        /// </summary>
        void RefreshControlProperties()
        {
            NotifyPropertyChanged("ByRows");
            NotifyPropertyChanged("SelectedEntity");
            NotifyPropertyChanged("RowFormatters");
            NotifyPropertyChanged("SelectedRowFormatter");
            NotifyPropertyChanged("ScreenDataViews");
            NotifyPropertyChanged("SelectedLinkedDataView");
        }


        /// <summary>
        /// Returns an empty collection when there is no data view, when it has no layout, or when
        /// its database is not in AvailableDatabases. Row indexes missing from the dictionary are
        /// skipped, and the result is reversed. For example, ByRowIdx [3, 7, 9] with 7 unknown
        /// yields the entities for 9 and 3. After the reverse, an entity's position matches the
        /// FlattenLevel that SelectedEntity uses, with level 0 being the last by-row entity.
        /// </summary>
        public ReadOnlyCollection<Entity> ByRows
        {
            get
            {
                var tempList = new List<Entity>();
                var itemizedInterface = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
                if (itemizedInterface != null && itemizedInterface.Layout != null && BoardContext.Current.AvailableDatabases.Contains(itemizedInterface.Layout.CoreLayout.DatabaseName))
                {
                    DataDictionary dd = BoardContext.Current.GetDataDictionary(itemizedInterface.Layout.CoreLayout.DatabaseName);
                    tempList.AddRange(itemizedInterface.Layout.CoreLayout.ByRowIdx.Where(row => dd.Entities.ContainsKey(row)).Select(row => dd.Entities[row]));
                    tempList.Reverse();
                }
                return new ReadOnlyCollection<Entity>(tempList);
            }
        }


        public Entity SelectedEntity
        {
            get
            {
                var itemizedInterface = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
                if (itemizedInterface != null && itemizedInterface.Layout != null)
                {
                    // The stored FlattenLevel is clamped to the last valid level. With an empty
                    // ByRowIdx the level becomes -1, the loop does not run, and null is returned.
                    var level = Math.Min(itemizedInterface.DataViewConfigurationProperties.FlattenLevel, itemizedInterface.Layout.CoreLayout.ByRowIdx.Count - 1);
                    DataDictionary dd = BoardContext.Current.GetDataDictionary(itemizedInterface.Layout.CoreLayout.DatabaseName);
                    // index counts down from Count-1 as the loop walks ByRowIdx forward. For [a,
                    // b, c], a is level 2, b is 1 and c is 0, so level 0 picks the last by-row
                    // entity. Null is returned if the entity at that level is not in the
                    // dictionary.
                    int index = itemizedInterface.Layout.CoreLayout.ByRowIdx.Count - 1;
                    foreach (int row in itemizedInterface.Layout.CoreLayout.ByRowIdx)
                    {
                        if (level == index && dd.Entities.ContainsKey(row))
                            return dd.Entities[row];
                        index--;
                    }
                }
                return null;
            }

            set
            {
                var itemizedInterface = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
                if (itemizedInterface != null && itemizedInterface.Layout != null && value != null)
                {
                    // Turns the chosen entity's position into a level counted from the end. For
                    // [a, b, c], choosing a stores 2 and choosing c stores 0. An entity not in the
                    // list has IndexOf -1 and stores Count, which the getter then clamps back to
                    // Count-1, i.e. the first by-row entity.
                    itemizedInterface.DataViewConfigurationProperties.FlattenLevel = Math.Max(0,itemizedInterface.Layout.CoreLayout.ByRowIdx.Count - 1 - itemizedInterface.Layout.CoreLayout.ByRowIdx.IndexOf(value.Idx));
                    // The layout is marked modified and then recomputed. The change notification
                    // below is raised even when nothing was written, so the binding re-reads the
                    // value the getter now yields.
                    itemizedInterface.LayoutModified();
                    itemizedInterface.LayoutResult();
                }
                NotifyPropertyChanged("SelectedEntity");
            }
        }


        public RowFormatterWrapper SelectedRowFormatter
        {
            // Returns the layout's entity-based row formatter as a wrapper with only Name and
            // EntityIdx set. When none is set, or there is no view, layout or dictionary, it
            // returns a wrapper with EntityIdx -1 and the same values as the entry that
            // RowFormatters adds for no formatter.
            get
            {
                var itemizedInterface = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
                if (itemizedInterface != null && itemizedInterface.Layout != null)
                {
                    DataDictionary dd = BoardContext.Current.GetDataDictionary(itemizedInterface.Layout.CoreLayout.DatabaseName);
                    if (dd != null)
                    {
                        // Layout is cast to DataViewLayout here, so the first data view's layout
                        // must be of that type or the cast throws.
                        var selectedRowFormatter = ((DataViewLayout)itemizedInterface.Layout).GetEntityBasedRowFormatter(dd);
                        if (selectedRowFormatter != null)
                            return new RowFormatterWrapper
                                       {
                                           Name = selectedRowFormatter.Name,
                                           EntityIdx = selectedRowFormatter.EntityIdx
                                       };
                    }
                }
                return new RowFormatterWrapper
                               {
                                   Name = Localize.Me("None"),
                                   EntityName = Localize.Me("Default"),
                                   EntityIdx = -1,
                                   GroupPosition = -1
                               };
            }
            set
            {
                // A null selection is ignored and raises no notification.
                if (value == null) return;
                var itemizedInterface = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
                // A negative EntityIdx, as carried by the None/Default wrapper, clears the
                // entity-based formatter. Otherwise a new SelectedRowFormatter is built from the
                // wrapper's entity index and name. Only LayoutResult follows, not LayoutModified.
                if (itemizedInterface != null && itemizedInterface.Layout != null)
                {
                    ((DataViewLayout)itemizedInterface.Layout).EntityBasedRowFormatter = value.EntityIdx < 0 ? null : new SelectedRowFormatter(value.EntityIdx, value.Name);
                    itemizedInterface.LayoutResult();
                }
                NotifyPropertyChanged("SelectedRowFormatter");
            }
        }


        public List<Tuple<string, Guid>> ScreenDataViews
        {
            get
            {
                // The list always starts with a None entry carrying Guid.Empty, so there is a
                // choice for having no link even when the screen has no other data views.
                var screenDataViews = new List<Tuple<string, Guid>> { new Tuple<string, Guid>(Localize.Me("None"), Guid.Empty) };
                if (ReferenceObjs != null)
                {
                    var referenceObj = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
                    if (referenceObj != null)
                    {
                        var screen = referenceObj.OwnerScreenObj;
                        // Adds every other data view on the owner screen's page designer as a
                        // (DisplayName, ID) pair. The current view is excluded so it cannot be
                        // linked to itself. A new list is built on each read.
                        if (screen != null && screen.PageDesigner != null)
                            screenDataViews.AddRange(screen.PageDesigner.AllChildren.OfType<IDataViewOptionsControl>().Where(x => x != referenceObj).Select(x => new Tuple<string, Guid>(x.DisplayName, x.ID)));
                    }
                }
                return screenDataViews;
            }
        }


        public Tuple<string, Guid> SelectedLinkedDataView
        {
            get
            {
                var itemizedInterface = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
                // An empty stored guid means no link, so the None tuple below is returned without
                // searching.
                if (itemizedInterface != null && itemizedInterface.DataViewConfigurationProperties.LinkedDataView != Guid.Empty)
                {
                    var screenDataViews = ScreenDataViews;
                    if (screenDataViews != null)
                    {
                        // Searches by guid only. If the linked view is no longer on the screen,
                        // the search finds nothing and the method falls through to None. Tuple
                        // equality compares components, so the new None tuple returned below
                        // equals the None entry at the head of ScreenDataViews.
                        var linkedDataView = screenDataViews.FirstOrDefault(x => x.Item2 == itemizedInterface.DataViewConfigurationProperties.LinkedDataView);
                        if (linkedDataView != null)
                            return linkedDataView;
                    }
                }
                return new Tuple<string, Guid>(Localize.Me("None"), Guid.Empty);
            }

            set
            {
                var itemizedInterface = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
                if (itemizedInterface != null)
                {
                    // A null selection stores Guid.Empty, meaning no link. This setter only stores
                    // the guid and does not re-run the layout.
                    itemizedInterface.DataViewConfigurationProperties.LinkedDataView = value != null ? value.Item2 : Guid.Empty;
                }
                NotifyPropertyChanged("SelectedLinkedDataView");
            }
        }


        public System.ComponentModel.ICollectionView RowFormatters
        {
            get
            {
                // Builds one wrapper for each named row format of each by-row entity, then of each
                // by-column entity. An entity is used only if it is in both Entities and
                // EntityRowFormats. GroupPosition records the entity's place in that combined
                // row-then-column order.
                var tempList = new List<RowFormatterWrapper>();
                var itemizedInterface = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
                if (itemizedInterface != null && itemizedInterface.Layout != null)
                {
                    var dd = BoardContext.Current.GetDataDictionary(itemizedInterface.Layout.CoreLayout.DatabaseName);
                    if (dd != null)
                    {
                        var position = 0;
                        foreach (var rowIdx in itemizedInterface.Layout.CoreLayout.ByRowIdx)
                        {
                            // position advances for every index, including skipped ones, so
                            // GroupPosition follows layout order and not list order. For ByRowIdx
                            // [5, 8] and ByColIdx [2], the positions are 0, 1 and 2 even if entity
                            // 8 has no formats. nPos fixes the value that the lambda uses for this
                            // entity.
                            var nPos = position++;
                            if (dd.Entities.ContainsKey(rowIdx) && dd.EntityRowFormats.ContainsKey(rowIdx))
                                tempList.AddRange(dd.EntityRowFormats[rowIdx].Select(x => new RowFormatterWrapper
                                                                                       {
                                                                                           Name = x,
                                                                                           EntityIdx = rowIdx,
                                                                                           EntityName = dd.Entities[rowIdx].Description,
                                                                                           GroupPosition = nPos
                                                                                       }));
                        }
                        foreach (var colIdx in itemizedInterface.Layout.CoreLayout.ByColIdx)
                        {
                            var nPos = position++;
                            if (dd.Entities.ContainsKey(colIdx) && dd.EntityRowFormats.ContainsKey(colIdx))
                                tempList.AddRange(dd.EntityRowFormats[colIdx].Select(x => new RowFormatterWrapper
                                                                                       {
                                                                                           Name = x,
                                                                                           EntityIdx = colIdx,
                                                                                           EntityName = dd.Entities[colIdx].Description,
                                                                                           GroupPosition = nPos
                                                                                       }));
                        }
                    }

                    // The None/Default entry gets GroupPosition -1, so it sorts ahead of every
                    // entity group. It is added whenever a layout exists, even if no dictionary
                    // was found, but not when there is no data view or layout.
                    tempList.Add(new RowFormatterWrapper
                                     {
                                         Name = Localize.Me("None"),
                                         EntityName = Localize.Me("Default"),
                                         EntityIdx = -1,
                                         GroupPosition = -1
                                     });
                };

                // A fresh list is wrapped on each read, so the view is new every time. Groups are
                // keyed by the entity description, and sorting by GroupPosition first puts the
                // Default group first and the others in layout order, with format names sorted
                // alphabetically within each group.
                var view = CollectionViewSource.GetDefaultView(tempList);
                view.GroupDescriptions.Add(new PropertyGroupDescription("EntityName"));
                view.SortDescriptions.Add(new SortDescription("GroupPosition", ListSortDirection.Ascending));
                view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                return view;
            }
        }


        void ConfigureBlocksWidthCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var referenceObj = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
            // Block widths can only be configured while the first data view is aligned by row.
            e.CanExecute = referenceObj != null && referenceObj.Layout != null && referenceObj.Layout.CoreLayout.Align == AlignDirection.ByRow;
        }


        void ConfigureBlocksWidthExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var referenceObj = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
            if (referenceObj != null && referenceObj.Layout != null)
            {
                // The configurator works on the first data view only and is shown in a modal
                // window using its own OK and Cancel buttons.
                var blocksWidthConfiguratorControl = new BlocksWidthConfiguratorControl(referenceObj);
                var bmw = new BoardModalWindow(blocksWidthConfiguratorControl, blocksWidthConfiguratorControl.ButtonOk, blocksWidthConfiguratorControl.ButtonCancel);
                bmw.ShowDialog(true);
            }
        }


        void RowFormatterCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var referenceObj = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
            // Row formatter choice is enabled only when the first view has at least one by-row
            // entity.
            e.CanExecute = referenceObj != null && referenceObj.Layout != null && referenceObj.Layout.CoreLayout.ByRowIdx.Count > 0;
        }


        void FlattenLevelCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var referenceObj = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault();
            // The flatten level can only be chosen while FlattenGroups is on for the first data
            // view.
            e.CanExecute = referenceObj != null && referenceObj.Layout != null && referenceObj.DataViewConfigurationProperties.FlattenGroups;
        }


        void ApplyRowFormattingToDrillCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ApplyRowFormattingToDrill", this, e);
        }


        void ApplyRowFormattingToDrillExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ApplyRowFormattingToDrill", this, e);
        }


        void CollapseGroupingCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlike most checks here, this one takes the first data view that has a layout. If
            // none has one, it returns early and CanExecute keeps its default of false.
            var referenceObj = ReferenceObjs.OfType<IDataViewOptionsControl>().FirstOrDefault(x => x.Layout != null);
            if (referenceObj == null) return;
            // When the ribbon item passes a checkable parameter, its checked state is set from the
            // layout's CollapseGrouping value and the parameter is marked handled.
            if (e.Parameter is CheckableCommandParameter)
            {
                var p = (CheckableCommandParameter)e.Parameter;
                p.IsChecked = referenceObj.Layout.CoreLayout.CollapseGrouping;
                p.Handled = true;
            }
            e.CanExecute = true;
        }


        void CollapseGroupingExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is CheckableCommandParameter)
            {
                var p = (CheckableCommandParameter)e.Parameter;
                // Applies to every referenced data view with a layout, not only the first one.
                foreach (var referenceObj in ReferenceObjs.OfType<IDataViewOptionsControl>().Where(x => x.Layout != null))
                {
                    // Stores the opposite of IsChecked, with null treated as unchecked. So
                    // IsChecked true sets false, and false or null sets true.
                    referenceObj.Layout.CoreLayout.CollapseGrouping = !(p.IsChecked ?? false);
                    referenceObj.LayoutModified();
                    referenceObj.LayoutResult();
                }
                p.Handled = true;
            }
        }


        void DisableDefaultRowFormatterCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("DisableDefaultRowFormatter", this, e);
        }


        void DisableDefaultRowFormatterExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("DisableDefaultRowFormatter", this, e);
            // After the setting changes, each view is recomputed with LayoutResult only, without
            // LayoutModified.
            foreach (var referenceObj in ReferenceObjs.OfType<IDataViewOptionsControl>())
            {
                referenceObj.LayoutResult();
            }
        }


        void EditRowFormatterCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Requires exactly one reference object. The count test comes first, so the index and
            // the DXGridControl casts are reached only when that one object exists, and a non-grid
            // object makes the cast throw.
            e.CanExecute = ReferenceObjs.Count == 1 && ((DXGridControl)ReferenceObjs[0]).Layout != null && ((DXGridControl)ReferenceObjs[0]).Layout.CoreLayout != null && ((DXGridControl)ReferenceObjs[0]).Layout.CoreLayout.ByRowIdx.Count > 0;
        }


        void EditRowFormatterExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The whole edit is wrapped in an empty catch, so any exception, such as a failed cast
            // or a null selected entity, ends the edit silently with any changes made up to that
            // point left in place.
            try
            {
                var layout = ((DXGridControl)ReferenceObjs[0]).Layout;
                var dd = BoardContext.Current.GetDataDictionary(layout.CoreLayout.DatabaseName);
                // The editor is given the database name and the entity for each by-row index,
                // looked up with GetEntity.
                var rowFormatEditor = new RowFormatEditorStandAlone(layout.CoreLayout.DatabaseName, layout.CoreLayout.ByRowIdx.Select(i => dd.GetEntity(i)).ToList());
                var bmw = new BoardModalWindow(rowFormatEditor, rowFormatEditor.ClosingButtons);
                bmw.ShowDialog();
                // Changes are applied only when the user picked a style. The grid's
                // RowFormatterSettings name is cleared, the chosen entity and style become the
                // entity-based formatter, the grid is recomputed, and SelectedRowFormatter is
                // announced so the ribbon shows the new choice.
                if (!string.IsNullOrEmpty(rowFormatEditor.SelectedStyleName))
                {
                    ((DXGridControl)ReferenceObjs[0]).RowFormatterSettings.Name = string.Empty;
                    ((DataViewLayout)layout).EntityBasedRowFormatter = new SelectedRowFormatter(rowFormatEditor.SelectedEntity.Idx, rowFormatEditor.SelectedStyleName);
                    ((DXGridControl)ReferenceObjs[0]).LayoutResult();
                    NotifyPropertyChanged("SelectedRowFormatter");
                }
            }
            catch { }
        }

        void WrapTextColumnsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("WrapTextColumns", this, e);
        }


        /// <summary>
        /// Shared execute handler for the simple toggles. After the named setting is changed, every
        /// referenced data view is marked modified and recomputed, in that order.
        /// </summary>
        void ToggleCheckboxAndRefresh(ExecutedRoutedEventArgs e, string propertyName)
        {
            ConfigurationControlUtilities.ManageExecute(propertyName, this, e);
            foreach (var referenceObj in ReferenceObjs.OfType<IDataViewOptionsControl>())
            {
                referenceObj.LayoutModified();
                referenceObj.LayoutResult();
            }
        }


        void ShowTotalsOnExpandedGroupsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ShowTotalsOnExpandedGroups", this, e);
        }


        void DisableGroupByAlertsExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("DisableGroupByAlerts", this, e);
            foreach (var referenceObj in ReferenceObjs.OfType<IDataViewOptionsControl>())
            {
                referenceObj.LayoutResult();
            }
        }


        void FlatteningCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The Flattening command uses the property name FlattenGroups, which
            // FlattenLevelCanExecute also reads.
            ConfigurationControlUtilities.ManageCanExecute("FlattenGroups", this, e);
        }


        void FlatteningExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("FlattenGroups", this, e);
            foreach (var referenceObj in ReferenceObjs.OfType<IDataViewOptionsControl>())
            {
                // For DataViewAbstractControl views, any sorted fields on the default field layout
                // are cleared and the field layouts are reset before the layout is recomputed.
                if (referenceObj is DataViewAbstractControl)
                {
                    var dataViewAbstractControl = (DataViewAbstractControl)referenceObj;
                    if (dataViewAbstractControl.Grid.DefaultFieldLayout != null)
                        dataViewAbstractControl.Grid.DefaultFieldLayout.SortedFields.Clear();
                    dataViewAbstractControl.Grid.ResetFieldLayouts();
                }
                referenceObj.LayoutResult();
                // ByRows and SelectedEntity are announced once for each referenced view, inside
                // the loop, so there is no notification when there are no views.
                NotifyPropertyChanged("ByRows");
                NotifyPropertyChanged("SelectedEntity");
            }
        }


        void PrintColorsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("PrintColors", this, e);
        }


        void PrintColorsExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the setting is changed here; the views are not re-laid out.
            ConfigurationControlUtilities.ManageExecute("PrintColors", this, e);
        }



        public void FlatHeaderCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("FlatHeader", this, e);
        }


        public void FlatHeaderExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Like PrintColors, this only changes the setting and does not re-run any layout.
            ConfigurationControlUtilities.ManageExecute("FlatHeader", this, e);
        }


        public void WrapHeaderCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The WrapHeader command uses the property name WrapHeaders.
            ConfigurationControlUtilities.ManageCanExecute("WrapHeaders", this, e);
        }


        public void WrapHeaderExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Header wrapping is applied by recomputing each view with LayoutResult only.
            ConfigurationControlUtilities.ManageExecute("WrapHeaders", this, e);
            foreach (var referenceObj in ReferenceObjs.OfType<IDataViewOptionsControl>())
            {
                referenceObj.LayoutResult();
            }
        }


        public void WrapRowHeaderCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("WrapRowHeaders", this, e);
        }


        public void WrapRowHeaderExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Unlike column header wrapping, row header wrapping marks each view modified before
            // recomputing it.
            ConfigurationControlUtilities.ManageExecute("WrapRowHeaders", this, e);
            foreach (var referenceObj in ReferenceObjs.OfType<IDataViewOptionsControl>())
            {
                referenceObj.LayoutModified();
                referenceObj.LayoutResult();
            }
        }


        public void DisableAlternateRowHighlitingCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("AlternateRowHighlightingDisabled", this, e);
            // CanExecute is forced to true after the helper call, overriding whatever the helper
            // set, so this option is always enabled.
            e.CanExecute = true;
        }


        public void DisableAlternateRowHighlitingExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The command uses the property name AlternateRowHighlightingDisabled, and each
            // referenced view is then recomputed without being marked modified.
            ConfigurationControlUtilities.ManageExecute("AlternateRowHighlightingDisabled", this, e);
            foreach (var referenceObj in ReferenceObjs.OfType<IDataViewOptionsControl>())
            {
                referenceObj.LayoutResult();
            }
        }
	}

}
