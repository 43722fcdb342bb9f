// Stand-in for Actipro's ribbon control library: the ribbon button.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon button: a WPF button that shows its label and raises the ribbon Click event.
    /// </summary>
    public class Button : Primitives.ButtonBase
    {
    }
}
