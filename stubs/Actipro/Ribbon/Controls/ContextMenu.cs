// Stand-in for Actipro's ribbon control library: the ribbon context menu.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A context menu that holds ribbon menus; a WPF context menu.
    /// </summary>
    public class ContextMenu : System.Windows.Controls.ContextMenu
    {
    }
}
