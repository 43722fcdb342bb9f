/*
 * Creates two shared ribbon commands for the treemap: one applies a color to the selected part and
 * the other restores its default color. Each is built, with a localized label and tooltip, on the
 * first read of its property and reused afterwards.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    internal class TreemapControlCommands
    {
        private static RibbonCommand _applyBrush;

        private static RibbonCommand _applyDefaultBrush;

        public static RibbonCommand ApplyBrush
        {
            get { return _applyBrush ?? (_applyBrush = new RibbonCommand("ApplyBrush", typeof(Ribbon), Localize.Me("Color"), null, null, Localize.Me("Apply the color for the selected part"))); }
        }

        public static RibbonCommand ApplyDefaultBrush
        {
            get { return _applyDefaultBrush ?? (_applyDefaultBrush = new RibbonCommand("ApplyDefaultBrush", typeof(Ribbon), Localize.Me("Color"), null, null, Localize.Me("Apply the default color for the selected part"))); }
        }
    }
}
