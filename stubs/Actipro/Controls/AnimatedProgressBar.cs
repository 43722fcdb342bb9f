// Stand-in for Actipro's shared WPF library: its progress bar, which animates value changes.
namespace ActiproSoftware.Windows.Controls
{
    /// <summary>
    /// A progress bar; the stand-in shows its value as the WPF progress bar does, without
    /// animation.
    /// </summary>
    public class AnimatedProgressBar : System.Windows.Controls.ProgressBar
    {
    }
}
