using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// Asks the user for one line of text, for example the name of a new configuration. The
    /// dialog window that hosts it shows <see cref="OkButton"/> and <see cref="CancelButton"/>.
    /// A text that is empty, or one of the forbidden texts, cannot be confirmed.
    /// </summary>
    public class InputBox : UserControl
    {
        private readonly TextBox _textBox;
        private readonly TextBlock _messageBlock;
        private readonly List<string> _forbiddenTexts;
        private readonly StringComparer _comparer;
        private readonly ForbiddenTextAction _forbiddenTextAction;

        /// <summary>
        /// Creates the box.
        /// </summary>
        /// <param name="title">Heading shown above the field.</param>
        /// <param name="label">Label of the field.</param>
        /// <param name="forbiddenTexts">Texts that may not be entered, for example the names
        /// already in use; may be null.</param>
        /// <param name="text">Initial text.</param>
        /// <param name="labelVisibility">Visibility of the label.</param>
        /// <param name="forbiddenTextMessage">Message shown when a forbidden text is typed.</param>
        /// <param name="ignoreCase">Whether forbidden texts match regardless of case.</param>
        /// <param name="forbiddenTextAction">What happens when a forbidden text is typed.</param>
        public InputBox(string title, string label, IEnumerable<string> forbiddenTexts, string text, Visibility labelVisibility,
                        string forbiddenTextMessage, bool ignoreCase, ForbiddenTextAction forbiddenTextAction)
        {
            _forbiddenTexts = forbiddenTexts == null ? new List<string>() : forbiddenTexts.Where(t => t != null).ToList();
            _comparer = ignoreCase ? StringComparer.CurrentCultureIgnoreCase : StringComparer.CurrentCulture;
            _forbiddenTextAction = forbiddenTextAction;

            OkButton = new Button { Content = Localize.Me("OK"), IsDefault = true, MinWidth = 75, Margin = new Thickness(5) };
            CancelButton = new Button { Content = Localize.Me("Cancel"), IsCancel = true, MinWidth = 75, Margin = new Thickness(5) };

            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            if (!string.IsNullOrEmpty(title))
            {
                panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) });
            }
            panel.Children.Add(new TextBlock { Text = label ?? string.Empty, Visibility = labelVisibility, Margin = new Thickness(0, 0, 0, 4) });
            _textBox = new TextBox { Text = text ?? string.Empty, MinWidth = 250 };
            _textBox.TextChanged += (sender, args) => Validate();
            panel.Children.Add(_textBox);
            _messageBlock = new TextBlock
            {
                Text = forbiddenTextMessage ?? string.Empty,
                Foreground = Brushes.Red,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 4, 0, 0),
                Visibility = Visibility.Collapsed,
            };
            panel.Children.Add(_messageBlock);
            Content = panel;

            Loaded += (sender, args) => _textBox.Focus();
            Validate();
        }

        /// <summary>
        /// The button that confirms the text.
        /// </summary>
        public Button OkButton { get; private set; }

        /// <summary>
        /// The button that closes the box without a text.
        /// </summary>
        public Button CancelButton { get; private set; }

        /// <summary>
        /// The text typed, without leading and trailing blanks.
        /// </summary>
        public string Text
        {
            get { return _textBox.Text.Trim(); }
        }

        private void Validate()
        {
            string text = Text;
            bool isForbidden = _forbiddenTexts.Any(t => _comparer.Equals(t.Trim(), text));
            if (_forbiddenTextAction == ForbiddenTextAction.Invalidate)
            {
                _messageBlock.Visibility = isForbidden && _messageBlock.Text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
                OkButton.IsEnabled = text.Length > 0 && !isForbidden;
            }
        }
    }
}
