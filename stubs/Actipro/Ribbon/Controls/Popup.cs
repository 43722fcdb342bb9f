// Stand-in for Actipro's ribbon control library: the ribbon popup.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A popup of the ribbon; a WPF popup.
    /// </summary>
    public class Popup : System.Windows.Controls.Primitives.Popup
    {
    }
}
