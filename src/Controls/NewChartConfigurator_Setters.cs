/*
 * Nullable getters that read the common chart type and zoom mode across ReferenceObjs through
 * ConfigurationControlUtilities, falling back to a default when nothing is selected.
 */
using System.Windows;
using BoardUtilities;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    public partial class NewChartConfigurator : BoardRibbonConfigurationControl, IWeakEventListener
    {
        private ChartTypes? SelectedChartType
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0) return null;
                return (ChartTypes?) ConfigurationControlUtilities.GetCommonValue("SelectedChartType", this);
            }
        }

        private ChartPanZoomMode? ZoomMode
        {
            get
            {
                // An empty selection reports Both instead of null, so the None check never
                // disables dragging.
                if (ReferenceObjs == null || ReferenceObjs.Count == 0) return ChartPanZoomMode.Both;
                return (ChartPanZoomMode?)ConfigurationControlUtilities.GetCommonValue("ZoomMode", this);
            }
        }
    }
}
