/*
 * Chooses how a Telerik legend entry is drawn. Entries whose presenter is a PieDataPoint get the
 * point-based template, all other legend items get the series-based one, and null or non-legend
 * items get no template.
 */
using System.Windows;
using System.Windows.Controls;
using BoardSharedStructures;
using Telerik.Charting;
using Telerik.Windows.Controls.Legend;

namespace BoardToolbox.Controls
{
    public class LegendItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SeriesBasedDataTemplate { get; set; }
        public DataTemplate PointBasedDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return null;
            var legendItem = item as Telerik.Windows.Controls.Legend.LegendItem;
            if (legendItem == null)
            {
                return null;
            }
            if (legendItem.Presenter is PieDataPoint)
            {
                return PointBasedDataTemplate;
            }
            return SeriesBasedDataTemplate;
        }


    }
}
