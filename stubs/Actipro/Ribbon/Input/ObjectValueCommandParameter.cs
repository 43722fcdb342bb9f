// Stand-in for Actipro's ribbon control library: the parameter of a command whose value may be
// any object.
namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// The parameter of a command run by a control that picks an object, such as an item of a
    /// gallery or of a combo box.
    /// </summary>
    public class ObjectValueCommandParameter : ValueCommandParameter<object>
    {
    }
}
