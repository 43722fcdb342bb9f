// Stand-in for Telerik UI for WPF: the combo box.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A combo box; it behaves as the WPF one.
    /// </summary>
    public class RadComboBox : ComboBox
    {
    }
}
