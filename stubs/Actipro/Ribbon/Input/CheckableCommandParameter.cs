// Stand-in for Actipro's ribbon control library: the parameter that a checkable ribbon control
// passes to its command.
namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// The parameter of a command run by a control that can be checked.
    /// </summary>
    public class CheckableCommandParameter : ICheckableCommandParameter
    {
        /// <summary>
        /// Whether a handler has filled in the state.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// The checked state; null when it is undetermined.
        /// </summary>
        public bool? IsChecked { get; set; }
    }
}
