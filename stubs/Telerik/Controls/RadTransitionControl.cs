// Stand-in for Telerik UI for WPF: the transition control. It shows its content; no transition
// animation is played.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Shows one content at a time.
    /// </summary>
    public class RadTransitionControl : ContentControl
    {
    }
}
