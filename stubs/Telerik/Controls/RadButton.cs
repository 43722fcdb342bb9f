// Stand-in for Telerik UI for WPF: the button.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A button; it behaves as the WPF one.
    /// </summary>
    public class RadButton : Button
    {
    }
}
