// Stand-in for Actipro's ribbon control library: the ribbon combo box.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon combo box: a WPF combo box with a label, whose command runs with the item the user
    /// picks and can report the item to select.
    /// </summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        /// <summary>
        /// Identifies the <see cref="Label"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            Primitives.ControlBase.LabelProperty.AddOwner(typeof(ComboBox));

        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ComboBox),
                new FrameworkPropertyMetadata(null, OnCommandChanged));

        private readonly ValueCommandSupport m_commandSupport;

        /// <summary>
        /// Creates a combo box.
        /// </summary>
        public ComboBox()
        {
            m_commandSupport = new ValueCommandSupport(this, value => SetCurrentValue(SelectedItemProperty, value));
        }

        /// <summary>
        /// The text that names the combo box.
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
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

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = (ComboBox)d;
            Primitives.ControlBase.TakeTextFromCommand(comboBox, LabelProperty, e.NewValue as ICommand);
            comboBox.m_commandSupport.OnCommandChanged(e.NewValue as ICommand);
        }
    }
}
