/*
 * Ribbon panel for editing a web viewer's address and tooltip. Each CanExecute and Execute handler
 * forwards to ConfigurationControlUtilities, passing a property name and this panel.
 */
using System.Windows.Input;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for WebViewerAppearenceConfiguration.xaml
    /// </summary>
    public partial class WebViewerAppearenceConfiguration : BoardRibbonConfigurationControl
    {
        public WebViewerAppearenceConfiguration()
        {
            InitializeComponent();
        }

        #region WebViewerCaption

        public void WebViewerCaptionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // "Caption" holds the viewer's address, which WebViewerControl reads to build its URL.
            ConfigurationControlUtilities.ManageCanExecute("Caption", this, e);
        }

        public void WebViewerCaptionCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("Caption", this, e);
        }

        #endregion

        #region WebViewerToolTip

        public void WebViewerToolTipCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same shared helper as the caption handlers, with "ToolTip" choosing the property.
            ConfigurationControlUtilities.ManageCanExecute("ToolTip", this, e);
        }

        public void WebViewerToolTipCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ToolTip", this, e);
        }

        #endregion
    }
}
