// Stand-in for Actipro's ribbon control library: the ribbon check box.
using System.Windows;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon check box: a WPF check box that shows its label, and whose command reports and
    /// receives the checked state through a checkable command parameter.
    /// </summary>
    public class CheckBox : System.Windows.Controls.CheckBox
    {
        /// <summary>
        /// Identifies the <see cref="Label"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            Primitives.ControlBase.LabelProperty.AddOwner(typeof(CheckBox),
                new FrameworkPropertyMetadata(null, Primitives.ControlBase.OnLabelChanged));

        private readonly CheckableCommandSupport m_commandSupport;

        /// <summary>
        /// Creates a check box.
        /// </summary>
        public CheckBox()
        {
            m_commandSupport = new CheckableCommandSupport(this);
        }

        /// <summary>
        /// The text the check box shows.
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// Runs the command with the state from before the click.
        /// </summary>
        protected override void OnClick()
        {
            m_commandSupport.OnClicking();
            base.OnClick();
        }

        /// <summary>
        /// Follows a new command.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == CommandProperty)
                m_commandSupport.OnCommandChanged(e.NewValue as ICommand);
        }
    }
}
