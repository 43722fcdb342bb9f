/*
 * Ribbon commands for turning autoplay on and setting its interval on the selected controls. Both
 * commands are static and created on first access, so every configurator instance shares the same
 * two commands. The CanExecute and Execute handlers pass the property names "EnableSlideShow" and
 * "SlideShowInterval" to ConfigurationControlUtilities. The enable handler then also starts
 * playback on the controls that support it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardSharedStructures;
using System.Windows.Markup;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardBaseClasses;

using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace BoardToolbox.Controls
{
    public partial class SlideShowConfigurator
    {
        /// <summary>
        /// Cached by the EnableSlideShow getter; null until first read.
        /// </summary>
        static RibbonCommand enableSlideShow = null;
        static RibbonCommand slideShowInterval = null;

        public SlideShowConfigurator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The command name "EnableSlideShow" matches the key the handlers pass, and the same icon
        /// is given for both icon parameters.
        /// </summary>
        public static RibbonCommand EnableSlideShow
        {
            get
            {
                if (enableSlideShow == null)
                    enableSlideShow = new RibbonCommand("EnableSlideShow", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        Localize.Me("Autoplay"), "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/AutoPlay.png", "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/AutoPlay.png", Localize.Me("Toggles autoplay on this control."));

                return enableSlideShow;
            }
        }

        /// <summary>
        /// Created without icons; according to its tooltip the value is in seconds.
        /// </summary>
        public static RibbonCommand SlideShowInterval
        {
            get
            {
                if (slideShowInterval == null)
                    slideShowInterval = new RibbonCommand("SlideShowInterval", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        Localize.Me("Interval"), null, null, Localize.Me("Sets the autoplay interval in seconds."));

                return slideShowInterval;
            }
        }

        public void EnableSlideShowCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("EnableSlideShow", this, e);
        }

        public void EnableSlideShowCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // ManageExecute runs first, so the EnableSlideShow check below sees whatever it has
            // applied.
            ConfigurationControlUtilities.ManageExecute("EnableSlideShow", this, e);

            foreach (BoardToolboxControl c in this.ReferenceObjs.OfType<BoardToolboxControl>())
            {
                // Starts playback only on slide-show-capable controls whose flag is now true. A
                // control whose flag is false is left as it is here.
                if (c is IBoardSlideShowControl && c.ConfigurationProperties.EnableSlideShow)
                    c.StartSlideShow();
            }
        }

        public void SlideShowIntervalCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("SlideShowInterval", this, e);
        }

        public void SlideShowIntervalCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("SlideShowInterval", this, e);
        }

    }
}
