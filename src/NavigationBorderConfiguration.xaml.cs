using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BoardUtilities;
using BoardSharedStructures;
using BoardUILibrary;
using System.Reflection;
using BoardBaseClasses;
using BoardToolbox.Controls;

namespace BoardToolbox
{
    /// <summary>
    /// Configuration for navigation control borders (border size, border appearance, corner radius, ...)
    /// </summary>
    public partial class NavigationBorderConfiguration : BoardRibbonConfigurationControl
    {
        private BoardModalWindow mWin;

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationBorderConfiguration"/> class.
        /// </summary>
        public NavigationBorderConfiguration()
        {
            InitializeComponent();
            InitializeCommandBindings();
        }

        private void InitializeCommandBindings()
        {
            CommandBindings.Clear();
            CommandBindings.Add(new CommandBinding(SharedControlCommands.ApplyBorderBrush, ApplyBorderBrushCommandExecute, ApplyBorderBrushCanExecute));
            CommandBindings.Add(new CommandBinding(SharedControlCommands.ApplyDefaultBorderBrush, ApplyDefaultBorderBrushCommandExecute, ApplyDefaultBorderBrushCanExecute));
            CommandBindings.Add(new CommandBinding(NavigationControlCommands.CornerRadius, CornerRadiusCommandExecute, CornerRadiusCanExecute));
            CommandBindings.Add(new CommandBinding(NavigationControlCommands.BorderThick, BorderThickCommandExecute, BorderThickCanExecute));
        }

        /// <summary>
        /// Check if BorderBrush can be applied to the control
        /// </summary>
        /// <param name="sender">The target object</param>
        /// <param name="e">The event arguments</param>
        public void ApplyBorderBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("BorderBrush", this, e);
        }

        /// <summary>
        /// Apply the BorderBrush command
        /// </summary>
        /// <param name="sender">The target object</param>
        /// <param name="e">The event arguments</param>
        public void ApplyBorderBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("BorderBrush", this, e);
        }

        /// <summary>
        /// Check if the default BorderBrush can be applied to the control
        /// </summary>
        /// <param name="sender">The target object</param>
        /// <param name="e">The event arguments</param>
        public void ApplyDefaultBorderBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The default brush is offered only in design mode and only with at least one selected
            // control.
            if ((ReferenceObjs.Count == 0) || (!BoardContext.Current.IsDesignMode))
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Apply the default BorderBrush command
        /// </summary>
        /// <param name="sender">The target object</param>
        /// <param name="e">The event arguments</param>
        public void ApplyDefaultBorderBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Resets the border of every selected control to light gray.
            ConfigurationControlUtilities.SetCommonValue("BorderBrush", Brushes.LightGray, this);
        }

        protected virtual void mWin_WindowClosed(object sender, DialogCloseEventArgs args)
        {
            // Brush is copied only when the dialog is the custom background window and its OK
            // button closed it.
            if ((args.DialogContent is CustomBackgroundConfigurationWindow) && (args.ClickedClosingButton == ((CustomBackgroundConfigurationWindow)args.DialogContent).OkButton))
            {
                foreach (BoardBaseControl ctrl in ReferenceObjs)
                {
                    // Set through reflection, so every selected control's configuration must
                    // expose a BorderBrush property or GetProperty returns null.
                    PropertyInfo pInfo = ctrl.ConfigurationProperties.GetType().GetProperty("BorderBrush");
                    pInfo.SetValue(ctrl.ConfigurationProperties, ((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties as Brush, null);
                }
            }
            // Unhooks and disposes the window so a later dialog starts fresh and this handler is
            // not kept alive by the old window.
            if (mWin != null)
            {
                mWin.WindowClosed -= mWin_WindowClosed;
                mWin.Dispose();
                mWin = null;
            }
        }
        /// <summary>
        /// Check if CornerRadius can be applied to the control
        /// </summary>
        /// <param name="sender">The target object</param>
        /// <param name="e">The event arguments</param>
        public void CornerRadiusCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("CornerRadius", this, e);
        }

        /// <summary>
        /// Apply the CornerRadius command
        /// </summary>
        /// <param name="sender">The target object</param>
        /// <param name="e">The event arguments</param>
        public void CornerRadiusCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("CornerRadius", this, e);
        }

        /// <summary>
        /// Check if BorderThick can be applied to the control
        /// </summary>
        /// <param name="sender">The target object</param>
        /// <param name="e">The event arguments</param>
        public void BorderThickCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("BorderThick", this, e);
        }

        /// <summary>
        /// Apply the BorderThick command
        /// </summary>
        /// <param name="sender">The target object</param>
        /// <param name="e">The event arguments</param>
        public void BorderThickCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("BorderThick", this, e);
        }
    }
}
