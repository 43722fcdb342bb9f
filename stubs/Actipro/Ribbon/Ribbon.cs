// Stand-in for Actipro's ribbon control library: the ribbon itself, used as the owner type of
// the ribbon commands.
namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>
    /// The ribbon; the commands of the configurators name it as their owner type.
    /// </summary>
    public class Ribbon : System.Windows.Controls.Control
    {
    }
}
