// Stand-in for Actipro's ribbon control library: the window that hosts ribbon content.
namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>
    /// A window that hosts ribbon content; a plain WPF window.
    /// </summary>
    public class RibbonWindow : System.Windows.Window
    {
        /// <summary>
        /// Gives the window a new outer size.
        /// </summary>
        /// <param name="width">The new width.</param>
        /// <param name="height">The new height.</param>
        public void SetSize(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }
    }
}
