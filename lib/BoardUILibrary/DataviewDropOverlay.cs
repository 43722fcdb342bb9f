using BoardUtilities.Globalization;

namespace BoardUILibrary
{
    /// <summary>
    /// The layer over a data view that lights up while something is dragged over it.
    /// </summary>
    public class DataviewDropOverlay : DropOverlay
    {
        /// <summary>
        /// Creates the layer.
        /// </summary>
        public DataviewDropOverlay()
            : base(Localize.Me("Drop here to add it to the data view"))
        {
        }
    }
}
