using System;
using System.Linq;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Work that several toolbox controls share when the screen around them is scaled.
    /// </summary>
    public static class BoardToolboxControlsSharedExtension
    {
        /// <summary>
        /// Scales what a control keeps in pixels inside itself after the screen was scaled: the
        /// column widths of a data view follow the width ratio (120 at 1.5 becomes 180). Rows
        /// keep their height, and a control that keeps no inner sizes is left as it is; its own
        /// width and height are scaled by its container.
        /// </summary>
        public static void AdjustInternalSize(this BoardBaseControl control, double widthRatio, double heightRatio)
        {
            var dataView = control == null ? null : control.ConfigurationProperties as DataViewConfigurationProperties;
            if (dataView == null || widthRatio <= 0 || double.IsNaN(widthRatio) || double.IsInfinity(widthRatio))
            {
                return;
            }
            // The keys are copied first, because the loop writes to the same table.
            var widths = dataView.ColumnsWidths;
            foreach (var key in widths.Keys.Cast<string>().Select(k => new Guid(k)).ToList())
            {
                widths[key] = widths[key] * widthRatio;
            }
        }
    }
}
