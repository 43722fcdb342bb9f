using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using BoardUtilities.Globalization;

namespace BoardClientLibrary
{
    /// <summary>
    /// The small ribbon button with a cross that removes the item of a list row; the row's item
    /// travels in <see cref="FrameworkElement.Tag"/>.
    /// </summary>
    public class DeleteButton : ActiproSoftware.Windows.Controls.Ribbon.Controls.Button
    {
        private static readonly Geometry s_Cross = Geometry.Parse("M 0,0 L 8,8 M 8,0 L 0,8");

        /// <summary>
        /// Creates the button with its cross.
        /// </summary>
        public DeleteButton()
        {
            Content = new Path
            {
                Data = s_Cross,
                Stroke = Brushes.Firebrick,
                StrokeThickness = 2,
                Margin = new Thickness(2),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
            };
            ToolTip = Localize.Me("Remove");
            Background = Brushes.Transparent;
            BorderThickness = new Thickness(0);
        }
    }
}
