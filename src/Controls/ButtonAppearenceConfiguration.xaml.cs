/*
 * A ribbon configuration panel for a button's appearance. Its command handlers forward CanExecute
 * and Executed events for the Caption and ToolTip settings to ConfigurationControlUtilities. Each
 * handler passes the setting name and the panel itself as IConfigurationControl.
 */
using System.Windows;
using System.Windows.Input;
using BoardUILibrary;
using BoardUtilities;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardToolbox.Controls
{
    public partial class ButtonAppearenceConfiguration : BoardRibbonConfigurationControl
    {
        public ButtonAppearenceConfiguration()
        {
            InitializeComponent();
        }

        #region ButtonCaption

        public void ButtonCaptionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The string selects which setting the shared helper works on. The ToolTip handlers
            // below differ only in passing "ToolTip".
            ConfigurationControlUtilities.ManageCanExecute("Caption", ((IConfigurationControl)this), e);
        }

        public void ButtonCaptionCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Executing is delegated with the same setting name as its CanExecute handler, so the
            // two stay paired.
            ConfigurationControlUtilities.ManageExecute("Caption", ((IConfigurationControl)this), e);
        }

        #endregion

        #region ButtonToolTip

        public void ButtonToolTipCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ToolTip", ((IConfigurationControl)this), e);
        }

        public void ButtonToolTipCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ToolTip", ((IConfigurationControl)this), e);
        }

        #endregion
    }
}
