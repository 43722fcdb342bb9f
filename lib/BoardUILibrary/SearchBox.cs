using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace BoardUILibrary
{
    /// <summary>
    /// The search field of a data view. It edits the search text of the data view it sits in and
    /// runs its search command on Enter; Escape runs its command that closes the search field. By
    /// default these are the "SearchString", "SearchCommand" and "CloseSearchBoxCommand" of the
    /// data context.
    /// </summary>
    public class SearchBox : UserControl
    {
        /// <summary>
        /// The text searched for.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(SearchBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The command that runs the search.
        /// </summary>
        public static readonly DependencyProperty SearchCommandProperty =
            DependencyProperty.Register("SearchCommand", typeof(ICommand), typeof(SearchBox));

        /// <summary>
        /// The command that closes the search field.
        /// </summary>
        public static readonly DependencyProperty CloseCommandProperty =
            DependencyProperty.Register("CloseCommand", typeof(ICommand), typeof(SearchBox));

        private readonly TextBox m_TextBox;

        /// <summary>
        /// Creates a search field bound to the search state of its data context.
        /// </summary>
        public SearchBox()
        {
            m_TextBox = new TextBox { MinWidth = 120, VerticalContentAlignment = VerticalAlignment.Center };
            m_TextBox.SetBinding(TextBox.TextProperty, new Binding("Text")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            m_TextBox.KeyDown += TextBox_KeyDown;
            Content = m_TextBox;

            SetBinding(TextProperty, new Binding("SearchString") { Mode = BindingMode.TwoWay });
            SetBinding(SearchCommandProperty, new Binding("SearchCommand"));
            SetBinding(CloseCommandProperty, new Binding("CloseSearchBoxCommand"));
        }

        /// <summary>
        /// The text searched for.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// The command that runs the search.
        /// </summary>
        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }

        /// <summary>
        /// The command that closes the search field.
        /// </summary>
        public ICommand CloseCommand
        {
            get { return (ICommand)GetValue(CloseCommandProperty); }
            set { SetValue(CloseCommandProperty, value); }
        }

        /// <summary>
        /// Puts the keyboard focus in the text field and selects its text.
        /// </summary>
        public void FocusTextBox()
        {
            m_TextBox.Focus();
            Keyboard.Focus(m_TextBox);
            m_TextBox.SelectAll();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ICommand command = null;
            if (e.Key == Key.Enter)
                command = SearchCommand;
            else if (e.Key == Key.Escape)
                command = CloseCommand;

            if (command == null)
                return;

            var routed = command as RoutedCommand;
            if (routed != null)
            {
                if (routed.CanExecute(null, this))
                    routed.Execute(null, this);
            }
            else if (command.CanExecute(null))
            {
                command.Execute(null);
            }
            e.Handled = true;
        }
    }
}
