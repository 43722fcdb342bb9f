// Stand-in for Actipro's ribbon control library: the base of the ribbon buttons that can show a
// checked state.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>
    /// The base of the ribbon buttons that can be checked. The checked state is the WPF toggle
    /// button's own property, so it is the same on every ribbon control that has one.
    /// </summary>
    public class ButtonBase : ControlBase
    {
        /// <summary>
        /// Identifies the checked state of a ribbon button.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty.AddOwner(typeof(ButtonBase));
    }
}
