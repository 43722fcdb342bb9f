// Stand-in for Actipro's ribbon control library: the ribbon text box.
using System.Windows;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon text box: a WPF text box whose command runs with the text when the user commits it
    /// (Enter, or leaving the box after a change), and can report the text to show.
    /// </summary>
    public class TextBox : System.Windows.Controls.TextBox
    {
        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(TextBox),
                new FrameworkPropertyMetadata(null, OnCommandChanged));

        private readonly ValueCommandSupport m_commandSupport;
        private string m_committedText;

        /// <summary>
        /// Creates a text box.
        /// </summary>
        public TextBox()
        {
            m_commandSupport = new ValueCommandSupport(this, ShowValue);
        }

        /// <summary>
        /// The command run with the committed text.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Enabled only while the command can run.
        /// </summary>
        protected override bool IsEnabledCore
        {
            get { return base.IsEnabledCore && (m_commandSupport == null || m_commandSupport.CanExecute); }
        }

        /// <summary>
        /// Commits the text on Enter.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
            {
                Commit();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Commits a changed text when the box loses the keyboard focus.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (Text != m_committedText)
                Commit();
        }

        private void Commit()
        {
            m_committedText = Text;
            m_commandSupport.Execute(Text);
        }

        private void ShowValue(object value)
        {
            // The text being typed is not replaced under the user's hands.
            if (IsKeyboardFocusWithin)
                return;

            m_committedText = value == null ? string.Empty : value.ToString();
            SetCurrentValue(TextProperty, m_committedText);
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (TextBox)d;
            textBox.m_commandSupport.OnCommandChanged(e.NewValue as ICommand);
        }
    }
}
