/*
 * Defines three lazily created ribbon commands for the time bar configurator: showing inactive
 * elements, applying a chosen color and applying the default color to the selected part. Each
 * getter builds its command on first access and returns that same instance afterwards, with Ribbon
 * as owner type and localized text.
 */
#region Usings

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities.Globalization;

#endregion

namespace BoardToolbox.Controls
{
    /// <summary>
    /// A class for permitting make the TimeBar Control become configurable by the user.
    /// </summary>
    /// <seealso cref="BoardUtilities.BoardRibbonConfigurationControl" />
    internal class TimeBarControlCommands
    {
        /// <summary>
        /// Backing fields for the properties below; each stays null until its property is first
        /// read.
        /// </summary>
        private static RibbonCommand _applyBrush;
        private static RibbonCommand _applyDefaultBrush;
        private static RibbonCommand _showInactive;

        public static RibbonCommand ShowInactive
        {
            get
            {
                // Both image arguments point to the same ShowInactive image in the BoardUILibrary
                // assembly, written as WPF pack URIs.
                return _showInactive ??
                       (_showInactive = new RibbonCommand("ShowInactive",
                                                          typeof(Ribbon),
                                                          Localize.Me("Show Inactive Elements"),
                                                          "pack://application:,,,/BoardUILibrary;component/" +
                                                          "BoardWindows/BoardSelectionConfigurator/ShowInactive.png",
                                                          "pack://application:,,,/BoardUILibrary;component/" +
                                                          "BoardWindows/BoardSelectionConfigurator/ShowInactive.png"));
            }
        }

        public static RibbonCommand ApplyBrush
        {
            get
            {
                // Passes null where ShowInactive passes image paths and adds a localized
                // description of the action; its label is the same Color text that
                // ApplyDefaultBrush uses, so only the command name and description tell the two
                // apart.
                return _applyBrush ??
                       (_applyBrush = new RibbonCommand("ApplyBrush",
                                                        typeof(Ribbon),
                                                        Localize.Me("Color"),
                                                        null, null,
                                                        Localize.Me("Apply the color for the selected part")));
            }
        }

        public static RibbonCommand ApplyDefaultBrush
        {
            get
            {
                return _applyDefaultBrush ??
                       (_applyDefaultBrush = new RibbonCommand("ApplyDefaultBrush",
                                                               typeof(Ribbon),
                                                               Localize.Me("Color"),
                                                               null, null,
                                                               Localize.Me("Apply the default color for the selected part")));
            }
        }
    }
}
