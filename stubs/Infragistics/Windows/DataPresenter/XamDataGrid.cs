// Stand-in for the Infragistics WPF 12.1 XamDataGrid, written from the way BoardToolbox calls it.
// It keeps the data model of a grid: field layouts made from the properties of the data items,
// data records for the items of the data source, sorting and grouping into group-by records,
// summaries calculated with their calculators, selected and active cells, and the editing of a cell
// through an editor of the field's editor type. It draws no records: the control has no template.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// A data grid that shows the items of its data source as records.
    /// </summary>
    public class XamDataGrid : Control
    {
        #region Dependency properties and routed events

        /// <summary>Identifies the <see cref="DataSource"/> dependency property.</summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(IEnumerable), typeof(XamDataGrid),
            new FrameworkPropertyMetadata(null, (d, e) => ((XamDataGrid)d).OnDataSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));

        /// <summary>Identifies the <see cref="Theme"/> dependency property.</summary>
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register(
            "Theme", typeof(string), typeof(XamDataGrid));

        /// <summary>Identifies the <see cref="EditModeStarting"/> routed event.</summary>
        public static readonly RoutedEvent EditModeStartingEvent = EventManager.RegisterRoutedEvent(
            "EditModeStarting", RoutingStrategy.Direct, typeof(EventHandler<EditModeStartingEventArgs>), typeof(XamDataGrid));

        /// <summary>Identifies the <see cref="EditModeStarted"/> routed event.</summary>
        public static readonly RoutedEvent EditModeStartedEvent = EventManager.RegisterRoutedEvent(
            "EditModeStarted", RoutingStrategy.Direct, typeof(EventHandler<EditModeStartedEventArgs>), typeof(XamDataGrid));

        /// <summary>Identifies the <see cref="EditModeEnding"/> routed event.</summary>
        public static readonly RoutedEvent EditModeEndingEvent = EventManager.RegisterRoutedEvent(
            "EditModeEnding", RoutingStrategy.Direct, typeof(EventHandler<EditModeEndingEventArgs>), typeof(XamDataGrid));

        /// <summary>Identifies the <see cref="EditModeEnded"/> routed event.</summary>
        public static readonly RoutedEvent EditModeEndedEvent = EventManager.RegisterRoutedEvent(
            "EditModeEnded", RoutingStrategy.Direct, typeof(EventHandler<EditModeEndedEventArgs>), typeof(XamDataGrid));

        /// <summary>Identifies the <see cref="InitializeRecord"/> routed event.</summary>
        public static readonly RoutedEvent InitializeRecordEvent = EventManager.RegisterRoutedEvent(
            "InitializeRecord", RoutingStrategy.Direct, typeof(EventHandler<InitializeRecordEventArgs>), typeof(XamDataGrid));

        /// <summary>Identifies the <see cref="FieldLayoutInitialized"/> routed event.</summary>
        public static readonly RoutedEvent FieldLayoutInitializedEvent = EventManager.RegisterRoutedEvent(
            "FieldLayoutInitialized", RoutingStrategy.Direct, typeof(EventHandler<FieldLayoutInitializedEventArgs>), typeof(XamDataGrid));

        /// <summary>Identifies the <see cref="SelectedItemsChanged"/> routed event.</summary>
        public static readonly RoutedEvent SelectedItemsChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedItemsChanged", RoutingStrategy.Direct, typeof(EventHandler<SelectedItemsChangedEventArgs>), typeof(XamDataGrid));

        /// <summary>Identifies the <see cref="ClipboardPasting"/> routed event.</summary>
        public static readonly RoutedEvent ClipboardPastingEvent = EventManager.RegisterRoutedEvent(
            "ClipboardPasting", RoutingStrategy.Direct, typeof(EventHandler<ClipboardPastingEventArgs>), typeof(XamDataGrid));

        /// <summary>Identifies the <see cref="ClipboardOperationError"/> routed event.</summary>
        public static readonly RoutedEvent ClipboardOperationErrorEvent = EventManager.RegisterRoutedEvent(
            "ClipboardOperationError", RoutingStrategy.Direct, typeof(EventHandler<ClipboardOperationErrorEventArgs>), typeof(XamDataGrid));

        #endregion

        private readonly FieldSettings m_FieldSettings = new FieldSettings();
        private readonly FieldLayoutSettings m_FieldLayoutSettings = new FieldLayoutSettings();
        private readonly FieldLayoutCollection m_FieldLayouts = new FieldLayoutCollection();
        private readonly RecordManager m_RecordManager;
        private readonly SelectedItemHolder m_SelectedItems = new SelectedItemHolder();

        private FieldLayout m_DefaultFieldLayout;
        private FieldLayout m_RecordsLayout;
        private Dictionary<string, PropertyDescriptor> m_ItemProperties = new Dictionary<string, PropertyDescriptor>();
        private RecordCollection m_Records = new RecordCollection(null, null);
        private DataRecordCollection m_Unsorted = new DataRecordCollection(null, Enumerable.Empty<DataRecord>());
        private bool m_DataRecordsDirty;
        private bool m_OrderDirty;
        private bool m_SummariesDirty;
        private DataRecord m_AddRecord;
        private Cell m_ActiveCell;
        private Record m_ActiveRecord;
        private Cell m_EditCell;
        private CellValuePresenter m_EditPresenter;
        private bool m_EndingEditMode;

        /// <summary>
        /// Creates a grid with no data source.
        /// </summary>
        public XamDataGrid()
        {
            m_RecordManager = new RecordManager(this);
        }

        #region Events

        /// <summary>Raised before an editor opens on the active cell.</summary>
        public event EventHandler<EditModeStartingEventArgs> EditModeStarting
        {
            add { AddHandler(EditModeStartingEvent, value); }
            remove { RemoveHandler(EditModeStartingEvent, value); }
        }

        /// <summary>Raised after an editor opened on the active cell.</summary>
        public event EventHandler<EditModeStartedEventArgs> EditModeStarted
        {
            add { AddHandler(EditModeStartedEvent, value); }
            remove { RemoveHandler(EditModeStartedEvent, value); }
        }

        /// <summary>Raised before the editor of a cell closes and its value is written.</summary>
        public event EventHandler<EditModeEndingEventArgs> EditModeEnding
        {
            add { AddHandler(EditModeEndingEvent, value); }
            remove { RemoveHandler(EditModeEndingEvent, value); }
        }

        /// <summary>Raised after the editor of a cell closed.</summary>
        public event EventHandler<EditModeEndedEventArgs> EditModeEnded
        {
            add { AddHandler(EditModeEndedEvent, value); }
            remove { RemoveHandler(EditModeEndedEvent, value); }
        }

        /// <summary>Raised for every record the grid creates, once its child records exist.</summary>
        public event EventHandler<InitializeRecordEventArgs> InitializeRecord
        {
            add { AddHandler(InitializeRecordEvent, value); }
            remove { RemoveHandler(InitializeRecordEvent, value); }
        }

        /// <summary>Raised when the grid created a field layout for the items of a data source.</summary>
        public event EventHandler<FieldLayoutInitializedEventArgs> FieldLayoutInitialized
        {
            add { AddHandler(FieldLayoutInitializedEvent, value); }
            remove { RemoveHandler(FieldLayoutInitializedEvent, value); }
        }

        /// <summary>Raised when cells are selected or deselected.</summary>
        public event EventHandler<SelectedItemsChangedEventArgs> SelectedItemsChanged
        {
            add { AddHandler(SelectedItemsChangedEvent, value); }
            remove { RemoveHandler(SelectedItemsChangedEvent, value); }
        }

        /// <summary>Raised before clipboard values are pasted into cells.</summary>
        public event EventHandler<ClipboardPastingEventArgs> ClipboardPasting
        {
            add { AddHandler(ClipboardPastingEvent, value); }
            remove { RemoveHandler(ClipboardPastingEvent, value); }
        }

        /// <summary>Raised when a clipboard operation fails on a cell.</summary>
        public event EventHandler<ClipboardOperationErrorEventArgs> ClipboardOperationError
        {
            add { AddHandler(ClipboardOperationErrorEvent, value); }
            remove { RemoveHandler(ClipboardOperationErrorEvent, value); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The items shown. Setting it picks a field layout that was made for items with the same
        /// properties, or makes a new one (raising FieldLayoutInitialized), which becomes the
        /// default field layout. Changes of an IBindingList or INotifyCollectionChanged source are
        /// followed.
        /// </summary>
        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>The name of the theme; null for none.</summary>
        public string Theme
        {
            get { return (string)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }

        /// <summary>The settings every field falls back on.</summary>
        public FieldSettings FieldSettings
        {
            get { return m_FieldSettings; }
        }

        /// <summary>The settings every field layout falls back on.</summary>
        public FieldLayoutSettings FieldLayoutSettings
        {
            get { return m_FieldLayoutSettings; }
        }

        /// <summary>The field layouts the grid has made.</summary>
        public FieldLayoutCollection FieldLayouts
        {
            get { return m_FieldLayouts; }
        }

        /// <summary>The field layout of the items of the data source.</summary>
        public FieldLayout DefaultFieldLayout
        {
            get { return m_DefaultFieldLayout; }
            set { m_DefaultFieldLayout = value; }
        }

        /// <summary>The top-level records, sorted and grouped as the SortedFields say.</summary>
        public RecordCollection Records
        {
            get
            {
                EnsureRecords();
                return m_Records;
            }
        }

        /// <summary>The data records in source order and the add-new record.</summary>
        public RecordManager RecordManager
        {
            get { return m_RecordManager; }
        }

        /// <summary>What is selected.</summary>
        public SelectedItemHolder SelectedItems
        {
            get { return m_SelectedItems; }
        }

        /// <summary>
        /// The cell that commands such as StartEditMode act on. Changing it closes the editor of
        /// another cell, writing its value.
        /// </summary>
        public Cell ActiveCell
        {
            get
            {
                return m_ActiveCell;
            }

            set
            {
                if (value == m_ActiveCell)
                {
                    return;
                }

                if (m_EditCell != null && m_EditCell != value)
                {
                    EndEditMode(true);
                }

                m_ActiveCell = value;
                m_ActiveRecord = value == null ? null : value.Record;
            }
        }

        /// <summary>The record of the active cell, or a record made active by itself.</summary>
        public Record ActiveRecord
        {
            get
            {
                return m_ActiveRecord;
            }

            set
            {
                if (m_ActiveCell != null && m_ActiveCell.Record != value)
                {
                    ActiveCell = null;
                }

                m_ActiveRecord = value;
            }
        }

        /// <summary>
        /// The scrolling interface of the records area. The grid draws no records area, so there is
        /// nothing to scroll and this is null.
        /// </summary>
        public IScrollInfo ScrollInfo
        {
            get { return null; }
        }

        /// <summary>How the grid scrolls.</summary>
        public ScrollingMode ScrollingMode { get; set; }

        /// <summary>Where the group-by area is shown.</summary>
        public GroupByAreaLocation GroupByAreaLocation { get; set; }

        /// <summary>How record containers are generated.</summary>
        public ItemContainerGenerationMode RecordContainerGenerationMode { get; set; }

        /// <summary>How cell containers are generated.</summary>
        public CellContainerGenerationMode CellContainerGenerationMode { get; set; }

        /// <summary>What happens to existing records when the data source is reset.</summary>
        public DataSourceResetBehavior DataSourceResetBehavior { get; set; }

        /// <summary>The view used when the grid is printed or exported; null for the default one.</summary>
        public object ReportView { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Runs one of the <see cref="DataPresenterCommands"/>.
        /// </summary>
        /// <returns>True when the command did something.</returns>
        public bool ExecuteCommand(RoutedCommand command)
        {
            if (command == DataPresenterCommands.StartEditMode)
            {
                return StartEditMode();
            }

            if (command == DataPresenterCommands.EndEditModeAndCommitRecord)
            {
                return EndEditMode(true);
            }

            if (command == DataPresenterCommands.CellBelow)
            {
                return MoveToCellBelow();
            }

            return false;
        }

        /// <summary>
        /// Throws away every field layout, with the records made with them. New ones are made when a
        /// data source is set again.
        /// </summary>
        public void ResetFieldLayouts()
        {
            DropRecordState();

            foreach (var layout in m_FieldLayouts)
            {
                layout.Grid = null;
            }

            m_FieldLayouts.Clear();
            m_DefaultFieldLayout = null;
            m_RecordsLayout = null;
            m_DataRecordsDirty = true;
            InvalidateMeasure();
        }

        /// <summary>
        /// Undoes what the user changed through the grid's own interface (column sizes dragged,
        /// filters picked). This grid offers no such interface, so there is nothing to undo.
        /// </summary>
        public void ClearCustomizations(CustomizationType customizations)
        {
        }

        #endregion

        #region Layout

        /// <summary>
        /// Brings the records and summaries up to date before the grid is laid out.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            EnsureRecords();
            EnsureSummaries();

            return base.MeasureOverride(constraint);
        }

        #endregion

        #region Data source

        private void OnDataSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            Unsubscribe(oldSource);
            DropRecordState();

            var properties = GetItemProperties(newSource);
            m_ItemProperties = properties.ToDictionary(x => x.Name);
            m_DataRecordsDirty = true;
            m_SummariesDirty = true;

            if (newSource == null)
            {
                m_RecordsLayout = null;
                InvalidateMeasure();
                return;
            }

            var names = properties.Select(x => x.Name).ToList();
            var layout = FindFieldLayout(names);
            var isNew = layout == null;

            if (isNew)
            {
                layout = new FieldLayout(this, names);

                if (m_FieldLayoutSettings.AutoGenerateFields ?? true)
                {
                    foreach (var property in properties)
                    {
                        layout.Fields.Add(new Field(property.Name, property.PropertyType));
                    }
                }

                m_FieldLayouts.Add(layout);
            }

            m_DefaultFieldLayout = layout;
            m_RecordsLayout = layout;
            Subscribe(newSource);

            if (isNew)
            {
                RaiseEvent(new FieldLayoutInitializedEventArgs(layout) { RoutedEvent = FieldLayoutInitializedEvent });
            }

            InvalidateMeasure();
        }

        /// <summary>
        /// The layout already made for items with these properties: the default one first, then
        /// those marked IsDefault, then the others.
        /// </summary>
        private FieldLayout FindFieldLayout(IList<string> propertyNames)
        {
            var candidates = new List<FieldLayout>();

            if (m_DefaultFieldLayout != null && m_FieldLayouts.Contains(m_DefaultFieldLayout))
            {
                candidates.Add(m_DefaultFieldLayout);
            }

            candidates.AddRange(m_FieldLayouts.Where(x => x.IsDefault));
            candidates.AddRange(m_FieldLayouts);

            return candidates.FirstOrDefault(x => x.Describes(propertyNames));
        }

        /// <summary>
        /// The properties of the items of <paramref name="source"/>, in their order, one per name.
        /// </summary>
        private static List<PropertyDescriptor> GetItemProperties(IEnumerable source)
        {
            var result = new List<PropertyDescriptor>();
            PropertyDescriptorCollection properties = null;

            var typedList = source as ITypedList;

            if (typedList != null)
            {
                properties = typedList.GetItemProperties(null);
            }
            else if (source != null)
            {
                var first = source.Cast<object>().FirstOrDefault(x => x != null);

                if (first != null)
                {
                    properties = TypeDescriptor.GetProperties(first);
                }
            }

            if (properties != null)
            {
                foreach (PropertyDescriptor property in properties)
                {
                    if (!result.Any(x => x.Name == property.Name))
                    {
                        result.Add(property);
                    }
                }
            }

            return result;
        }

        private void Subscribe(IEnumerable source)
        {
            var bindingList = source as IBindingList;

            if (bindingList != null)
            {
                bindingList.ListChanged += SourceListChanged;
                return;
            }

            var observable = source as INotifyCollectionChanged;

            if (observable != null)
            {
                observable.CollectionChanged += SourceCollectionChanged;
            }
        }

        private void Unsubscribe(IEnumerable source)
        {
            var bindingList = source as IBindingList;

            if (bindingList != null)
            {
                bindingList.ListChanged -= SourceListChanged;
                return;
            }

            var observable = source as INotifyCollectionChanged;

            if (observable != null)
            {
                observable.CollectionChanged -= SourceCollectionChanged;
            }
        }

        private void SourceListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorChanged:
                case ListChangedType.PropertyDescriptorDeleted:
                    return;

                case ListChangedType.ItemChanged:
                    m_SummariesDirty = true;
                    break;

                default:
                    m_DataRecordsDirty = true;
                    break;
            }

            InvalidateMeasure();
        }

        private void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            m_DataRecordsDirty = true;
            InvalidateMeasure();
        }

        internal object GetItemValue(object item, string propertyName)
        {
            PropertyDescriptor property;
            return item != null && m_ItemProperties.TryGetValue(propertyName, out property) ? property.GetValue(item) : null;
        }

        internal void SetItemValue(object item, string propertyName, object value)
        {
            PropertyDescriptor property;

            if (item != null && m_ItemProperties.TryGetValue(propertyName, out property) && !property.IsReadOnly)
            {
                property.SetValue(item, value);
            }
        }

        #endregion

        #region Records

        /// <summary>
        /// Makes the data records of the source items and orders them into the record tree, raising
        /// InitializeRecord for each new record.
        /// </summary>
        private void EnsureRecords()
        {
            var newDataRecords = new HashSet<DataRecord>();

            if (m_DataRecordsDirty)
            {
                m_DataRecordsDirty = false;

                var items = DataSource != null && m_RecordsLayout != null ? DataSource.Cast<object>().ToList() : new List<object>();
                var current = m_Unsorted.ToList();
                var unchanged = m_Unsorted.FieldLayout == m_RecordsLayout && current.Count == items.Count && !current.Where((x, i) => !ReferenceEquals(x.DataItem, items[i])).Any();

                if (!unchanged)
                {
                    DropRecordState();

                    var records = items.Select(x => new DataRecord(this, m_RecordsLayout, x, false)).ToList();

                    m_Unsorted = new DataRecordCollection(m_RecordsLayout, records);
                    newDataRecords.UnionWith(records);
                    m_OrderDirty = true;
                }

                m_SummariesDirty = true;
            }

            if (m_OrderDirty)
            {
                m_OrderDirty = false;
                m_Records = BuildRecordTree();
                m_SummariesDirty = true;

                foreach (var record in PreOrder(m_Records))
                {
                    var dataRecord = record as DataRecord;

                    if (dataRecord == null || newDataRecords.Contains(dataRecord))
                    {
                        RaiseEvent(new InitializeRecordEventArgs(record) { RoutedEvent = InitializeRecordEvent });
                    }
                }
            }
        }

        private RecordCollection BuildRecordTree()
        {
            var layout = m_RecordsLayout;
            var root = new RecordCollection(layout, null);

            if (layout == null)
            {
                return root;
            }

            var valid = layout.SortedFields.Where(x => x.Field != null && x.Field.Owner == layout).ToList();
            var groupBy = valid.Where(x => x.IsGroupBy).ToList();
            var sorts = valid.Where(x => !x.IsGroupBy).ToList();
            IEnumerable<DataRecord> ordered = m_Unsorted;

            if (sorts.Count > 0)
            {
                ordered = ordered.OrderBy(x => x, new DataRecordOrder(sorts));
            }

            FillLevel(root, ordered.ToList(), groupBy, 0);

            return root;
        }

        /// <summary>
        /// Puts <paramref name="records"/> into <paramref name="collection"/>, grouped by the
        /// group-by field at <paramref name="depth"/> and the ones below it. Records whose values
        /// compare equal with the field's SortComparer share a group.
        /// </summary>
        private void FillLevel(RecordCollection collection, List<DataRecord> records, List<FieldSortDescription> groupBy, int depth)
        {
            if (depth == groupBy.Count)
            {
                foreach (var record in records)
                {
                    collection.Add(record, depth);
                }

                return;
            }

            var description = groupBy[depth];
            var field = description.Field;
            var comparer = field.SortComparerResolved;
            var sign = description.Direction == ListSortDirection.Descending ? -1 : 1;
            var groups = new List<KeyValuePair<GroupByRecord, List<DataRecord>>>();
            object groupValue = null;

            foreach (var record in records.OrderBy(x => x.GetCellValue(field), new SignedComparer(comparer, sign)))
            {
                var value = record.GetCellValue(field);

                if (groups.Count == 0 || comparer.Compare(groupValue, value) != 0)
                {
                    groupValue = value;
                    groups.Add(new KeyValuePair<GroupByRecord, List<DataRecord>>(new GroupByRecord(this, m_RecordsLayout, value), new List<DataRecord>()));
                }

                groups[groups.Count - 1].Value.Add(record);
            }

            var groupComparer = field.GroupByComparerResolved;
            IEnumerable<KeyValuePair<GroupByRecord, List<DataRecord>>> orderedGroups = groups;

            if (groupComparer != null)
            {
                orderedGroups = groups.OrderBy(x => (object)x.Key, new SignedComparer(groupComparer, sign));
            }

            foreach (var group in orderedGroups.ToList())
            {
                collection.Add(group.Key, depth);
                FillLevel(group.Key.ChildRecords, group.Value, groupBy, depth + 1);
            }
        }

        private static IEnumerable<Record> PreOrder(RecordCollection collection)
        {
            foreach (var record in collection)
            {
                yield return record;

                var group = record as GroupByRecord;

                if (group != null)
                {
                    foreach (var child in PreOrder(group.ChildRecords))
                    {
                        yield return child;
                    }
                }
            }
        }

        private static IEnumerable<DataRecord> DataRecordsUnder(RecordCollection collection)
        {
            return PreOrder(collection).OfType<DataRecord>();
        }

        internal DataRecordCollection GetUnsortedRecords()
        {
            EnsureRecords();
            return m_Unsorted;
        }

        internal void OnLayoutSortChanged(FieldLayout layout)
        {
            if (layout == m_RecordsLayout)
            {
                m_OrderDirty = true;
                InvalidateMeasure();
            }
        }

        /// <summary>
        /// Closes the editor without writing and clears the selection and the active cell: done when
        /// the records they belong to are thrown away. The add-new record belongs to its field
        /// layout and stays.
        /// </summary>
        private void DropRecordState()
        {
            CloseEditor();
            ClearSelection();
            m_ActiveCell = null;
            m_ActiveRecord = null;
        }

        #endregion

        #region Add-new record

        internal DataRecord GetAddRecord()
        {
            var layout = m_DefaultFieldLayout;

            if (layout == null || !layout.AllowAddNewResolved)
            {
                return null;
            }

            if (m_AddRecord == null || m_AddRecord.FieldLayout != layout)
            {
                m_AddRecord = new DataRecord(this, layout, null, true);
            }

            return m_AddRecord;
        }

        internal void CommitAddRecord()
        {
            var record = m_AddRecord;

            if (record == null)
            {
                return;
            }

            if (m_EditCell != null && m_EditCell.Record == record)
            {
                EndEditMode(true);
            }

            if (m_ActiveCell != null && m_ActiveCell.Record == record)
            {
                ActiveCell = null;
            }

            foreach (var cell in m_SelectedItems.Cells.Where(x => x.Record == record).ToList())
            {
                cell.IsSelected = false;
            }

            m_AddRecord = null;

            var list = DataSource as IBindingList;

            if (record.HasEditedValues && list != null && list.AllowNew)
            {
                var item = list.AddNew();

                foreach (var value in record.AddRecordValues)
                {
                    SetItemValue(item, value.Key.Name, value.Value == null && item is DataRowView ? DBNull.Value : value.Value);
                }

                var editable = item as IEditableObject;

                if (editable != null)
                {
                    editable.EndEdit();
                }
            }
        }

        #endregion

        #region Summaries

        internal void OnLayoutSummariesChanged(FieldLayout layout)
        {
            if (layout == m_RecordsLayout)
            {
                m_SummariesDirty = true;
                InvalidateMeasure();
            }
        }

        private void EnsureSummaries()
        {
            EnsureRecords();

            if (!m_SummariesDirty)
            {
                return;
            }

            m_SummariesDirty = false;
            CalculateSummaries(m_Records, true);
        }

        /// <summary>
        /// Calculates the summaries shown for <paramref name="collection"/>: those shown BottomFixed
        /// for the top-level records, those shown InGroupByRecords for the records of a group. Each
        /// runs over every data record below the collection.
        /// </summary>
        private void CalculateSummaries(RecordCollection collection, bool isTopLevel)
        {
            var results = new SummaryResultCollection(collection);
            var layout = m_RecordsLayout;
            collection.SummaryResults = results;

            if (layout != null)
            {
                foreach (var definition in layout.SummaryDefinitions.ToList())
                {
                    var field = definition.SourceFieldName == null ? null : layout.Fields[definition.SourceFieldName];

                    if (field == null)
                    {
                        continue;
                    }

                    var area = isTopLevel ? SummaryDisplayAreas.BottomFixed : SummaryDisplayAreas.InGroupByRecords;

                    if ((field.SummaryDisplayAreaResolved & area) == 0)
                    {
                        continue;
                    }

                    var result = new SummaryResult(field, results);
                    var calculator = definition.Calculator;
                    results.Add(result);

                    if (calculator != null && calculator.CanProcessDataType(field.DataType ?? typeof(object)))
                    {
                        calculator.BeginCalculation(result);

                        foreach (var record in DataRecordsUnder(collection))
                        {
                            calculator.Aggregate(record.GetCellValue(field), result, record);
                        }

                        result.Value = calculator.EndCalculation(result);
                    }
                }
            }

            foreach (var group in collection.OfType<GroupByRecord>())
            {
                CalculateSummaries(group.ChildRecords, false);
            }
        }

        #endregion

        #region Selection and editing

        internal void OnCellSelectionChanged(Cell cell)
        {
            var changed = cell.IsSelected ? m_SelectedItems.Cells.Add(cell) : m_SelectedItems.Cells.Remove(cell);

            if (changed)
            {
                RaiseEvent(new SelectedItemsChangedEventArgs { RoutedEvent = SelectedItemsChangedEvent });
            }
        }

        private void ClearSelection()
        {
            var removed = m_SelectedItems.Cells.Clear();

            foreach (var cell in removed)
            {
                cell.ClearSelectedFlag();
            }

            if (removed.Count > 0)
            {
                RaiseEvent(new SelectedItemsChangedEventArgs { RoutedEvent = SelectedItemsChangedEvent });
            }
        }

        internal CellValuePresenter GetEditPresenter(Cell cell)
        {
            return cell != null && cell == m_EditCell ? m_EditPresenter : null;
        }

        /// <summary>
        /// Opens an editor on the active cell when its field allows editing, EditModeStarting is not
        /// cancelled, and the field's editor type can edit the field's values.
        /// </summary>
        private bool StartEditMode()
        {
            var cell = m_ActiveCell;

            if (cell == null || cell.IsInEditMode || !cell.Field.AllowEditResolved)
            {
                return false;
            }

            if (m_EditCell != null)
            {
                EndEditMode(true);
            }

            var starting = new EditModeStartingEventArgs(cell) { RoutedEvent = EditModeStartingEvent };
            RaiseEvent(starting);

            if (starting.Cancel)
            {
                return false;
            }

            var editorType = cell.Field.EditorTypeResolved;

            if (editorType == null || editorType.IsAbstract || !typeof(ValueEditor).IsAssignableFrom(editorType))
            {
                return false;
            }

            var editor = (ValueEditor)Activator.CreateInstance(editorType);

            if (!editor.CanEditType(cell.Field.EditAsTypeResolved))
            {
                return false;
            }

            var style = cell.EditorStyle ?? cell.Field.EditorStyleResolved;

            if (style != null)
            {
                editor.Style = style;
            }

            editor.Value = cell.Value;
            m_EditPresenter = new CellValuePresenter(cell, editor);
            m_EditCell = cell;
            cell.IsInEditMode = true;
            editor.ApplyTemplate();

            RaiseEvent(new EditModeStartedEventArgs(editor) { RoutedEvent = EditModeStartedEvent });

            return true;
        }

        /// <summary>
        /// Closes the editor of the cell being edited. With <paramref name="commit"/>, a value the
        /// editor changed is written to the cell first.
        /// </summary>
        private bool EndEditMode(bool commit)
        {
            var cell = m_EditCell;

            if (cell == null || m_EndingEditMode)
            {
                return false;
            }

            m_EndingEditMode = true;

            try
            {
                RaiseEvent(new EditModeEndingEventArgs(cell) { RoutedEvent = EditModeEndingEvent });

                if (commit && m_EditCell == cell)
                {
                    var newValue = m_EditPresenter.Editor.Value;
                    var oldValue = cell.Value;

                    if (!ReferenceEquals(newValue, oldValue) && !Equals(newValue, oldValue))
                    {
                        cell.Value = newValue;

                        if (cell.Record.IsAddRecord)
                        {
                            cell.Record.HasEditedValues = true;
                        }
                    }
                }
            }
            finally
            {
                m_EndingEditMode = false;
            }

            CloseEditor();
            RaiseEvent(new EditModeEndedEventArgs { RoutedEvent = EditModeEndedEvent });

            return true;
        }

        private void CloseEditor()
        {
            if (m_EditCell != null)
            {
                m_EditCell.IsInEditMode = false;
            }

            m_EditCell = null;
            m_EditPresenter = null;
        }

        /// <summary>
        /// Makes the cell of the same field in the next shown data record active: the add-new record
        /// comes first, then the records in order, inside expanded groups only.
        /// </summary>
        private bool MoveToCellBelow()
        {
            var cell = m_ActiveCell;

            if (cell == null)
            {
                return false;
            }

            if (cell.IsInEditMode)
            {
                EndEditMode(true);
            }

            var shown = new List<DataRecord>();
            var addRecord = GetAddRecord();

            if (addRecord != null)
            {
                shown.Add(addRecord);
            }

            shown.AddRange(ShownDataRecords(Records));

            var index = shown.IndexOf(cell.Record);

            if (index < 0 || index + 1 >= shown.Count)
            {
                return false;
            }

            ActiveCell = shown[index + 1].Cells[cell.Field];

            return true;
        }

        private static IEnumerable<DataRecord> ShownDataRecords(RecordCollection collection)
        {
            foreach (var record in collection.Where(x => x.Visibility != Visibility.Collapsed))
            {
                var dataRecord = record as DataRecord;

                if (dataRecord != null)
                {
                    yield return dataRecord;
                    continue;
                }

                var group = record as GroupByRecord;

                if (group != null && group.IsExpanded)
                {
                    foreach (var child in ShownDataRecords(group.ChildRecords))
                    {
                        yield return child;
                    }
                }
            }
        }

        #endregion

        #region Comparers

        /// <summary>Orders data records by the sorted fields, in order of precedence.</summary>
        private sealed class DataRecordOrder : IComparer<DataRecord>
        {
            private readonly List<FieldSortDescription> m_Sorts;

            public DataRecordOrder(List<FieldSortDescription> sorts)
            {
                m_Sorts = sorts;
            }

            public int Compare(DataRecord x, DataRecord y)
            {
                foreach (var sort in m_Sorts)
                {
                    var result = sort.Field.SortComparerResolved.Compare(x.GetCellValue(sort.Field), y.GetCellValue(sort.Field));

                    if (result != 0)
                    {
                        return sort.Direction == ListSortDirection.Descending ? -result : result;
                    }
                }

                return 0;
            }
        }

        /// <summary>Applies a direction to a comparer.</summary>
        private sealed class SignedComparer : IComparer<object>
        {
            private readonly IComparer m_Comparer;
            private readonly int m_Sign;

            public SignedComparer(IComparer comparer, int sign)
            {
                m_Comparer = comparer;
                m_Sign = sign;
            }

            public int Compare(object x, object y)
            {
                return m_Sign * m_Comparer.Compare(x, y);
            }
        }

        #endregion
    }
}
