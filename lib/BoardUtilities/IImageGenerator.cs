using System;
using System.Windows.Media;

namespace BoardUtilities
{
    /// <summary>
    /// A control that can render itself as an image, for printing and thumbnails.
    /// </summary>
    public interface IImageGenerator
    {
        /// <summary>
        /// Renders the control at the given resolution (dots per inch).
        /// </summary>
        ImageSource GenerateImage(double dpix, double dpiy);
    }
}
