/*
 * Holds the text formatting settings of a rich-text control as a serializable configuration
 * object. Font family, style, weight and foreground are each kept as a live WPF object marked
 * NonSerialized plus a serialized string name. Each getter hands the base class's GetPropertyValue
 * the cached object, the target type, the stored name and a fallback name. Each setter passes both
 * fields to SetPropertyValue along with the property name. Font size is a plain double that is
 * stored directly.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Under [Serializable], every field not marked NonSerialized travels with the object,
    /// including the name strings, the defaults and _fontSize; the four object-typed fields are
    /// left out, so only the names carry these settings across serialization.
    /// </summary>
    [Serializable]
    public class RtfConfigurationProperties: ControlConfigurationProperties
    {
        #region Data Members

        // Text font.
        [NonSerialized]
        object _fontFamily = null;
        /// <summary>
        /// Serialized twin of _fontFamily; the getter passes it by value, while the setter receives
        /// it by reference so that both fields are written in one call.
        /// </summary>
        string _fontFamilyName = null;
        [NonSerialized]
        object _fontStyle = null;
        string _fontStyleName = null;
        [NonSerialized]
        object _fontWeight = null;
        string _fontWeightName = null;
        /// <summary>
        /// Starts at 11 and, unlike the other font settings, has no name twin or default string.
        /// </summary>
        double _fontSize = 11;
        [NonSerialized]
        object _foreground = null;
        string _foregroundName = null;

        // Defaults.
        string _defaultFontFamily = "Tahoma";
        string _defaultFontStyle = "Normal";
        string _defaultFontWeight = "Normal";
        /// <summary>
        /// Brush defaults are kept as the text from Brush.ToString(), the same string form as the
        /// other defaults, so every fallback handed to GetPropertyValue is a name rather than an
        /// object.
        /// </summary>
        string _defaultForeground = Brushes.Black.ToString();
        string _defaultBorderBrush = Brushes.Gray.ToString();

        #endregion // Data Members

        #region Constructor

        public RtfConfigurationProperties()
            : base()
        {

        }

        #endregion // Constructor

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public FontFamily FontFamily
        {
            get { return (FontFamily)base.GetPropertyValue(ref _fontFamily, typeof(FontFamily), _fontFamilyName, _defaultFontFamily); }
            set { base.SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                // The double is stored directly rather than through SetPropertyValue, so the
                // change notification is raised here by hand.
                NotifyPropertyChanged("FontSize");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public FontStyle FontStyle
        {
            get { return (FontStyle)base.GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle); }
            set { base.SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public FontWeight FontWeight
        {
            get { return (FontWeight)base.GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight); }
            set { base.SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public Brush Foreground
        {
            get { return (Brush)base.GetPropertyValue(ref _foreground, typeof(Brush), _foregroundName, _defaultForeground); }
            set { base.SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground"); }
        }

        #endregion // Properties

        #region Get Defaults

        /// <summary>
        /// Supplies light gray, in the same string form as the other defaults, as this control's
        /// border default.
        /// </summary>
        protected override string GetDefaultBorder()
        {
            return Brushes.LightGray.ToString();
        }

        #endregion // Get Defaults
    }
}
