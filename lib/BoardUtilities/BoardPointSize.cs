using System;

namespace BoardUtilities
{
    /// <summary>
    /// Position (left, top) and size of a part of a control, in pixels.
    /// </summary>
    [Serializable]
    public class BoardPointSize
    {
        /// <summary>
        /// Left offset.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Top offset.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Height.
        /// </summary>
        public double Height { get; set; }
    }
}
