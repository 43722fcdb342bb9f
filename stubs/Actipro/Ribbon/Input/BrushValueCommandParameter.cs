// Stand-in for Actipro's ribbon control library: the parameter of a command whose value is a
// brush.
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// The parameter of a command run by a control that picks a brush.
    /// </summary>
    public class BrushValueCommandParameter : ValueCommandParameter<Brush>
    {
    }
}
