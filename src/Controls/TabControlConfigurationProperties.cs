/*
 * Holds the tab control's formatting settings. Each font and brush setting keeps a non-serialized
 * object field next to a serialized string name, and both are passed with a type and a default
 * string to the base GetPropertyValue and SetPropertyValue helpers. FontSize is a plain double
 * instead. The Foreground and TabForeground setters each write both settings, so setting either
 * one gives the two the same brush.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Class that represents all serializable configuration properties of BoardTabControl
    /// </summary>
    [Serializable]
    public class TabControlConfigurationProperties : ControlConfigurationProperties
    {
        /// <summary>
        /// Default strings passed to GetPropertyValue for the font settings.
        /// </summary>
        private const string _defaultFontFamily = "Calibri";
        private const string _defaultFontStyle = "Normal";
        private const string _defaultFontWeight = "Normal";

        /// <summary>
        /// Only the string name fields are serialized; the object fields are skipped, and each
        /// getter passes its name field in alongside the object field.
        /// </summary>
        [NonSerialized]
        private object _fontFamily;
        private string _fontFamilyName;

        [NonSerialized]
        private object _fontStyle;
        private string _fontStyleName;

        [NonSerialized]
        private object _fontWeight;
        private string _fontWeightName;

        [NonSerialized]
        private object _foreground;
        private string _foregroundName;

        [NonSerialized]
        private object _TabBackground;
        private string _TabBackgroundName;

        [NonSerialized]
        private object _TabForeground;
        private string _TabForegroundName;

        /// <summary>
        /// tab control does not have border by default, override
        /// </summary>
        /// <returns></returns>
        protected override string GetDefaultBorder()
        {
            // Returns a fixed ARGB color string in place of the base default border.
            return "#FF595959";
        }
        
        [IsFormattingSetting()]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FontFamily FontFamily
        {
            get { return (FontFamily) GetPropertyValue(ref _fontFamily, typeof(FontFamily), _fontFamilyName, _defaultFontFamily); }
            set { SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily"); }
        }

        /// <summary>
        /// Held directly as a double without the object and name pair the other settings use; its
        /// default is 11.
        /// </summary>
        private double _fontSize = 11;

        /// <summary>
        /// The font size.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Content)]
        [IsFormattingSetting()]
        public double FontSize
        {
            //use fields for better performance if property is accessed frequently
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }

        [IsFormattingSetting()]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FontStyle FontStyle
        {
            get { return (FontStyle) GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle); }
            set { SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle"); }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Content)]
        [IsFormattingSetting()]
        public FontWeight FontWeight
        {
            get { return (FontWeight) GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight); }
            set { SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight"); }
        }

        /// <summary>
        /// String form of the black brush, passed as the Foreground default.
        /// </summary>
        private readonly String _defaultForeground = System.Windows.Media.Brushes.Black.ToString();
        

        //setting the global foreground also sets the tab foreground
        [IsFormattingSetting()]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Brush Foreground
        {
            get { return (Brush) GetPropertyValue(ref _foreground, typeof(Brush), _foregroundName, _defaultForeground); }
            set
            {
                // The tab foreground is written first, then the main foreground, with the same
                // brush, so the two agree after any set.
                SetPropertyValue(ref _TabForeground, ref _TabForegroundName, value, "TabForeground");
                SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground");
            }
        }

        [IsFormattingSetting()]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Brush TabBackground
        {
            // Tab background and tab foreground defaults are written inline as ARGB strings rather
            // than as named constants.
            get { return (Brush) GetPropertyValue(ref _TabBackground, typeof(Brush), _TabBackgroundName, "#FFE0EEF4"); }
            set { SetPropertyValue(ref _TabBackground, ref _TabBackgroundName, value, "TabBackground"); }
        }

        [IsFormattingSetting()]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Brush TabForeground
        {
            get { return (Brush) GetPropertyValue(ref _TabForeground, typeof(Brush), _TabForegroundName, "#FF000000"); }
            set
            {
                // Mirrors the Foreground setter in reverse order: the main foreground first, then
                // the tab foreground.
                SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground");
                SetPropertyValue(ref _TabForeground, ref _TabForegroundName, value, "TabForeground");
            }
        }
    }
}
