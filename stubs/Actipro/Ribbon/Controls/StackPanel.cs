// Stand-in for Actipro's ribbon control library: the panel that stacks items inside a ribbon
// group.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A panel that stacks the items of a ribbon group; a WPF stack panel.
    /// </summary>
    public class StackPanel : System.Windows.Controls.StackPanel
    {
    }
}
