// Stand-in for Actipro's ribbon control library: the parameter of a command whose value is a
// font family.
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// The parameter of a command run by a control that picks a font family.
    /// </summary>
    public class FontFamilyValueCommandParameter : ValueCommandParameter<FontFamily>
    {
    }
}
