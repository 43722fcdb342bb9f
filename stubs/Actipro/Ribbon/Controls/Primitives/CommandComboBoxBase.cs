// Stand-in for Actipro's ribbon control library: the base of the ribbon combo box and of the
// popup gallery, whose command runs with the item the user picks.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>
    /// A WPF combo box whose command runs with the item the user picks and can report the item to
    /// select; the control is enabled only while the command can run.
    /// </summary>
    public abstract class CommandComboBoxBase : System.Windows.Controls.ComboBox
    {
        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandComboBoxBase),
                new FrameworkPropertyMetadata(null, CommandChanged));

        private readonly ValueCommandSupport m_commandSupport;

        /// <summary>
        /// Creates the control, linked to its command.
        /// </summary>
        protected CommandComboBoxBase()
        {
            m_commandSupport = new ValueCommandSupport(this, value => SetCurrentValue(SelectedItemProperty, value));
        }

        /// <summary>
        /// The command run with the picked item.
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
        /// Runs the command with an item the user picked.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem != null && (IsDropDownOpen || IsKeyboardFocusWithin))
                m_commandSupport.Execute(SelectedItem);
        }

        /// <summary>
        /// Follows a new command.
        /// </summary>
        protected virtual void OnCommandChanged(ICommand command)
        {
            m_commandSupport.OnCommandChanged(command);
        }

        private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CommandComboBoxBase)d).OnCommandChanged(e.NewValue as ICommand);
        }
    }
}
