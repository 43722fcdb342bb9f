// Stand-in for DevExpress's WPF grid: what every grid column has.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A column of a grid: which value of a row it shows (FieldName), its header, width,
    /// place, sorting and editing. The column is a dependency object, like a WPF data grid
    /// column, so its width can be watched; it draws nothing itself.
    /// </summary>
    public abstract class ColumnBase : DependencyObject
    {
        /// <summary>The path of the row value the column shows.</summary>
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(
            "FieldName", typeof(string), typeof(ColumnBase), new PropertyMetadata(null, OnDataPropertyChanged));

        /// <summary>The column's header.</summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(ColumnBase));

        /// <summary>The template of the column's header.</summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(
            "HeaderTemplate", typeof(DataTemplate), typeof(ColumnBase));

        /// <summary>The width the column is given; NaN leaves it to its content.</summary>
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            "Width", typeof(double), typeof(ColumnBase), new PropertyMetadata(double.NaN, OnWidthChanged));

        private static readonly DependencyPropertyKey ActualWidthPropertyKey = DependencyProperty.RegisterReadOnly(
            "ActualWidth", typeof(double), typeof(ColumnBase), new PropertyMetadata(0d));

        /// <summary>The width the column has.</summary>
        public static readonly DependencyProperty ActualWidthProperty = ActualWidthPropertyKey.DependencyProperty;

        /// <summary>Whether the column shows.</summary>
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
            "Visible", typeof(bool), typeof(ColumnBase), new PropertyMetadata(true, OnVisibleChanged));

        /// <summary>The column's place among the shown columns.</summary>
        public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.Register(
            "VisibleIndex", typeof(int), typeof(ColumnBase), new PropertyMetadata(-1));

        /// <summary>Whether the column's cells can be edited; Default defers to the view.</summary>
        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(
            "AllowEditing", typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));

        /// <summary>The direction the column sorts the rows in.</summary>
        public static readonly DependencyProperty SortOrderProperty = DependencyProperty.Register(
            "SortOrder", typeof(ColumnSortOrder), typeof(ColumnBase), new PropertyMetadata(ColumnSortOrder.None, OnSortOrderChanged));

        /// <summary>The style of the column's cells.</summary>
        public static readonly DependencyProperty CellStyleProperty = DependencyProperty.Register(
            "CellStyle", typeof(Style), typeof(ColumnBase));

        /// <summary>The template of the column's cells while they are not edited.</summary>
        public static readonly DependencyProperty DisplayTemplateProperty = DependencyProperty.Register(
            "DisplayTemplate", typeof(ControlTemplate), typeof(ColumnBase));

        /// <summary>The template of the editor opened on the column's cells.</summary>
        public static readonly DependencyProperty EditTemplateProperty = DependencyProperty.Register(
            "EditTemplate", typeof(ControlTemplate), typeof(ColumnBase));

        /// <summary>Where the column stays when the view scrolls sideways.</summary>
        public static readonly DependencyProperty FixedProperty = DependencyProperty.Register(
            "Fixed", typeof(FixedStyle), typeof(ColumnBase), new PropertyMetadata(FixedStyle.None));

        /// <summary>
        /// Raised when a value typed into one of the column's cells is about to be written.
        /// </summary>
        public event EventHandler<GridCellValidationEventArgs> Validate;

        /// <summary>
        /// The grid whose Columns hold this column.
        /// </summary>
        internal GridControl OwnerGrid { get; set; }

        /// <summary>
        /// The path of the row value the column shows, such as "Column3.FormattedValue".
        /// </summary>
        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        /// <summary>
        /// The column's header.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// The template of the column's header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// How the header's content lines up across the header.
        /// </summary>
        public HorizontalAlignment HorizontalHeaderContentAlignment { get; set; }

        /// <summary>
        /// The width the column is given; NaN leaves it to its content.
        /// </summary>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// The width the column has: its Width, or 0 while its width is left to a content the
        /// view does not measure.
        /// </summary>
        public double ActualWidth
        {
            get { return (double)GetValue(ActualWidthProperty); }
        }

        /// <summary>
        /// Whether the column shows.
        /// </summary>
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        /// <summary>
        /// The column's place among the shown columns; the shown columns go in VisibleIndex
        /// order, then in the order of the grid's Columns.
        /// </summary>
        public int VisibleIndex
        {
            get { return (int)GetValue(VisibleIndexProperty); }
            set { SetValue(VisibleIndexProperty, value); }
        }

        /// <summary>
        /// True for the first shown column of the grid.
        /// </summary>
        public bool IsFirst
        {
            get { return OwnerGrid != null && OwnerGrid.GetVisibleColumns().FirstOrDefault() == this; }
        }

        /// <summary>
        /// True for the last shown column of the grid.
        /// </summary>
        public bool IsLast
        {
            get { return OwnerGrid != null && OwnerGrid.GetVisibleColumns().LastOrDefault() == this; }
        }

        /// <summary>
        /// Where the column stays when the view scrolls sideways.
        /// </summary>
        public FixedStyle Fixed
        {
            get { return (FixedStyle)GetValue(FixedProperty); }
            set { SetValue(FixedProperty, value); }
        }

        /// <summary>
        /// Whether the column's cells can be edited; Default defers to the view's AllowEditing.
        /// </summary>
        public DefaultBoolean AllowEditing
        {
            get { return (DefaultBoolean)GetValue(AllowEditingProperty); }
            set { SetValue(AllowEditingProperty, value); }
        }

        /// <summary>
        /// Whether the user may sort by the column.
        /// </summary>
        public DefaultBoolean AllowSorting { get; set; }

        /// <summary>
        /// Whether the user may filter by the column.
        /// </summary>
        public DefaultBoolean AllowColumnFiltering { get; set; }

        /// <summary>
        /// What the column's filters compare.
        /// </summary>
        public ColumnFilterMode ColumnFilterMode { get; set; }

        /// <summary>
        /// How the column orders rows: by their values, or through the grid's CustomColumnSort.
        /// </summary>
        public ColumnSortMode SortMode { get; set; }

        /// <summary>
        /// The direction the column sorts the rows in; None when it does not sort. Columns that
        /// sort take part in the order they started sorting in.
        /// </summary>
        public ColumnSortOrder SortOrder
        {
            get { return (ColumnSortOrder)GetValue(SortOrderProperty); }
            set { SetValue(SortOrderProperty, value); }
        }

        /// <summary>
        /// True while the column sorts the rows.
        /// </summary>
        public bool IsSorted
        {
            get { return SortOrder != ColumnSortOrder.None; }
        }

        /// <summary>
        /// The style of the column's cells.
        /// </summary>
        public Style CellStyle
        {
            get { return (Style)GetValue(CellStyleProperty); }
            set { SetValue(CellStyleProperty, value); }
        }

        /// <summary>
        /// The template of the column's cells while they are not edited.
        /// </summary>
        public ControlTemplate DisplayTemplate
        {
            get { return (ControlTemplate)GetValue(DisplayTemplateProperty); }
            set { SetValue(DisplayTemplateProperty, value); }
        }

        /// <summary>
        /// The template of the editor opened on the column's cells, when it fits the editor.
        /// </summary>
        public ControlTemplate EditTemplate
        {
            get { return (ControlTemplate)GetValue(EditTemplateProperty); }
            set { SetValue(EditTemplateProperty, value); }
        }

        /// <summary>
        /// The settings of the editor opened on the column's cells.
        /// </summary>
        public TextEditSettings EditSettings { get; set; }

        /// <summary>
        /// The view of the grid that holds the column; null while no grid does.
        /// </summary>
        public TableView View
        {
            get { return OwnerGrid != null ? OwnerGrid.View : null; }
        }

        /// <summary>
        /// Raises Validate for a value typed into one of the column's cells.
        /// </summary>
        internal void RaiseValidate(GridCellValidationEventArgs e)
        {
            var handler = Validate;
            if (handler != null) handler(this, e);
        }

        private static void OnDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = ((ColumnBase)d).OwnerGrid;
            if (grid != null) grid.InvalidateData(false);
        }

        private static void OnSortOrderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var column = (ColumnBase)d;
            if (column.OwnerGrid != null) column.OwnerGrid.OnColumnSortOrderChanged(column);
        }

        private static void OnVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = ((ColumnBase)d).OwnerGrid;
            if (grid != null) grid.OnColumnVisibleChanged();
        }

        private static void OnWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var width = (double)e.NewValue;
            d.SetValue(ActualWidthPropertyKey, double.IsNaN(width) || width < 0 ? 0d : width);
        }
    }
}
