// Stand-in for DevExpress's WPF grid: the grid control, which holds the rows, columns,
// grouping and summaries and shows them through its table view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A grid over the rows of its ItemsSource (a list, or a list source such as a DataTable,
    /// whose rows are its default view's DataRowViews). The grid filters the rows (the view's
    /// SearchString and the CustomRowFilter event), sorts them (sorting columns, through
    /// CustomColumnSort for custom-sorted columns), groups them by its grouping columns and
    /// asks for the group summaries (CustomSummary). It answers for the rows by handle: data
    /// rows have the handles 0, 1, 2, ... in display order, group rows -1, -2, ..., and the
    /// view's new-item row NewItemRowHandle. The grid shows its View and draws nothing itself.
    /// </summary>
    public class GridControl : Control
    {
        /// <summary>
        /// The handle of the row where a new item is entered.
        /// </summary>
        public const int NewItemRowHandle = int.MinValue + 1;

        /// <summary>
        /// The rows the grid shows.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(GridControl), new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// Raised after the grid has sorted its rows anew.
        /// </summary>
        public static readonly RoutedEvent EndSortingEvent = EventManager.RegisterRoutedEvent(
            "EndSorting", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GridControl));

        private const string DefaultGroupRowFormat = "{0}: {1}";

        private readonly GridColumnCollection _columns = new GridColumnCollection();
        private readonly GridSummaryItemCollection _groupSummary = new GridSummaryItemCollection();
        private readonly HashSet<GridColumn> _attachedColumns = new HashSet<GridColumn>();
        private readonly List<ColumnBase> _sortingColumns = new List<ColumnBase>();
        private readonly Dictionary<int, string> _groupTexts = new Dictionary<int, string>();
        private readonly Dictionary<Tuple<int, GridSummaryItem>, object> _groupSummaryValues = new Dictionary<Tuple<int, GridSummaryItem>, object>();
        private readonly Dictionary<int, RowData> _rowData = new Dictionary<int, RowData>();
        private TableView _view;
        private IList _list;
        private GridRowTree _tree = new GridRowTree(new int[0], new Func<int, string>[0], false);
        private object _pendingNewItem;
        private bool _ignoreListChanges;
        private int _dataUpdateCount;
        private bool _dataInvalid;
        private bool _sortChanged;
        private string _filterString;

        /// <summary>
        /// Makes an empty grid with a table view.
        /// </summary>
        public GridControl()
        {
            _columns.CollectionChanged += OnColumnsChanged;
            _groupSummary.CollectionChanged += OnGroupSummaryChanged;
            AutoPopulateColumns = true;
            ShowBorder = true;
            View = new TableView();
        }

        /// <summary>
        /// Raised for each pair of rows compared on a column whose SortMode is Custom.
        /// </summary>
        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

        /// <summary>
        /// Raised for each group row, to let a handler change its text.
        /// </summary>
        public event EventHandler<CustomGroupDisplayTextEventArgs> CustomGroupDisplayText;

        /// <summary>
        /// Raised for each row of the items source, to let a handler hide or show it.
        /// </summary>
        public event RowFilterEventHandler CustomRowFilter;

        /// <summary>
        /// Raised for each group row and each custom group summary, to ask for its value.
        /// </summary>
        public event EventHandler<CustomSummaryEventArgs> CustomSummary;

        /// <summary>
        /// Raised after the grid has sorted its rows anew, because its sorting or grouping
        /// changed.
        /// </summary>
        public event RoutedEventHandler EndSorting
        {
            add { AddHandler(EndSortingEvent, value); }
            remove { RemoveHandler(EndSortingEvent, value); }
        }

        /// <summary>
        /// The rows the grid shows: a list, or a list source such as a DataTable.
        /// </summary>
        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The view that shows the grid; the grid is its DataControl.
        /// </summary>
        public TableView View
        {
            get { return _view; }
            set
            {
                if (_view == value) return;
                if (_view != null)
                {
                    _view.DiscardEditor();
                    _view.DataControl = null;
                    RemoveVisualChild(_view);
                    RemoveLogicalChild(_view);
                }
                _view = value;
                if (_view != null)
                {
                    AddLogicalChild(_view);
                    AddVisualChild(_view);
                    _view.DataControl = this;
                }
                _rowData.Clear();
                InvalidateMeasure();
                InvalidateData(false);
            }
        }

        /// <summary>
        /// The grid's columns.
        /// </summary>
        public GridColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// The summaries computed for each group row.
        /// </summary>
        public GridSummaryItemCollection GroupSummary
        {
            get { return _groupSummary; }
        }

        /// <summary>
        /// Whether changes inside the rows (not only rows added or removed) sort, filter and
        /// group the rows again.
        /// </summary>
        public bool AllowLiveDataShaping { get; set; }

        /// <summary>
        /// Whether group rows start expanded when the rows are grouped.
        /// </summary>
        public bool AutoExpandAllGroups { get; set; }

        /// <summary>
        /// Whether a grid without columns makes a column for each property of its rows when its
        /// ItemsSource is set.
        /// </summary>
        public bool AutoPopulateColumns { get; set; }

        /// <summary>
        /// Whether the grid has a border around it.
        /// </summary>
        public bool ShowBorder { get; set; }

        /// <summary>
        /// The filter criteria of the grid. The stand-in reads no criteria language: only null
        /// or empty (no filter) is taken; rows are filtered through the view's SearchString and
        /// the CustomRowFilter event.
        /// </summary>
        public string FilterString
        {
            get { return _filterString; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    throw new NotSupportedException("The grid reads no filter criteria; filter rows through CustomRowFilter.");
                }
                _filterString = value;
            }
        }

        /// <summary>
        /// The number of grouping columns.
        /// </summary>
        public int GroupCount
        {
            get { return GetGroupColumns().Count; }
        }

        /// <summary>
        /// The number of rows that show: top-level rows and the rows of expanded groups.
        /// </summary>
        public int VisibleRowCount
        {
            get { return _tree.VisibleRowCount; }
        }

        /// <summary>
        /// Starts a batch of changes: the rows are processed once, at the last EndDataUpdate.
        /// </summary>
        public void BeginDataUpdate()
        {
            _dataUpdateCount++;
        }

        /// <summary>
        /// Ends a batch of changes; the last call processes the rows if anything changed.
        /// </summary>
        public void EndDataUpdate()
        {
            if (_dataUpdateCount == 0) return;
            _dataUpdateCount--;
            if (_dataUpdateCount == 0 && _dataInvalid) ProcessData();
        }

        /// <summary>
        /// Filters, sorts and groups the rows again and asks for the summaries again. Group
        /// rows go back to their default expansion.
        /// </summary>
        public void RefreshData()
        {
            InvalidateData(false);
        }

        /// <summary>
        /// Groups the rows by <paramref name="column"/>, inside the groups there are already.
        /// </summary>
        public void GroupBy(GridColumn column)
        {
            if (column == null || column.IsGrouped) return;
            if (!_columns.Contains(column)) _columns.Add(column);
            column.GroupIndex = GetGroupColumns().Count;
            InvalidateData(true);
        }

        /// <summary>
        /// Stops grouping the rows.
        /// </summary>
        public void ClearGrouping()
        {
            foreach (var column in _columns.Where(x => x != null && x.IsGrouped))
            {
                column.GroupIndex = -1;
            }
            InvalidateData(true);
        }

        /// <summary>
        /// Stops sorting by the columns that do not group the rows.
        /// </summary>
        public void ClearSorting()
        {
            BeginDataUpdate();
            try
            {
                foreach (var column in _columns.Where(x => x != null && !x.IsGrouped))
                {
                    column.SortOrder = ColumnSortOrder.None;
                }
                InvalidateData(true);
            }
            finally
            {
                EndDataUpdate();
            }
        }

        /// <summary>
        /// Clears the list of recently used filters. The stand-in takes no filter criteria (see
        /// FilterString), so that list stays empty and there is nothing to clear.
        /// </summary>
        public void ClearMRUFilter()
        {
        }

        /// <summary>
        /// Expands every group row.
        /// </summary>
        public void ExpandAllGroups()
        {
            _tree.SetAllExpanded(true);
        }

        /// <summary>
        /// Collapses every group row.
        /// </summary>
        public void CollapseAllGroups()
        {
            _tree.SetAllExpanded(false);
        }

        /// <summary>
        /// Expands a group row, and with <paramref name="recursive"/> the group rows inside it.
        /// </summary>
        public void ExpandGroupRow(int rowHandle, bool recursive = false)
        {
            _tree.SetExpanded(rowHandle, true, recursive);
        }

        /// <summary>
        /// Collapses a group row.
        /// </summary>
        public void CollapseGroupRow(int rowHandle)
        {
            _tree.SetExpanded(rowHandle, false, false);
        }

        /// <summary>
        /// Whether a group row shows the rows it holds.
        /// </summary>
        public bool IsGroupRowExpanded(int rowHandle)
        {
            return _tree.IsExpanded(rowHandle);
        }

        /// <summary>
        /// True for the handle of a group row.
        /// </summary>
        public bool IsGroupRowHandle(int rowHandle)
        {
            return _tree.IsGroupRowHandle(rowHandle);
        }

        /// <summary>
        /// True for the handle of a data row, of a group row, or of the new-item row while the
        /// view has one.
        /// </summary>
        public bool IsValidRowHandle(int rowHandle)
        {
            return _tree.IsDataRowHandle(rowHandle) || _tree.IsGroupRowHandle(rowHandle) || (rowHandle == NewItemRowHandle && CanAddNewItem);
        }

        /// <summary>
        /// The handle of the row shown at <paramref name="visibleIndex"/>.
        /// </summary>
        public int GetRowHandleByVisibleIndex(int visibleIndex)
        {
            return _tree.GetRowHandleByVisibleIndex(visibleIndex);
        }

        /// <summary>
        /// The group row holding a row; an invalid handle for a row at the top level.
        /// </summary>
        public int GetParentRowHandle(int rowHandle)
        {
            return _tree.GetParentRowHandle(rowHandle);
        }

        /// <summary>
        /// The number of rows directly inside a group row.
        /// </summary>
        public int GetChildRowCount(int rowHandle)
        {
            return _tree.GetChildRowCount(rowHandle);
        }

        /// <summary>
        /// The handle of the row at <paramref name="childIndex"/> directly inside a group row.
        /// </summary>
        public int GetChildRowHandle(int rowHandle, int childIndex)
        {
            return _tree.GetChildRowHandle(rowHandle, childIndex);
        }

        /// <summary>
        /// A row's nesting depth: a group row's group level, the number of grouping columns for
        /// a data row, 0 for the new-item row.
        /// </summary>
        public int GetRowLevelByRowHandle(int rowHandle)
        {
            return rowHandle == NewItemRowHandle ? 0 : _tree.GetRowLevel(rowHandle);
        }

        /// <summary>
        /// The row object of a handle: the data row, the first data row of a group row, or the
        /// item being entered in the new-item row; null for any other handle.
        /// </summary>
        public object GetRow(int rowHandle)
        {
            if (rowHandle == NewItemRowHandle) return _pendingNewItem;
            return GetListItem(_tree.GetListIndex(rowHandle));
        }

        /// <summary>
        /// The row object of the view's focused row.
        /// </summary>
        public object GetFocusedRow()
        {
            return _view != null ? GetRow(_view.FocusedRowHandle) : null;
        }

        /// <summary>
        /// The value the CustomSummary handlers gave a group summary for a group row.
        /// </summary>
        public object GetGroupSummaryValue(int rowHandle, GridSummaryItem item)
        {
            object value;
            return _groupSummaryValues.TryGetValue(Tuple.Create(rowHandle, item), out value) ? value : null;
        }

        /// <summary>
        /// The view is the grid's only child.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return _view != null ? 1 : 0; }
        }

        /// <summary>
        /// The view.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            if (_view == null || index != 0) throw new ArgumentOutOfRangeException("index");
            return _view;
        }

        /// <summary>
        /// The view.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get { return (_view != null ? new object[] { _view } : new object[0]).GetEnumerator(); }
        }

        /// <summary>
        /// The grid takes the size of its view.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (_view == null) return new Size();
            _view.Measure(constraint);
            return _view.DesiredSize;
        }

        /// <summary>
        /// The view fills the grid.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (_view != null) _view.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        #region Rows, as the view reads them

        /// <summary>
        /// Whether the view has a new-item row: it places one and the items source takes new
        /// items.
        /// </summary>
        internal bool CanAddNewItem
        {
            get
            {
                var bindingList = _list as IBindingList;
                return _view != null && _view.NewItemRowPosition != NewItemRowPosition.None && bindingList != null && bindingList.AllowNew;
            }
        }

        /// <summary>
        /// The item being entered in the new-item row; null while none is.
        /// </summary>
        internal object PendingNewItem
        {
            get { return _pendingNewItem; }
        }

        /// <summary>
        /// True for the handle of a data row.
        /// </summary>
        internal bool IsDataRowHandle(int rowHandle)
        {
            return _tree.IsDataRowHandle(rowHandle);
        }

        /// <summary>
        /// Expands the group rows above a row so that it shows.
        /// </summary>
        internal void ExpandParents(int rowHandle)
        {
            _tree.ExpandParents(rowHandle);
        }

        /// <summary>
        /// The shown columns, in VisibleIndex order and then in the order of Columns.
        /// </summary>
        internal IEnumerable<GridColumn> GetVisibleColumns()
        {
            return _columns
                .Select((column, position) => new { column, position })
                .Where(x => x.column != null && x.column.Visible)
                .OrderBy(x => x.column.VisibleIndex < 0 ? int.MaxValue : x.column.VisibleIndex)
                .ThenBy(x => x.position)
                .Select(x => x.column);
        }

        /// <summary>
        /// The data of a row as its cells see it; null for an invalid handle.
        /// </summary>
        internal RowData GetRowData(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle)) return null;
            RowData data;
            if (!_rowData.TryGetValue(rowHandle, out data))
            {
                data = new RowData(_view, rowHandle, GetRow(rowHandle), GetRowLevelByRowHandle(rowHandle));
                _rowData[rowHandle] = data;
            }
            return data;
        }

        /// <summary>
        /// The value a cell shows: for a data or new-item row the value at the column's field
        /// name; for a group row its text under the column it is grouped by, and its group
        /// summary under a column that has one.
        /// </summary>
        internal object GetCellValue(int rowHandle, ColumnBase column)
        {
            if (column == null) return null;
            if (!_tree.IsGroupRowHandle(rowHandle)) return FieldPath.GetValue(GetRow(rowHandle), column.FieldName);
            var groupColumn = column as GridColumn;
            if (groupColumn != null && groupColumn.IsGrouped && GetGroupColumns().IndexOf(groupColumn) == _tree.GetRowLevel(rowHandle))
            {
                string text;
                return _groupTexts.TryGetValue(rowHandle, out text) ? text : null;
            }
            var item = _groupSummary.FirstOrDefault(x => x != null && x.FieldName == column.FieldName);
            return item != null ? GetGroupSummaryValue(rowHandle, item) : null;
        }

        /// <summary>
        /// The text a cell shows.
        /// </summary>
        internal string GetCellText(int rowHandle, ColumnBase column)
        {
            return ToText(GetCellValue(rowHandle, column));
        }

        /// <summary>
        /// Starts entering a new item in the new-item row, unless one is being entered; false
        /// when the items source takes none.
        /// </summary>
        internal bool BeginNewItem()
        {
            if (_pendingNewItem != null) return true;
            if (!CanAddNewItem) return false;
            _ignoreListChanges = true;
            try
            {
                _pendingNewItem = ((IBindingList)_list).AddNew();
            }
            finally
            {
                _ignoreListChanges = false;
            }
            ForgetNewItemRow();
            return _pendingNewItem != null;
        }

        /// <summary>
        /// Ends entering the new item: with <paramref name="commit"/> it joins the rows,
        /// otherwise it is dropped.
        /// </summary>
        internal void EndNewItem(bool commit)
        {
            if (_pendingNewItem == null) return;
            FinishNewItem(commit);
            InvalidateData(false);
        }

        #endregion

        #region Processing the rows

        /// <summary>
        /// Processes the rows again, at once or at the end of the open data update.
        /// <paramref name="sortChanged"/> tells that the sorting or grouping changed, so that
        /// EndSorting is raised after the rows are sorted.
        /// </summary>
        internal void InvalidateData(bool sortChanged)
        {
            if (sortChanged) _sortChanged = true;
            if (_dataUpdateCount > 0)
            {
                _dataInvalid = true;
                return;
            }
            ProcessData();
        }

        /// <summary>
        /// A column started or stopped sorting.
        /// </summary>
        internal void OnColumnSortOrderChanged(ColumnBase column)
        {
            _sortingColumns.Remove(column);
            if (column.SortOrder != ColumnSortOrder.None) _sortingColumns.Add(column);
            InvalidateData(true);
        }

        /// <summary>
        /// A column was shown or hidden; the search looks at the shown columns only.
        /// </summary>
        internal void OnColumnVisibleChanged()
        {
            if (_view != null && !string.IsNullOrEmpty(_view.SearchString)) InvalidateData(false);
        }

        private void ProcessData()
        {
            _dataInvalid = false;
            var sortChanged = _sortChanged;
            _sortChanged = false;

            var groupColumns = GetGroupColumns();
            var rows = SortRows(FilterRows(), groupColumns);
            var groupKeys = groupColumns.Select(column => (Func<int, string>)(index => ToText(GetListValue(index, column)))).ToList();
            _tree = new GridRowTree(rows, groupKeys, AutoExpandAllGroups);
            _rowData.Clear();
            BuildGroupTexts(groupColumns);
            ComputeGroupSummaries();
            if (_view != null) _view.OnDataProcessed();
            if (sortChanged) RaiseEvent(new RoutedEventArgs(EndSortingEvent, this));
        }

        private List<GridColumn> GetGroupColumns()
        {
            return _columns.Where(x => x != null && x.IsGrouped).OrderBy(x => x.GroupIndex).ToList();
        }

        private List<int> FilterRows()
        {
            var rows = new List<int>();
            if (_list == null) return rows;
            int newItemIndex = _pendingNewItem != null ? _list.IndexOf(_pendingNewItem) : -1;
            var search = _view != null ? _view.SearchString : null;
            var searchColumns = string.IsNullOrEmpty(search) ? null : GetVisibleColumns().ToList();
            var filter = CustomRowFilter;
            for (int index = 0; index < _list.Count; index++)
            {
                if (index == newItemIndex) continue;
                bool visible = searchColumns == null || RowContains(index, searchColumns, search);
                if (filter != null)
                {
                    var e = new RowFilterEventArgs(index, visible);
                    filter(this, e);
                    if (e.Handled) visible = e.Visible;
                }
                if (visible) rows.Add(index);
            }
            return rows;
        }

        private bool RowContains(int index, IEnumerable<GridColumn> columns, string search)
        {
            foreach (var column in columns)
            {
                if (ToText(GetListValue(index, column)).IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0) return true;
            }
            return false;
        }

        /// <summary>
        /// Sorts the rows: first by the grouping columns (a grouping column that does not sort
        /// keeps its groups in the order they first appear), then by the other sorting columns
        /// in the order they started sorting. Rows that compare equal keep their order.
        /// </summary>
        private List<int> SortRows(List<int> rows, List<GridColumn> groupColumns)
        {
            var comparisons = new List<Comparison<int>>();
            for (int level = 0; level < groupColumns.Count; level++)
            {
                comparisons.Add(groupColumns[level].SortOrder != ColumnSortOrder.None
                    ? MakeComparison(groupColumns[level])
                    : MakeFirstAppearanceComparison(rows, groupColumns, level));
            }
            foreach (var column in _sortingColumns.OfType<GridColumn>().Where(x => !x.IsGrouped && x.SortOrder != ColumnSortOrder.None && _attachedColumns.Contains(x)))
            {
                comparisons.Add(MakeComparison(column));
            }
            if (comparisons.Count == 0) return rows;
            return MergeSort(rows, (a, b) =>
            {
                foreach (var comparison in comparisons)
                {
                    int result = comparison(a, b);
                    if (result != 0) return result;
                }
                return 0;
            });
        }

        private Comparison<int> MakeComparison(GridColumn column)
        {
            var sortOrder = column.SortOrder;
            if (column.SortMode != ColumnSortMode.Custom)
            {
                return (a, b) => CompareValues(a, b, column, sortOrder);
            }
            return (a, b) =>
            {
                var handler = CustomColumnSort;
                if (handler != null)
                {
                    var e = new CustomColumnSortEventArgs(column, a, b, sortOrder);
                    handler(this, e);
                    if (e.Handled) return e.Result;
                }
                return CompareValues(a, b, column, sortOrder);
            };
        }

        private Comparison<int> MakeFirstAppearanceComparison(List<int> rows, List<GridColumn> groupColumns, int level)
        {
            var ranks = new Dictionary<int, int>();
            var firstAppearance = new Dictionary<string, int>(StringComparer.Ordinal);
            foreach (var index in rows)
            {
                var key = string.Join("\u0001", groupColumns.Take(level + 1).Select(column => ToText(GetListValue(index, column))));
                int rank;
                if (!firstAppearance.TryGetValue(key, out rank))
                {
                    rank = firstAppearance.Count;
                    firstAppearance.Add(key, rank);
                }
                ranks[index] = rank;
            }
            return (a, b) => ranks[a].CompareTo(ranks[b]);
        }

        private int CompareValues(int a, int b, ColumnBase column, ColumnSortOrder sortOrder)
        {
            int result = CompareObjects(GetListValue(a, column), GetListValue(b, column));
            return sortOrder == ColumnSortOrder.Descending ? -result : result;
        }

        private static int CompareObjects(object x, object y)
        {
            if (x == null) return y == null ? 0 : -1;
            if (y == null) return 1;
            var textX = x as string;
            var textY = y as string;
            if (textX != null && textY != null) return string.Compare(textX, textY, StringComparison.CurrentCulture);
            var comparable = x as IComparable;
            if (comparable != null && x.GetType() == y.GetType()) return comparable.CompareTo(y);
            return string.Compare(ToText(x), ToText(y), StringComparison.CurrentCulture);
        }

        private static List<int> MergeSort(List<int> rows, Comparison<int> compare)
        {
            var items = rows.ToArray();
            var merged = new int[items.Length];
            for (int width = 1; width < items.Length; width *= 2)
            {
                for (int low = 0; low < items.Length; low += 2 * width)
                {
                    int middle = Math.Min(low + width, items.Length);
                    int high = Math.Min(low + 2 * width, items.Length);
                    int left = low, right = middle, target = low;
                    while (left < middle && right < high)
                    {
                        merged[target++] = compare(items[right], items[left]) < 0 ? items[right++] : items[left++];
                    }
                    while (left < middle) merged[target++] = items[left++];
                    while (right < high) merged[target++] = items[right++];
                }
                var swap = items;
                items = merged;
                merged = swap;
            }
            return items.ToList();
        }

        private void BuildGroupTexts(List<GridColumn> groupColumns)
        {
            _groupTexts.Clear();
            var format = _view != null && _view.RuntimeLocalizationStrings != null
                ? _view.RuntimeLocalizationStrings.GetText(GridControlRuntimeStringId.GroupPanelDefaultRowText, DefaultGroupRowFormat)
                : DefaultGroupRowFormat;
            foreach (var rowHandle in _tree.GroupRowHandles)
            {
                var column = groupColumns[_tree.GetRowLevel(rowHandle)];
                var text = string.Format(CultureInfo.CurrentCulture, format, ToText(column.Header), ToText(GetListValue(_tree.GetListIndex(rowHandle), column)));
                var handler = CustomGroupDisplayText;
                if (handler != null)
                {
                    var e = new CustomGroupDisplayTextEventArgs(text);
                    handler(this, e);
                    if (e.Handled) text = e.DisplayText;
                }
                _groupTexts[rowHandle] = text;
            }
        }

        private void ComputeGroupSummaries()
        {
            _groupSummaryValues.Clear();
            var items = _groupSummary.Where(x => x != null && x.SummaryType == SummaryItemType.Custom).ToList();
            if (items.Count == 0) return;
            foreach (var rowHandle in _tree.GroupRowHandles.ToList())
            {
                foreach (var item in items)
                {
                    var e = new CustomSummaryEventArgs(item, CustomSummaryProcess.Start, true, rowHandle, _tree.GetRowLevel(rowHandle));
                    var handler = CustomSummary;
                    if (handler != null) handler(this, e);
                    _groupSummaryValues[Tuple.Create(rowHandle, item)] = e.TotalValue;
                }
            }
        }

        #endregion

        #region Items source and columns

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridControl)d).OnItemsSourceChanged(e.NewValue);
        }

        private void OnItemsSourceChanged(object source)
        {
            if (_view != null) _view.DiscardEditor();
            if (_pendingNewItem != null) FinishNewItem(false);
            DetachList();
            _list = ResolveList(source);
            AttachList();
            if (AutoPopulateColumns && _columns.Count == 0) PopulateColumns();
            InvalidateData(false);
        }

        private static IList ResolveList(object source)
        {
            var listSource = source as IListSource;
            if (listSource != null) source = listSource.GetList();
            var list = source as IList;
            if (list != null) return list;
            var items = source as IEnumerable;
            return items != null ? items.Cast<object>().ToList() : null;
        }

        private void AttachList()
        {
            var bindingList = _list as IBindingList;
            if (bindingList != null)
            {
                bindingList.ListChanged += OnListChanged;
                return;
            }
            var observable = _list as INotifyCollectionChanged;
            if (observable != null) observable.CollectionChanged += OnListCollectionChanged;
        }

        private void DetachList()
        {
            var bindingList = _list as IBindingList;
            if (bindingList != null) bindingList.ListChanged -= OnListChanged;
            var observable = _list as INotifyCollectionChanged;
            if (observable != null) observable.CollectionChanged -= OnListCollectionChanged;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (_ignoreListChanges) return;
            switch (e.ListChangedType)
            {
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorChanged:
                case ListChangedType.PropertyDescriptorDeleted:
                    return;
                case ListChangedType.ItemChanged:
                    if (!AllowLiveDataShaping) return;
                    break;
            }
            InvalidateData(false);
        }

        private void OnListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_ignoreListChanges) InvalidateData(false);
        }

        private void PopulateColumns()
        {
            PropertyDescriptorCollection properties = null;
            var typedList = _list as ITypedList;
            if (typedList != null)
            {
                properties = typedList.GetItemProperties(null);
            }
            else if (_list != null && _list.Count > 0 && _list[0] != null)
            {
                properties = TypeDescriptor.GetProperties(_list[0]);
            }
            if (properties == null) return;
            _columns.Assign(properties.Cast<PropertyDescriptor>().Select((property, index) => new GridColumn { FieldName = property.Name, Header = property.DisplayName, VisibleIndex = index }));
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var current = new HashSet<GridColumn>(_columns.Where(x => x != null));
            foreach (var column in _attachedColumns.Where(x => !current.Contains(x)).ToList())
            {
                _attachedColumns.Remove(column);
                _sortingColumns.Remove(column);
                column.OwnerGrid = null;
                column.GroupIndex = -1;
            }
            foreach (var column in current)
            {
                if (!_attachedColumns.Add(column)) continue;
                if (column.OwnerGrid != null && column.OwnerGrid != this) column.OwnerGrid.Columns.Remove(column);
                column.OwnerGrid = this;
                if (column.SortOrder != ColumnSortOrder.None && !_sortingColumns.Contains(column)) _sortingColumns.Add(column);
            }
            InvalidateData(true);
        }

        private void OnGroupSummaryChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_dataUpdateCount > 0)
            {
                _dataInvalid = true;
                return;
            }
            ComputeGroupSummaries();
        }

        #endregion

        #region Helpers

        private object GetListItem(int index)
        {
            return _list != null && index >= 0 && index < _list.Count ? _list[index] : null;
        }

        private object GetListValue(int index, ColumnBase column)
        {
            return FieldPath.GetValue(GetListItem(index), column.FieldName);
        }

        private static string ToText(object value)
        {
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private void FinishNewItem(bool commit)
        {
            var item = _pendingNewItem;
            _pendingNewItem = null;
            _ignoreListChanges = true;
            try
            {
                var editable = item as IEditableObject;
                var cancelAddNew = _list as ICancelAddNew;
                if (editable != null)
                {
                    if (commit) editable.EndEdit();
                    else editable.CancelEdit();
                }
                else if (cancelAddNew != null)
                {
                    int index = _list.IndexOf(item);
                    if (commit) cancelAddNew.EndNew(index);
                    else cancelAddNew.CancelNew(index);
                }
                else if (!commit && _list != null)
                {
                    _list.Remove(item);
                }
            }
            finally
            {
                _ignoreListChanges = false;
            }
            ForgetNewItemRow();
        }

        private void ForgetNewItemRow()
        {
            _rowData.Remove(NewItemRowHandle);
            if (_view != null) _view.ForgetRow(NewItemRowHandle);
        }

        #endregion
    }
}
