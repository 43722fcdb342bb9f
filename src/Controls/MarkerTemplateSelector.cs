/*
 * Chooses the marker template for a chart data point from the marker type on the view model of the
 * series that draws it. The point's presenter must be a ChartSeries whose DataContext is a
 * BoardSeriesViewModel. Any step that does not fit returns null, as does a marker type without a
 * case.
 */
using BoardUtilities;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    public class MarkerTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NoneDataTemplate { get; set; }
        public DataTemplate SquareDataTemplate { get; set; }
        public DataTemplate DiamondDataTemplate { get; set; }
        public DataTemplate TriangleDataTemplate { get; set; }
        public DataTemplate CircleDataTemplate { get; set; }
        public DataTemplate StarDataTemplate { get; set; }
        public DataTemplate HexagonDataTemplate { get; set; }
        public DataTemplate RingDataTemplate { get; set; }

        /// <summary>
        /// The container argument is not used; the choice depends only on the item.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return null;

            // Only categorical data points are handled, so other point types get no template.
            var point = item as Telerik.Charting.CategoricalDataPoint;
            if (point == null) return null;

            var series = point.Presenter as ChartSeries;
            if (series == null) return null;

            var tag = series.DataContext as BoardSeriesViewModel;
            if (tag == null) return null;

            // A template property left unset also yields null for its marker type.
            switch (tag.Attributes.MarkerType)
            {
                case MarkerTypes.None:
                    return this.NoneDataTemplate;
                case MarkerTypes.Square:
                    return this.SquareDataTemplate;
                case MarkerTypes.Diamond:
                    return this.DiamondDataTemplate;
                case MarkerTypes.Triangle:
                    return this.TriangleDataTemplate;
                case MarkerTypes.Circle:
                    return this.CircleDataTemplate;
                case MarkerTypes.Star:
                    return this.StarDataTemplate;
                case MarkerTypes.Hexagon:
                    return this.HexagonDataTemplate;
                case MarkerTypes.Ring:
                    return this.RingDataTemplate;
                default:
                    return null;
            }
        }
    }
}
