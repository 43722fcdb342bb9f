// Stand-in for Telerik UI for WPF: the heat map definitions (how data is laid out in rows and
// columns).
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;

namespace Telerik.Windows.Controls.HeatMap
{
    /// <summary>
    /// Says how a heat map lays its data out in rows and columns.
    /// </summary>
    public abstract class HeatMapDefinition : DependencyObject
    {
        /// <summary>
        /// The items the heat map shows.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(HeatMapDefinition), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the items the heat map shows.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }

    /// <summary>
    /// A definition whose items are the rows of the heat map and whose columns are listed in
    /// <see cref="Columns"/>.
    /// </summary>
    public class HorizontalDefinition : HeatMapDefinition
    {
        private readonly Collection<HeatMapColumn> _columns = new Collection<HeatMapColumn>();

        /// <summary>
        /// Gets or sets the name of the property of an item that holds the item's row header;
        /// with none, the item itself is the header.
        /// </summary>
        public string HeaderPath { get; set; }

        /// <summary>
        /// The columns of the heat map, from left to right.
        /// </summary>
        public Collection<HeatMapColumn> Columns
        {
            get { return _columns; }
        }
    }

    /// <summary>
    /// One column of a <see cref="HorizontalDefinition"/>: its header and the colours of its cells.
    /// </summary>
    public class HeatMapColumn
    {
        /// <summary>
        /// Gets or sets the header of the column.
        /// </summary>
        public object Header { get; set; }

        /// <summary>
        /// Gets or sets the colorizer of the column's cells.
        /// </summary>
        public HeatMapValueGradientColorizer Colorizer { get; set; }
    }
}
