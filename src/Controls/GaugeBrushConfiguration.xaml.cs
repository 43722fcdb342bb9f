/*
 * Ribbon configuration control that binds two commands for the gauge brush of the selected cockpit
 * controls in ReferenceObjs. Both commands stay disabled unless at least one selected control
 * reports that it can change color. The default command also needs a non-empty selection and
 * design mode. Applying a brush is delegated to ConfigurationControlUtilities under the
 * "GaugeBrush" key. Resetting stores Transparent, which DrawGauge treats as no color. When the
 * background dialog closes with its OK button, the chosen brush is written to every selected
 * control's configuration properties, and the dialog is then released.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BoardSharedStructures.BoardBaseClasses;
using Utilities = BoardUtilities;
using Language = BoardUtilities.Globalization;

using BoardUILibrary;


namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for GaugeBrushConfiguration.xaml
    /// </summary>
    public partial class GaugeBrushConfiguration : global::BoardUtilities.BoardRibbonConfigurationControl
    {
        private BoardModalWindow mWin = null;

        public GaugeBrushConfiguration()
        {
            InitializeComponent();
            InitializeCommandBindings();
        }

        private void InitializeCommandBindings()
        {
            // Clearing first means only these two bindings remain, even if this method runs again.
            this.CommandBindings.Clear();
            this.CommandBindings.Add(new CommandBinding(CockpitControlCommands.ApplyGaugeBrush, ApplyGaugeBrushCommandExecute, ApplyGaugeBrushCanExecute));
            this.CommandBindings.Add(new CommandBinding(CockpitControlCommands.ApplyDefaultGaugeBrush, ApplyDefaultGaugeBrushCommandExecute, ApplyDefaultGaugeBrushCanExecute));
        }

        #region GaugeBrush
        public void ApplyGaugeBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The color check comes first; only then does the shared helper decide the final
            // CanExecute state for "GaugeBrush".
            if (CanExecute())
            {
                global::BoardUtilities.ConfigurationControlUtilities.ManageCanExecute("GaugeBrush", this, e);
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private bool CanExecute()
        {
            bool canExecute = false;
            // The foreach casts every item to CockpitControl, so a selected object of another type
            // throws InvalidCastException; the loop stops at the first control that can change
            // color.
            foreach (CockpitControl ctrl in ReferenceObjs)
            {
                if (ctrl.CanChangeColor())
                {
                    canExecute = true;
                    break;
                }
            }
            return canExecute;

        }

        public void ApplyGaugeBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            global::BoardUtilities.ConfigurationControlUtilities.ManageExecute("GaugeBrush", this, e);
        }
        #endregion

        #region ApplyDefaultGaugeBrush

        public void ApplyDefaultGaugeBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With an empty selection or outside design mode the command is disabled before any
            // per-control check runs.
            if (ReferenceObjs.Count == 0 || !BoardBaseClasses.BoardContext.Current.IsDesignMode)
            {
                e.CanExecute = false;
                return;
            }
            else
            {
                if (CanExecute())
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }

            }
        }

        public void ApplyDefaultGaugeBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Transparent becomes the common GaugeBrush value; DrawGauge passes a transparent
            // color to subclasses as null, so their XAML fill is left in place.
            global::BoardUtilities.ConfigurationControlUtilities.SetCommonValue("GaugeBrush", Brushes.Transparent, this);
        }

        #endregion

        #region OpenDialog
        protected virtual void mWin_WindowClosed(object sender, DialogCloseEventArgs args)
        {
            // The brush is applied only when the dialog is a CustomBackgroundConfigurationWindow
            // closed with its OK button; any other close only runs the cleanup below.
            if ((args.DialogContent is CustomBackgroundConfigurationWindow) && args.ClickedClosingButton == ((CustomBackgroundConfigurationWindow)args.DialogContent).OkButton)
            {
                foreach (BoardBaseClasses.BoardBaseControl item in ReferenceObjs)
                {
                    // The property is looked up by name, so each item's ConfigurationProperties
                    // type must expose a public GaugeBrush, and TempProperties must be a Brush for
                    // the cast.
                    System.Reflection.PropertyInfo prop = item.ConfigurationProperties.GetType().GetProperty("GaugeBrush");
                    prop.SetValue(item.ConfigurationProperties, (Brush)((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties, null);
                }

            }
            // The cleanup runs on every close: it unsubscribes the handler, disposes the window
            // and clears the field.
            if (mWin != null)
            {
                mWin.WindowClosed -= mWin_WindowClosed;
                mWin.Dispose();
                mWin = null;

            }
        }
        #endregion
    }
}
