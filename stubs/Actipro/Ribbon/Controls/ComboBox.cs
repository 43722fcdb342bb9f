// Stand-in for Actipro's ribbon control library: the ribbon combo box.
using System.Windows;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon combo box: a WPF combo box with a label, whose command runs with the item the user
    /// picks and can report the item to select.
    /// </summary>
    public class ComboBox : Primitives.CommandComboBoxBase
    {
        /// <summary>
        /// Identifies the <see cref="Label"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            Primitives.ControlBase.LabelProperty.AddOwner(typeof(ComboBox));

        /// <summary>
        /// The text that names the combo box.
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// Takes label and tooltip from a new ribbon command, then follows it.
        /// </summary>
        protected override void OnCommandChanged(ICommand command)
        {
            Primitives.ControlBase.TakeTextFromCommand(this, LabelProperty, command);
            base.OnCommandChanged(command);
        }
    }
}
