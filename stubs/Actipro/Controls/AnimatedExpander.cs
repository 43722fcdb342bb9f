// Stand-in for Actipro's shared WPF library: its expander, which animates its content in and out.
namespace ActiproSoftware.Windows.Controls
{
    /// <summary>
    /// An expander; the stand-in shows and hides its content as the WPF expander does, without
    /// animation.
    /// </summary>
    public class AnimatedExpander : System.Windows.Controls.Expander
    {
    }
}
