// Stand-in for Telerik UI for WPF: the heat map. It holds its definition and its row and column
// headers, which it takes from the definition; no cells are drawn (a page gives it its own template).
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.HeatMap;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A grid of coloured cells, one per row and column of its definition.
    /// </summary>
    public class RadHeatMap : Control
    {
        /// <summary>
        /// Says how the data is laid out in rows and columns.
        /// </summary>
        public static readonly DependencyProperty DefinitionProperty = DependencyProperty.Register(
            "Definition", typeof(HeatMapDefinition), typeof(RadHeatMap), new PropertyMetadata(null, OnDefinitionChanged));

        private readonly Collection<HeatMapLabelInfo> _rowHeaders = new Collection<HeatMapLabelInfo>();
        private readonly Collection<HeatMapLabelInfo> _columnHeaders = new Collection<HeatMapLabelInfo>();

        /// <summary>
        /// Gets or sets how the data is laid out in rows and columns.
        /// </summary>
        public HeatMapDefinition Definition
        {
            get { return (HeatMapDefinition)GetValue(DefinitionProperty); }
            set { SetValue(DefinitionProperty, value); }
        }

        /// <summary>
        /// The labels of the rows, one per row.
        /// </summary>
        public Collection<HeatMapLabelInfo> RowHeaders
        {
            get { return _rowHeaders; }
        }

        /// <summary>
        /// The labels of the columns, one per column.
        /// </summary>
        public Collection<HeatMapLabelInfo> ColumnHeaders
        {
            get { return _columnHeaders; }
        }

        private static void OnDefinitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadHeatMap)d).ReadHeaders();
        }

        /// <summary>
        /// Takes the headers from the definition: with a horizontal definition, a row per item
        /// (headed by the item's <see cref="HorizontalDefinition.HeaderPath"/> property) and a
        /// column per defined column. Without a definition there are none.
        /// </summary>
        private void ReadHeaders()
        {
            _rowHeaders.Clear();
            _columnHeaders.Clear();
            var horizontal = Definition as HorizontalDefinition;
            if (horizontal == null)
            {
                return;
            }
            if (horizontal.ItemsSource != null)
            {
                foreach (object item in horizontal.ItemsSource)
                {
                    _rowHeaders.Add(new HeatMapLabelInfo(ReadHeader(item, horizontal.HeaderPath)));
                }
            }
            foreach (HeatMapColumn column in horizontal.Columns)
            {
                _columnHeaders.Add(new HeatMapLabelInfo(column.Header));
            }
        }

        private static object ReadHeader(object item, string headerPath)
        {
            if (item == null || string.IsNullOrEmpty(headerPath))
            {
                return item;
            }
            PropertyInfo property = item.GetType().GetProperty(headerPath);
            return property == null ? null : property.GetValue(item, null);
        }
    }
}
