using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// What a toolbox control shows over its content while it waits for data: a running progress
    /// bar and a short text.
    /// </summary>
    public class WaitControl : UserControl
    {
        /// <summary>
        /// Creates the waiting sign.
        /// </summary>
        public WaitControl()
        {
            var panel = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            panel.Children.Add(new ProgressBar
            {
                IsIndeterminate = true,
                Width = 120,
                Height = 12
            });
            panel.Children.Add(new TextBlock
            {
                Text = Localize.Me("Loading..."),
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 4, 0, 0)
            });

            Background = Brushes.Transparent;
            IsHitTestVisible = false;
            Content = panel;
        }
    }
}
