/*
 * Ribbon commands for the tab foreground and tab background colours of the selected tab controls,
 * each with a paired default-colour command. The four commands are static and created on first
 * access, so every instance shares them. The constructor binds them to this instance's handlers.
 * The custom-colour handlers pass the names "TabBackground" and "TabForeground" to
 * ConfigurationControlUtilities. The default handlers write a fixed brush through SetCommonValue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using BoardUtilities;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for TabControlConfiguratior.xaml
    /// </summary>
    public partial class TabControlConfiguratior
    {
        /// <summary>
        /// Backing fields for the lazily created commands below; each stays null until its getter
        /// is first read.
        /// </summary>
        static RibbonCommand applyDefaultTabForeground = null;
        static RibbonCommand applyTabForeground = null;
        static RibbonCommand applyDefaultTabBackground = null;
        static RibbonCommand applyTabBackground = null;

        public TabControlConfiguratior()
        {
            InitializeComponent();
            // Must follow InitializeComponent so that these code-made bindings replace any that
            // were added while the markup loaded.
            InitializeCommandBindings();
        }

        /// <summary>
        /// Uses the same shading icon for both icon parameters and shares the "Color" label with
        /// the default background command.
        /// </summary>
        public static RibbonCommand ApplyDefaultTabForeground
        {
            get
            {
                if (applyDefaultTabForeground == null)
                    applyDefaultTabForeground = new RibbonCommand("ApplyDefaultTabForeground", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        "Color", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "Apply the default tab foreground color.");

                return applyDefaultTabForeground;
            }
        }

        public static RibbonCommand ApplyTabForeground
        {
            get
            {
                if (applyTabForeground == null)
                    applyTabForeground = new RibbonCommand("ApplyTabForeground", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        "Tab Foreground", null, null, "Set the foreground color to transparent.");

                return applyTabForeground;
            }
        }

        public static RibbonCommand ApplyDefaultTabBackground
        {
            get
            {
                if (applyDefaultTabBackground == null)
                    applyDefaultTabBackground = new RibbonCommand("ApplyDefaultTabBackground", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        "Color", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "Apply the default tab background color.");

                return applyDefaultTabBackground;
            }
        }

        public static RibbonCommand ApplyTabBackground
        {
            get
            {
                if (applyTabBackground == null)
                    applyTabBackground = new RibbonCommand("ApplyTabBackground", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        "Tab Background", null, null, "Set the background color to transparent.");

                return applyTabBackground;
            }
        }

        private void InitializeCommandBindings()
        {
            // Clearing first means the four bindings added below are the only ones on this
            // control, including any declared in the markup.
            this.CommandBindings.Clear();

            this.CommandBindings.Add(new CommandBinding(ApplyTabBackground, ApplyTabBackgroundCommandExecute, ApplyTabBackgroundCanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplyDefaultTabBackground, ApplyDefaultTabBackgroundCommandExecute, ApplyDefaultTabBackgroundCanExecute));
            // The foreground commands reuse the background CanExecute handlers. Foreground
            // enablement therefore follows the "TabBackground" key and the design-mode rule, not a
            // foreground key.
            this.CommandBindings.Add(new CommandBinding(ApplyTabForeground, ApplyTabForegroundCommandExecute, ApplyTabBackgroundCanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplyDefaultTabForeground, ApplyDefaultTabForegroundCommandExecute, ApplyDefaultTabBackgroundCanExecute));
        }

        public void ApplyTabBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("TabBackground", this, e);
        }

        /// <summary>
        /// The default-colour commands ignore per-property rules. They are enabled only when at
        /// least one object is referenced and the board is in design mode.
        /// </summary>
        public void ApplyDefaultTabBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.ReferenceObjs.Count == 0 || BoardBaseClasses.BoardContext.Current.IsDesignMode == false)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = true;
        }

        public void ApplyTabBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("TabBackground", this, e);
        }

        public void ApplyDefaultTabBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Writes LightBlue as the shared TabBackground value, bypassing the command parameter.
            ConfigurationControlUtilities.SetCommonValue("TabBackground", Brushes.LightBlue, this);
        }

        public void ApplyTabForegroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("TabForeground", this, e);
        }

        public void ApplyDefaultTabForegroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Writes Black as the shared TabForeground value.
            ConfigurationControlUtilities.SetCommonValue("TabForeground", Brushes.Black, this);
        }

        /// <summary>
        /// Goes through the same ManageExecute path under the key "TabBorder";
        /// InitializeCommandBindings binds no command to it.
        /// </summary>
        public void ApplyTabBorderCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("TabBorder", this, e);
        }

        public void ApplyDefaultTabBorderCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The default border brush is Black, the same as the default foreground.
            ConfigurationControlUtilities.SetCommonValue("TabBorder", Brushes.Black, this);
        }
    }
}
