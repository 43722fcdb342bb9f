// Stand-in for Telerik UI for WPF: the theme attached property and the themes that src names.
using System.Windows;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Holds the theme chosen for an element as an attached property.
    /// </summary>
    public static class StyleManager
    {
        /// <summary>
        /// The theme of an element; null means the default look.
        /// </summary>
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached(
            "Theme", typeof(Theme), typeof(StyleManager), new PropertyMetadata(null));

        /// <summary>
        /// Sets the theme of the element.
        /// </summary>
        public static void SetTheme(DependencyObject element, Theme theme)
        {
            element.SetValue(ThemeProperty, theme);
        }
    }

    /// <summary>
    /// A named look for the controls.
    /// </summary>
    public abstract class Theme
    {
    }

    /// <summary>
    /// The theme with transparent backgrounds.
    /// </summary>
    public class TransparentTheme : Theme
    {
    }
}
