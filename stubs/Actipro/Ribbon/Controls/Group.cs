// Stand-in for Actipro's ribbon control library: the ribbon group.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A group of ribbon items; a WPF group box around its content.
    /// </summary>
    public class Group : System.Windows.Controls.GroupBox
    {
    }
}
