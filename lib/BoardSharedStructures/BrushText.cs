using System;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// Brushes in text form, so that model objects holding them can be serialized: a solid colour
    /// as "#AARRGGBB", any other brush as XAML.
    /// </summary>
    internal static class BrushText
    {
        /// <summary>
        /// The text form of a brush; null for no brush.
        /// </summary>
        internal static string ToText(Brush brush)
        {
            if (brush == null)
            {
                return null;
            }
            var solid = brush as SolidColorBrush;
            if (solid != null && solid.Opacity == 1 && (solid.Transform == null || solid.Transform.Value.IsIdentity) && solid.RelativeTransform == null)
            {
                return solid.Color.ToString(CultureInfo.InvariantCulture);
            }
            return XamlWriter.Save(brush);
        }

        /// <summary>
        /// The brush a text form stands for, frozen; null for no text.
        /// </summary>
        internal static Brush FromText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            Brush brush;
            if (text.TrimStart().StartsWith("<", StringComparison.Ordinal))
            {
                brush = (Brush)XamlReader.Parse(text);
            }
            else
            {
                brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(text));
            }
            if (brush.CanFreeze)
            {
                brush.Freeze();
            }
            return brush;
        }
    }
}
