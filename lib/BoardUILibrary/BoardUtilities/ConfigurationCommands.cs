using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// Commands shared by the configuration panels of several toolbox controls.
    /// </summary>
    public class ConfigurationCommands
    {
        private static RibbonCommand themeSelector;
        private static RibbonCommand showDatabase;
        private static RibbonCommand showEntity;
        private static RibbonCommand showNavigation;
        private static RibbonCommand configureTriggers;

        /// <summary>
        /// Picks the theme of the selected controls.
        /// </summary>
        public static RibbonCommand ThemeSelector
        {
            get { return themeSelector ?? (themeSelector = new RibbonCommand("ThemeSelector", typeof(Ribbon), Localize.Me("Theme"))); }
        }

        /// <summary>
        /// Shows or hides the database of the selected controls.
        /// </summary>
        public static RibbonCommand ShowDatabase
        {
            get { return showDatabase ?? (showDatabase = new RibbonCommand("ShowDatabase", typeof(Ribbon), Localize.Me("Show Database"))); }
        }

        /// <summary>
        /// Shows or hides the entity of the selected controls.
        /// </summary>
        public static RibbonCommand ShowEntity
        {
            get { return showEntity ?? (showEntity = new RibbonCommand("ShowEntity", typeof(Ribbon), Localize.Me("Show Entity"))); }
        }

        /// <summary>
        /// Shows or hides the navigation buttons of the selected controls.
        /// </summary>
        public static RibbonCommand ShowNavigation
        {
            get { return showNavigation ?? (showNavigation = new RibbonCommand("ShowNavigation", typeof(Ribbon), Localize.Me("Show Navigation"))); }
        }

        /// <summary>
        /// Opens the configuration of the procedures that the selected controls trigger.
        /// </summary>
        public static RibbonCommand ConfigureTriggers
        {
            get { return configureTriggers ?? (configureTriggers = new RibbonCommand("ConfigureTriggers", typeof(Ribbon), Localize.Me("Triggers"))); }
        }
    }
}
