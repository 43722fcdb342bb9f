using System;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// The colours a value gives a control through its alert: the background and the text brush;
    /// either may be missing.
    /// </summary>
    public class ColorCoding
    {
        /// <summary>
        /// Creates the colours of a value.
        /// </summary>
        public ColorCoding(Brush backColor, Brush textColor)
        {
            BackColor = backColor;
            TextColor = textColor;
        }

        /// <summary>
        /// The background; null keeps the control's.
        /// </summary>
        public Brush BackColor { get; private set; }

        /// <summary>
        /// The text brush; null keeps the control's.
        /// </summary>
        public Brush TextColor { get; private set; }
    }
}
