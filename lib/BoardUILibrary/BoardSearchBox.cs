using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BoardUILibrary
{
    /// <summary>
    /// The text field in which the user types what to look for in a list of members.
    /// </summary>
    public class BoardSearchBox : UserControl
    {
        /// <summary>
        /// The text typed by the user.
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(BoardSearchBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Creates an empty search field.
        /// </summary>
        public BoardSearchBox()
        {
            var textBox = new TextBox { MinWidth = 150, VerticalContentAlignment = VerticalAlignment.Center };
            textBox.SetBinding(TextBox.TextProperty, new Binding("SearchText")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            Content = textBox;
        }

        /// <summary>
        /// The text typed by the user.
        /// </summary>
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }
    }
}
