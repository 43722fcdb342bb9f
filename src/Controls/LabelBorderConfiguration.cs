/*
 * Ribbon configuration panel for the border of its reference controls: border brush, default
 * border brush, corner radius and border thickness. The constructor wires each feature as a routed
 * command binding. Most handlers pass only a property name and the event args to
 * ConfigurationControlUtilities. A modal-window close handler writes a brush chosen in a
 * CustomBackgroundConfigurationWindow into every reference control's BorderBrush through
 * reflection.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BoardBaseClasses;
using BoardServerInterface;
using BoardSharedStructures;
using System.Windows.Controls.Primitives;
using BoardUtilities;
using BoardUILibrary;

#endregion
namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for LabelBorderConfiguration.xaml
    /// </summary>
    public partial class LabelBorderConfiguration : BoardRibbonConfigurationControl
    {
        /// <summary>
        /// Modal window whose WindowClosed event is routed to mWin_WindowClosed; that handler
        /// detaches from it, disposes it and sets this field back to null.
        /// </summary>
        BoardModalWindow mWin = null;

        public LabelBorderConfiguration()
        {
            this.InitializeComponent();
            this.InitializeCommandBindings();
        }

        void InitializeCommandBindings()
        {
            // Clearing first leaves only these four bindings, so calling this again never
            // duplicates them.
            this.CommandBindings.Clear();
            this.CommandBindings.Add(new CommandBinding(SharedControlCommands.ApplyBorderBrush, this.ApplyBorderBrushCommandExecute, this.ApplyBorderBrushCanExecute));
            this.CommandBindings.Add(new CommandBinding(SharedControlCommands.ApplyDefaultBorderBrush, this.ApplyDefaultBorderBrushCommandExecute, this.ApplyDefaultBorderBrushCanExecute));
            this.CommandBindings.Add(new CommandBinding(LabelControlCommands.CornerRadius, this.CornerRadiusCommandExecute, this.CornerRadiusCanExecute));
            this.CommandBindings.Add(new CommandBinding(LabelControlCommands.BorderThick, this.BorderThickCommandExecute, this.BorderThickCanExecute));
            
        }
        public void ApplyBorderBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("BorderBrush", this, e);
        }

        public void ApplyBorderBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("BorderBrush", this, e);
        }
        public void ApplyDefaultBorderBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The default brush can be applied only in design mode and only when ReferenceObjs
            // holds at least one control.
            if (this.ReferenceObjs.Count == 0 || !BoardContext.Current.IsDesignMode)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }
        public void ApplyDefaultBorderBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Sets BorderBrush to LightGray through SetCommonValue instead of the ManageExecute
            // path used by the other commands.
            ConfigurationControlUtilities.SetCommonValue("BorderBrush", Brushes.LightGray, this);
        }

        protected virtual void mWin_WindowClosed(object sender, DialogCloseEventArgs args)
        {
            // Only an OK click on a CustomBackgroundConfigurationWindow applies a brush; any other
            // dialog or button goes straight to the cleanup below. TempProperties is cast with as,
            // so a value that is not a Brush writes null into BorderBrush.
            if (args.DialogContent is CustomBackgroundConfigurationWindow && args.ClickedClosingButton == ((CustomBackgroundConfigurationWindow)args.DialogContent).OkButton)
            {
                System.Reflection.PropertyInfo pi;
                foreach (BoardBaseControl ctrl in this.ReferenceObjs)
                {
                    // The property is found by name on each control's configuration type, so that
                    // type needs a public, settable BorderBrush for SetValue to succeed.
                    pi = ctrl.ConfigurationProperties.GetType().GetProperty("BorderBrush");
                    pi.SetValue(ctrl.ConfigurationProperties, ((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties as Brush, null);
                }
            }
            if (mWin != null)
            {
                // Unsubscribing before Dispose keeps the window from holding a reference back to
                // this panel.
                mWin.WindowClosed -= new BoardUILibrary.DialogClosing(mWin_WindowClosed);
                mWin.Dispose();
                mWin = null;
            }
            
        }
        #region Corner Radius
        public void CornerRadiusCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("CornerRadius", this, e);
        }
        public void CornerRadiusCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("CornerRadius", this, e);
        }
        #endregion
        #region Border Thick
        public void BorderThickCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("BorderThick", this, e);
        }
        public void BorderThickCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("BorderThick", this, e);
        }
        #endregion
    }
}
