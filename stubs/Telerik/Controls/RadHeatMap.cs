// Stand-in for Telerik UI for WPF: the heat map. It holds its definition and its row and column
// headers; no cells are drawn (a page gives it its own template).
using System.Collections.ObjectModel;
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
            "Definition", typeof(HeatMapDefinition), typeof(RadHeatMap), new PropertyMetadata(null));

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
    }
}
