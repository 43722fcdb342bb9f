// Stand-in for Telerik UI for WPF: the colour editor's text-to-colour conversion.
using System.Windows.Media;

namespace Telerik.Windows.Controls.ColorEditor
{
    /// <summary>
    /// Converts colour texts.
    /// </summary>
    public static class ColorConverter
    {
        /// <summary>
        /// The colour a text names: a known colour name or a #RGB, #ARGB, #RRGGBB or #AARRGGBB
        /// value. Throws FormatException for any other text.
        /// </summary>
        public static Color ColorFromString(string value)
        {
            return (Color)System.Windows.Media.ColorConverter.ConvertFromString(value);
        }
    }
}
