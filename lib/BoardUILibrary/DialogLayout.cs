using System.Windows;
using System.Windows.Controls;
using BoardUtilities.Globalization;

namespace BoardUILibrary
{
    /// <summary>
    /// The frame the dialogs of the library share: their content above, a row of buttons at the
    /// bottom right.
    /// </summary>
    public static class DialogLayout
    {
        /// <summary>
        /// Creates a button with the given (translated) text.
        /// </summary>
        public static Button CreateButton(string text, bool isDefault, bool isCancel)
        {
            return new Button
            {
                Content = Localize.Me(text),
                MinWidth = 75,
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(8, 2, 8, 2),
                IsDefault = isDefault,
                IsCancel = isCancel
            };
        }

        /// <summary>
        /// Puts the content above a right-aligned row of the given buttons.
        /// </summary>
        public static FrameworkElement Frame(UIElement content, params Button[] buttons)
        {
            var buttonRow = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(10)
            };
            foreach (var button in buttons)
                buttonRow.Children.Add(button);

            var dock = new DockPanel { LastChildFill = true };
            DockPanel.SetDock(buttonRow, Dock.Bottom);
            dock.Children.Add(buttonRow);
            if (content != null)
                dock.Children.Add(content);
            return dock;
        }

        /// <summary>
        /// Creates a label for a field of a form.
        /// </summary>
        public static TextBlock Label(string text)
        {
            return new TextBlock
            {
                Text = Localize.Me(text),
                Margin = new Thickness(0, 6, 0, 2)
            };
        }
    }
}
