using System;
using System.Windows;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// The format of one kind of cell (value, total, header, ...) of a row format. Unset parts keep
    /// the grid's own settings: a null brush, alignment or thickness, an empty symbol, a NaN font
    /// size and -1 decimal digits.
    /// </summary>
    [Serializable]
    public class CellFormat
    {
        /// <summary>
        /// Creates a format that changes nothing.
        /// </summary>
        public CellFormat()
        {
            FontSize = double.NaN;
            DecDigits = -1;
        }

        /// <summary>
        /// Background brush.
        /// </summary>
        public Brush Background { get; set; }

        /// <summary>
        /// Text brush.
        /// </summary>
        public Brush Foreground { get; set; }

        /// <summary>
        /// Border brush.
        /// </summary>
        public Brush Border { get; set; }

        /// <summary>
        /// Border thickness.
        /// </summary>
        public Thickness? BorderThickness { get; set; }

        /// <summary>
        /// Font family.
        /// </summary>
        public FontFamily FontFamily { get; set; }

        /// <summary>
        /// Font size.
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// Bold text.
        /// </summary>
        public bool IsBold { get; set; }

        /// <summary>
        /// Italic text.
        /// </summary>
        public bool IsItalic { get; set; }

        /// <summary>
        /// Text alignment.
        /// </summary>
        public TextAlignment? TextAlignment { get; set; }

        /// <summary>
        /// Decimal digits of numbers.
        /// </summary>
        public int DecDigits { get; set; }

        /// <summary>
        /// Negative numbers are written in parentheses instead of with a minus sign.
        /// </summary>
        public bool FormatNegativeNumbersWithParentheses { get; set; }

        /// <summary>
        /// Text written before the value.
        /// </summary>
        public string PreSymbol { get; set; }

        /// <summary>
        /// Text written after the value.
        /// </summary>
        public string PostSymbol { get; set; }

        /// <summary>
        /// True when the format sets a font other than the given one: another family, another
        /// size, bold or italic.
        /// </summary>
        public bool HasCustomFont(FontFamily fontFamily, double fontSize)
        {
            return (FontFamily != null && !Equals(FontFamily, fontFamily))
                || (!double.IsNaN(FontSize) && FontSize != fontSize)
                || IsBold
                || IsItalic;
        }

        /// <summary>
        /// True when the format's font can make a row taller than the given font does: another
        /// family or a bigger size.
        /// </summary>
        public bool ShouldMeasureHeight(FontFamily fontFamily, double fontSize)
        {
            return (FontFamily != null && !Equals(FontFamily, fontFamily))
                || (!double.IsNaN(FontSize) && FontSize > fontSize);
        }

        /// <summary>
        /// True when the format writes text before or after the value.
        /// </summary>
        public bool HasPreOrPost()
        {
            return !string.IsNullOrEmpty(PreSymbol) || !string.IsNullOrEmpty(PostSymbol);
        }

        /// <summary>
        /// True when the format sets a border colour or thickness.
        /// </summary>
        public bool HasBorder()
        {
            return Border != null || BorderThickness != null;
        }
    }
}
