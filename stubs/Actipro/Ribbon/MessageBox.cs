// Stand-in for Actipro's ribbon control library: its message box, which the toolbox names in an
// alias only.
namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>
    /// The ribbon's message box. The toolbox shows its messages through its own message box, so
    /// this one offers nothing.
    /// </summary>
    public static class MessageBox
    {
    }
}
