// Stand-in for Actipro's ribbon control library: the parameter that a checkable ribbon control
// passes to its command.
namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// The parameter of a command run by a control that can be checked. When the command is
    /// queried, a handler that knows the state sets <see cref="IsChecked"/> and
    /// <see cref="Handled"/>, and the control shows that state; when it runs, <see cref="IsChecked"/>
    /// holds the state of the control before the click.
    /// </summary>
    public interface ICheckableCommandParameter
    {
        /// <summary>
        /// Whether a handler has filled in the state.
        /// </summary>
        bool Handled { get; set; }

        /// <summary>
        /// The checked state; null when it is undetermined.
        /// </summary>
        bool? IsChecked { get; set; }
    }
}
