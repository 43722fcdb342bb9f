/*
 * Subclasses the Telerik categorical series descriptor without changing anything; series creation
 * is left entirely to the base class.
 */
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    public class BoardCategoricalSeriesDescriptor : CategoricalSeriesDescriptor
    {
        protected override ChartSeries CreateInstanceCore(object context)
        {
            return base.CreateInstanceCore(context);
        }
    }
}
