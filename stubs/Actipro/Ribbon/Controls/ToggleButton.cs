// Stand-in for Actipro's ribbon control library: the ribbon toggle button.
using System.Windows;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon toggle button: a WPF toggle button that shows its label, and whose command reports and
    /// receives the checked state through a checkable command parameter.
    /// </summary>
    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        /// <summary>
        /// Identifies the <see cref="Label"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            Primitives.ControlBase.LabelProperty.AddOwner(typeof(ToggleButton),
                new FrameworkPropertyMetadata(null, Primitives.ControlBase.OnLabelChanged));

        private readonly CheckableCommandSupport m_commandSupport;

        /// <summary>
        /// Creates a toggle button.
        /// </summary>
        public ToggleButton()
        {
            m_commandSupport = new CheckableCommandSupport(this);
        }

        /// <summary>
        /// The text the toggle button shows.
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
