using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Work that several toolbox controls share when the screen around them is scaled or they are
    /// resized.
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

        /// <summary>
        /// Keeps the parts of a chart (plot, legend, title) where they are in proportion when the
        /// area that holds them is resized: a change of width scales their left offsets and
        /// widths, a change of height their top offsets and heights, by the ratio of the new size
        /// to the previous one. Nothing moves while the area had no size before (it is being shown
        /// for the first time: the parts are where they were saved) or while none of the parts has
        /// been laid out yet.
        /// </summary>
        /// <param name="properties">The settings that hold the parts' positions and sizes.</param>
        /// <param name="newSize">The new size of the area.</param>
        /// <param name="previousSize">The size of the area before.</param>
        /// <param name="widthChanged">Whether the width changed.</param>
        /// <param name="heightChanged">Whether the height changed.</param>
        /// <param name="partSizes">The sizes of the parts as they are laid out now.</param>
        public static void AdjustInternalSize(NewChartConfigurationProperties properties, Size newSize, Size previousSize,
            bool widthChanged, bool heightChanged, IEnumerable<Size> partSizes)
        {
            if (properties == null || !partSizes.Any(size => size.Width > 0 || size.Height > 0))
            {
                return;
            }

            double widthRatio = widthChanged && previousSize.Width > 0 && newSize.Width > 0 ? newSize.Width / previousSize.Width : 1.0;
            double heightRatio = heightChanged && previousSize.Height > 0 && newSize.Height > 0 ? newSize.Height / previousSize.Height : 1.0;
            if (widthRatio == 1.0 && heightRatio == 1.0)
            {
                return;
            }

            properties.ChartPointSize = Scale(properties.ChartPointSize, widthRatio, heightRatio);
            properties.LegendPointSize = Scale(properties.LegendPointSize, widthRatio, heightRatio);
            properties.TitlePointSize = Scale(properties.TitlePointSize, widthRatio, heightRatio);
        }

        private static BoardPointSize Scale(BoardPointSize pointSize, double widthRatio, double heightRatio)
        {
            if (pointSize == null)
            {
                return null;
            }
            return new BoardPointSize
            {
                X = pointSize.X * widthRatio,
                Y = pointSize.Y * heightRatio,
                Width = pointSize.Width * widthRatio,
                Height = pointSize.Height * heightRatio
            };
        }
    }
}
