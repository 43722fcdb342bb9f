using System;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The format of one kind of cell (value, total, label, ...) of a row format. Unset parts keep
    /// the grid's own settings: a null brush, font, alignment or thickness, an empty symbol, a NaN
    /// font size and -1 decimal digits. Brushes, font and thickness are kept in text form (the
    /// <c>...Serialize</c> properties) so that the format can be serialized and sent.
    /// </summary>
    [Serializable]
    public class CellFormat
    {
        [NonSerialized]
        private Brush _background;
        [NonSerialized]
        private Brush _foreground;
        [NonSerialized]
        private Brush _border;
        [NonSerialized]
        private FontFamily _fontFamily;

        private string _backgroundSerialize;
        private string _foregroundSerialize;
        private string _borderSerialize;
        private string _fontFamilySerialize;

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
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush Background
        {
            get { return _background ?? (_background = BrushText.FromText(_backgroundSerialize)); }
            set { _background = value; _backgroundSerialize = BrushText.ToText(value); }
        }

        /// <summary>
        /// Text brush.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush Foreground
        {
            get { return _foreground ?? (_foreground = BrushText.FromText(_foregroundSerialize)); }
            set { _foreground = value; _foregroundSerialize = BrushText.ToText(value); }
        }

        /// <summary>
        /// Border brush.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush Border
        {
            get { return _border ?? (_border = BrushText.FromText(_borderSerialize)); }
            set { _border = value; _borderSerialize = BrushText.ToText(value); }
        }

        /// <summary>
        /// Font family.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FontFamily FontFamily
        {
            get
            {
                if (_fontFamily == null && !string.IsNullOrEmpty(_fontFamilySerialize))
                {
                    _fontFamily = new FontFamily(_fontFamilySerialize);
                }
                return _fontFamily;
            }
            set
            {
                _fontFamily = value;
                _fontFamilySerialize = value == null ? null : value.Source;
            }
        }

        /// <summary>
        /// The background as text (a colour or XAML); null when unset.
        /// </summary>
        public string BackgroundSerialize
        {
            get { return _backgroundSerialize; }
            set { _backgroundSerialize = value; _background = null; }
        }

        /// <summary>
        /// The text brush as text (a colour or XAML); null when unset.
        /// </summary>
        public string ForegroundSerialize
        {
            get { return _foregroundSerialize; }
            set { _foregroundSerialize = value; _foreground = null; }
        }

        /// <summary>
        /// The border brush as text (a colour or XAML); null when unset.
        /// </summary>
        public string BorderSerialize
        {
            get { return _borderSerialize; }
            set { _borderSerialize = value; _border = null; }
        }

        /// <summary>
        /// The font family name; null when unset.
        /// </summary>
        public string FontFamilySerialize
        {
            get { return _fontFamilySerialize; }
            set { _fontFamilySerialize = value; _fontFamily = null; }
        }

        /// <summary>
        /// Border thickness.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Thickness? BorderThickness
        {
            get { return ThicknessFromText(BorderThicknessSerialize); }
            set { BorderThicknessSerialize = value == null ? null : ThicknessToText(value.Value); }
        }

        /// <summary>
        /// The border thickness as text ("left,top,right,bottom"); null when unset.
        /// </summary>
        public string BorderThicknessSerialize { get; set; }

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
            return BorderSerialize != null || BorderThicknessSerialize != null;
        }

        /// <summary>
        /// True when the format changes nothing.
        /// </summary>
        public bool IsEmpty()
        {
            return BackgroundSerialize == null && ForegroundSerialize == null && !HasBorder() && FontFamilySerialize == null
                && double.IsNaN(FontSize) && !IsBold && !IsItalic && TextAlignment == null && DecDigits < 0
                && !FormatNegativeNumbersWithParentheses && !HasPreOrPost();
        }

        private static string ThicknessToText(Thickness thickness)
        {
            return string.Join(",", new[] { thickness.Left, thickness.Top, thickness.Right, thickness.Bottom }
                .Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }

        private static Thickness? ThicknessFromText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            var parts = text.Split(',');
            var values = new double[4];
            for (int i = 0; i < 4; i++)
            {
                values[i] = double.Parse(parts[Math.Min(i, parts.Length - 1)], CultureInfo.InvariantCulture);
            }
            return new Thickness(values[0], values[1], values[2], values[3]);
        }
    }
}
