// Stand-in for Telerik UI for WPF: the heat map definitions (how data is laid out in rows and
// columns).
using System.Windows;

namespace Telerik.Windows.Controls.HeatMap
{
    /// <summary>
    /// Says how a heat map lays its data out in rows and columns.
    /// </summary>
    public abstract class HeatMapDefinition : DependencyObject
    {
    }

    /// <summary>
    /// A definition whose items are the rows of the heat map.
    /// </summary>
    public class HorizontalDefinition : HeatMapDefinition
    {
    }
}
