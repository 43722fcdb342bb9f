using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The panel that sets the colour of the tile headers of the selected tile views and trellis
    /// controls (their "HeaderBrush" setting): a colour made in the custom background dialog, or
    /// back to the default colour.
    /// </summary>
    public class HeaderBrushConfiguration : BoardRibbonConfigurationControl
    {
        private const string HeaderBrushProperty = "HeaderBrush";

        private readonly Border m_Sample = new Border { Width = 24, Height = 16, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Margin = new Thickness(0, 0, 6, 0) };
        private readonly Button m_ChangeButton = new Button { Content = Localize.Me("Header color..."), Margin = new Thickness(0, 0, 4, 0) };
        private readonly Button m_DefaultButton = new Button { Content = Localize.Me("Default") };
        private BoardModalWindow m_Window;

        /// <summary>
        /// Creates the panel.
        /// </summary>
        public HeaderBrushConfiguration()
        {
            m_ChangeButton.Click += ChangeButton_Click;
            m_DefaultButton.Click += (sender, e) => ConfigurationControlUtilities.SetCommonValue(HeaderBrushProperty, null, this);

            var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4) };
            row.Children.Add(m_Sample);
            row.Children.Add(m_ChangeButton);
            row.Children.Add(m_DefaultButton);
            Content = row;
            ReferenceObjsIsChanged();
        }

        /// <summary>
        /// Shows the header colour of the new selection, and offers the buttons only when a
        /// selected control has a header colour.
        /// </summary>
        public override void ReferenceObjsIsChanged()
        {
            base.ReferenceObjsIsChanged();
            m_Sample.Background = ConfigurationControlUtilities.GetCommonValue(HeaderBrushProperty, this) as Brush;
            bool enabled = ReferenceObjs.Count > 0;
            m_ChangeButton.IsEnabled = enabled;
            m_DefaultButton.IsEnabled = enabled;
        }

        private void ChangeButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new CustomBackgroundConfigurationWindow(m_Sample.Background, BackgroundTabs.CustomBg, true);
            m_Window = new BoardModalWindow(dialog, dialog.OkButton, dialog.CancelButton) { Title = Localize.Me("Header color") };
            m_Window.WindowClosed += Window_WindowClosed;
            m_Window.ShowDialog();
        }

        private void Window_WindowClosed(object sender, DialogCloseEventArgs args)
        {
            var dialog = args.DialogContent as CustomBackgroundConfigurationWindow;
            if (dialog != null && args.ClickedClosingButton == dialog.OkButton)
            {
                ConfigurationControlUtilities.SetCommonValue(HeaderBrushProperty, dialog.TempProperties, this);
                m_Sample.Background = dialog.TempProperties;
            }

            m_Window.WindowClosed -= Window_WindowClosed;
            m_Window.Dispose();
            m_Window = null;
        }
    }
}
