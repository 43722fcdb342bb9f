/*
 * Names three time bar parts, each with a Description attribute giving its display label.
 */
using System.ComponentModel;

namespace BoardToolbox.Controls
{
    public enum TimeBarPropertiesEnum
    {
        [Description("Sparkline (positive)")]
        SPARKLINE_POSITIVE,
        [Description("Sparkline (negative)")]
        SPARKLINE_NEGATIVE,
        [Description("Selection")]
        SELECTION_THUMB_RANGE_TITLE
    }
}
