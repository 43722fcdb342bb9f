/*
 * Measures text laid out in Segoe UI Light at size 12, left to right, in the current UI culture;
 * GetMinimumHeight reports the height of a single line holding M.
 */
using System.Windows;
using System.Windows.Media;
namespace BoardToolbox.Controls
{
    public static class TextHelper
    {
        public static double GetMinimumHeight()
        {
            return MeasureString("M").Height;
        }
        public static Size MeasureString(string candidate)
        {
            var fw = new System.Windows.Media.FormattedText(candidate
                                                            , System.Globalization.CultureInfo.CurrentUICulture
                                                            , FlowDirection.LeftToRight
                                                            , new Typeface("segoe ui light")
                                                            , 12.0
                                                            , Brushes.Black
                                                           );
            // FormattedText.Width leaves out trailing whitespace, so "a " measures as wide as "a".
            return new Size(fw.Width, fw.Height);
        }
    }
}
