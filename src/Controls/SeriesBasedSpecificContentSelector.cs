/*
 * Adds extra legend content only for waterfall series. It reads the BoardSeriesViewModel from the
 * data context of the legend item's presenter. A series of type Waterfall gets the waterfall
 * template, while a null item or any other series gets the empty template, and non-legend items
 * get null.
 */
using System.Windows;
using System.Windows.Controls;
using BoardSilverlightSharedStructures;
using Telerik.Windows.Controls.Legend;

namespace BoardToolbox.Controls
{
    public class SeriesBasedSpecificContentSelector : DataTemplateSelector
    {
        public DataTemplate EmptyDataTemplate { get; set; }
        public DataTemplate WaterfallSeriesDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return EmptyDataTemplate;
            var legendItem = item as Telerik.Windows.Controls.Legend.LegendItem;
            if (legendItem == null)
            {
                return null;
            }
            // The presenter must be a FrameworkElement, or this explicit cast throws.
            var boardSeriesViewModel = ((FrameworkElement) legendItem.Presenter).DataContext as BoardSeriesViewModel;
            if (boardSeriesViewModel == null)
            {
                return EmptyDataTemplate;
            }
            if (boardSeriesViewModel.Attributes.Type != SeriesTypes.Waterfall) return EmptyDataTemplate;
            return WaterfallSeriesDataTemplate;
        }
    }
}
