using BoardUtilities.Globalization;

namespace BoardUILibrary
{
    /// <summary>
    /// The layer over a chart that lights up while something is dragged over it.
    /// </summary>
    public class ChartDropOverlay : DropOverlay
    {
        /// <summary>
        /// Creates the layer.
        /// </summary>
        public ChartDropOverlay()
            : base(Localize.Me("Drop here to add it to the chart"))
        {
        }
    }
}
