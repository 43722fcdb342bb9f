// Stand-in for Actipro's ribbon control library: the parameter that a value-picking ribbon
// control passes to its command.
namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// The parameter of a command run by a control that picks a value. When the command runs,
    /// <see cref="Value"/> holds the picked value and <see cref="PreviewValue"/> a value only shown
    /// for a moment; when it is queried, a handler that knows the current value puts it in
    /// <see cref="UpdatedValue"/> and sets <see cref="Handled"/>, and the control shows it.
    /// </summary>
    public interface IValueCommandParameter
    {
        /// <summary>
        /// Whether a handler has filled in the current value.
        /// </summary>
        bool Handled { get; set; }

        /// <summary>
        /// The picked value.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// The value to show for a moment without applying it; empty when there is none.
        /// </summary>
        object PreviewValue { get; }

        /// <summary>
        /// The current value that a handler reports back to the control.
        /// </summary>
        object UpdatedValue { get; set; }
    }
}
