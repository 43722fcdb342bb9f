/*
 * Ribbon configuration control that applies a border brush, or another brush property named at
 * construction, to the objects it configures. It binds two commands. The apply command hands both
 * its check and its action to ConfigurationControlUtilities. The default command writes light gray
 * to every referenced object and is enabled only in design mode with at least one object. A dialog
 * close handler copies the brush chosen in a custom background window into each object's
 * configuration properties by reflection, then unhooks and disposes the window.
 */
using System;
using BoardBaseClasses;
using BoardUILibrary;
using BoardUtilities;
using System.Windows.Input;
using System.Reflection;
using System.Windows.Media;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for BorderBrushConfiguration.xaml
    /// </summary>
    public partial class BorderBrushConfiguration : BoardRibbonConfigurationControl
    {
        private BoardModalWindow mWin;
        /// <summary>
        /// Name of the brush property on each object's ConfigurationProperties; both the shared
        /// utilities and the reflection lookup use it.
        /// </summary>
        private string _propertyName = "BorderBrush";

        public BorderBrushConfiguration()
        {
            InitializeComponent();
            InitializeCommandBindings();
        }

        public BorderBrushConfiguration(string propertyName)
        {
            this._propertyName = propertyName;

            InitializeComponent();
            InitializeCommandBindings();
        }


        private void InitializeCommandBindings()
        {
            // Clearing first leaves exactly these two bindings on the control.
            this.CommandBindings.Clear();

            this.CommandBindings.Add(new CommandBinding(SharedControlCommands.ApplyBorderBrush, ApplyBorderBrushCommandExecute, ApplyBorderBrushCanExecute));
            this.CommandBindings.Add(new CommandBinding(SharedControlCommands.ApplyDefaultBorderBrush, ApplyDefaultBorderBrushCommandExecute, ApplyDefaultBorderBrushCanExecute));
        }

        #region Command handlers

        #region ApplyBorderBrush

        public void ApplyBorderBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute(_propertyName, this, e);
        }

        public void ApplyBorderBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute(_propertyName, this, e);
        }

        #endregion

        public void ApplyDefaultBorderBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // For example, outside design mode the default command stays disabled even when
            // objects are selected.
            if (this.ReferenceObjs.Count == 0 || !BoardContext.Current.IsDesignMode)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        public void ApplyDefaultBorderBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.SetCommonValue(_propertyName, Brushes.LightGray, this);
        }

        #endregion
        protected virtual void mWin_WindowClosed(Object sender, DialogCloseEventArgs args)
        {
            if (args.DialogContent is CustomBackgroundConfigurationWindow &&
                args.ClickedClosingButton == ((CustomBackgroundConfigurationWindow)args.DialogContent).OkButton)
            {
                foreach (var ctrl in this.ReferenceObjs)
                {
                    // GetProperty looks up the public property by name on the runtime type of the
                    // properties object and returns null if none matches.
                    var propInfo = ctrl.ConfigurationProperties.GetType().GetProperty(_propertyName);

                    // TempProperties is cast through object to Brush, so it must hold a Brush at
                    // run time; the null index argument is for a non-indexed property.
                    propInfo.SetValue(ctrl.ConfigurationProperties, (Brush)(object)((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties, null);
                }
            }

            if (mWin != null)
            {
                // Unhooking before Dispose and clearing the field stops this handler from firing
                // for the old window again.
                mWin.WindowClosed -= mWin_WindowClosed;
                ((IDisposable)mWin).Dispose();
                mWin = null;
            }
        }
    }
}
