/*
 * A serializable set of button formatting settings layered on
 * BoardClickableControlConfigurationProperties. Font family, style, weight and foreground are each
 * kept twice: as an object in a [NonSerialized] field and as a name string in a serialized field.
 * Getters pass the cached object by ref, the target type, the stored name and a default name
 * string to the base GetPropertyValue. Setters pass both fields to SetPropertyValue along with the
 * property name. Font size is a plain double, serialized directly, and GetDefaultBackground
 * supplies a fixed color string.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Media.Animation;
using BoardSharedStructures;
using BoardUtilities;
using BoardClientLibrary;
using BoardUILibrary;

namespace BoardToolbox.Controls
{
    [Serializable()]
    public class ButtonControlConfigurationProperties : BoardClickableControlConfigurationProperties
    {
        #region Variabili

        /// <summary>
        /// Only the name string beside this field is serialized, so after deserialization this
        /// cache field is null.
        /// </summary>
        [NonSerialized()]
        private object _fontFamily;
        private string _fontFamilyName;
        /// <summary>
        /// Stored as a plain double that serializes directly, with no name conversion; 11 applies
        /// until it is set.
        /// </summary>
        private double _fontSize = 11;
        [NonSerialized()]
        private object _fontStyle;
        private string _fontStyleName;
        [NonSerialized()]
        private object _fontWeight;
        private string _fontWeightName;
        [NonSerialized()]
        private object _foreground;
        private string _foregroundName;

        #region Default

        private string _defaultFontFamily = "Tahoma";
        /// <summary>
        /// Defaults are kept as the ToString form of the WPF values, the same string form as the
        /// stored names. For example, Brushes.Black below becomes "#FF000000".
        /// </summary>
        private string _defaultFontStyle = System.Windows.FontStyles.Normal.ToString();
        private string _defaultFontWeight = System.Windows.FontWeights.Normal.ToString();
        private string _defaultForeground = System.Windows.Media.Brushes.Black.ToString();
        private string _defaultBorderBrush = System.Windows.Media.Brushes.Gray.ToString();

        #endregion

        #endregion

        #region Proprietà

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public System.Windows.Media.FontFamily FontFamily
        {
            // The cache is passed by ref, so the base call can store a built FontFamily in it. The
            // cast assumes GetPropertyValue returns that type.
            get { return (System.Windows.Media.FontFamily)GetPropertyValue(ref _fontFamily, typeof(System.Windows.Media.FontFamily), _fontFamilyName, _defaultFontFamily); }
            // Both the cache and the name field are passed by ref, so the base setter can update
            // the object and its serialized name together.
            set { SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public double FontSize
        {
            get { return _fontSize; }
            // Unlike the other setters, this one assigns the field directly and raises the
            // "FontSize" notification itself.
            set { _fontSize = value; NotifyPropertyChanged("FontSize"); }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle FontStyle
        {
            get { return (FontStyle)GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle); }
            set { SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle"); }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight FontWeight
        {
            get { return (FontWeight)GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight); }
            set { SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public System.Windows.Media.Brush Foreground
        {
            // With no stored name, the default passed is the string form of a black brush.
            get { return (System.Windows.Media.Brush)GetPropertyValue(ref _foreground, typeof(System.Windows.Media.Brush), _foregroundName, _defaultForeground); }
            set { SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground"); }
        }

        #endregion

        #region Costruttori

        #endregion

        #region Metodi

        protected override string GetDefaultBackground()
        {
            // An opaque ARGB hex string (FF alpha) that overrides the base default background for
            // buttons.
            return "#FFA4C3EB";
        }

        #endregion
    }
}
