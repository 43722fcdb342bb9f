/*
 * Holds the stored appearance settings of a cockpit gauge control. Most settings are kept as a
 * pair: an object field marked NonSerialized and a string field, so only the string survives
 * serialization. Each getter passes the cached object, the target type, the stored string and a
 * default written as text to GetPropertyValue, then casts the result. Each setter passes the value
 * and the property's name to SetPropertyValue. FontSize and EnableAlertsDesaturation skip this and
 * keep a typed field that is serialized directly, raising NotifyPropertyChanged themselves.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using BoardSharedStructures;
using BoardUtilities;
using System.Windows.Resources;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Binary serialization through [Serializable] writes every field not marked NonSerialized.
    /// That includes the name strings, the default strings, _fontSize and
    /// _enableAlertsDesaturation, but none of the object caches.
    /// </summary>
    [Serializable]
    public class CockpitControlConfigurationProperties : ControlConfigurationProperties
    {
        /// <summary>
        /// The object field holds the typed value in memory and is never serialized, while the
        /// paired string field is what persists. Both are handed by ref to the base helpers, which
        /// can therefore update them.
        /// </summary>
        [NonSerialized]
        private object _gaugeSize;
        private string _gaugeSizeName;      // name of gauge size state

        [NonSerialized]
        private object _gaugeType;
        private string _gaugeTypeName;      // name of gauge style state

        [NonSerialized]
        private object _reverse;
        private string _reverseName;      // name of gauge reverse state

        [NonSerialized]
        private object _autoArrange;
        private string _autoArrangeName;      // name of gauge auto arrange state

        [NonSerialized]
        private object _sameSize;
        private string _sameSizeName;      // name of gauge sameSize state

        [NonSerialized]
        private object _scaleMax;
        private string _scaleMaxName;      // name of gauge scale max state

        [NonSerialized]
        private object _scaleMin;
        private string _scaleMinName;      // name of gauge scale min state

        [NonSerialized]
        private object _fontFamily;
        private string _fontFamilyName;

        [NonSerialized]
        private object _fontStyle;
        private string _fontStyleName;

        [NonSerialized]
        private object _fontWeight;
        private string _fontWeightName;

        #region Keep ratio
        [NonSerialized]
        private object _KeepRatio;
        private string _KeepRatioName;      // name of KeepRatio state
        #endregion Keep ratio

        #region Stretch canvas
        [NonSerialized]
        private object _StretchCanvas;
        private string _StretchCanvasName;      // name of StretchCanvas state
        #endregion Stretch canvas

        #region Disable background filling
        [NonSerialized]
        private object _DisableBackgroundFilling;
        private string _DisableBackgroundFillingName;      // name of DisableBackgroundFilling state
        #endregion Disable background filling

        [NonSerialized]
        private object _foreground;
        private string _foregroundName;

        [NonSerialized]
        private object _gaugeBrush;
        private string _gaugeBrushName;      // name of gauge brush state

        /// <summary>
        /// This is a plain typed field with no string pair, so it is serialized as a double and
        /// starts at 12.
        /// </summary>
        private double _fontSize = 12;

        #region DEFAULT VALUES
        /// <summary>
        /// Defaults are kept as text and passed together with the target type, for example "100"
        /// for the Int32 GaugeSize and "Standard" for GaugeType.
        /// </summary>
        private string _defaultGaugeSize                = "100";
        private string _defaultGaugeType                = "Standard";
        private string _defaultReverse                  = "false";
        private string _defaultAutoArrange              = "false";
        private string _defaultKeepRatio                = "false";
        private string _defaultSameSize                 = "true";
        private string _defaultScaleMax                 = "1";
        private string _defaultScaleMin                 = "0";
        private string _defaultFontFamily               = "Tahoma";
        private string _defaultFontStyle                = "Normal";
        private string _defaultFontWeight               = "Normal";
        /// <summary>
        /// Brush defaults are stored as the ToString form of a WPF brush, the same textual form
        /// used by the background default below.
        /// </summary>
        private string _defaultForeground               = Brushes.Black.ToString();
        private string _defaultBorderBrush              = Brushes.Gray.ToString();
        #endregion

        /// <summary>
        /// This is a plain field serialized directly, starting at false.
        /// </summary>
        private bool _enableAlertsDesaturation = false;


        #region STRETCH CANVAS
        /// <summary>
        /// This property uses the literal "false" as its default rather than a field from the
        /// defaults region. That literal agrees with DefaultValue(false), and the two should be
        /// changed together.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue(false)]

        public bool StretchCanvas
        {
            get
            {   
                // If GetPropertyValue returns anything other than a boxed bool, the unboxing cast
                // throws InvalidCastException.
                return (bool)GetPropertyValue(ref _StretchCanvas, typeof(bool), _StretchCanvasName, "false");
            }
            set
            {
                // The last argument is the property's own name as a string, so it must be kept in
                // step if the property is renamed.
                SetPropertyValue(ref _StretchCanvas, ref _StretchCanvasName, value, "StretchCanvas");
            }
        }
        #endregion
        #region DISABLE BACKGROUND FILLING
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue(false)]
        [IsFormattingSetting]

        public bool DisableBackgroundFilling
        {
            get
            {
                return (bool)GetPropertyValue(ref _DisableBackgroundFilling, typeof(bool), _DisableBackgroundFillingName, "false");
            }
            set
            {
                SetPropertyValue(ref _DisableBackgroundFilling, ref _DisableBackgroundFillingName, value, "DisableBackgroundFilling");
            }
        }
        #endregion

        #region KEEP RATIO
        /// <summary>
        /// Unlike StretchCanvas, the default comes from _defaultKeepRatio ("false"), which matches
        /// DefaultValue(false).
        /// </summary>
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]

        public bool KeepRatio
        {
            get
            {
                return (bool)GetPropertyValue(ref _KeepRatio, typeof(bool), _KeepRatioName, _defaultKeepRatio);
            }
            set
            {
                SetPropertyValue(ref _KeepRatio, ref _KeepRatioName, value, "KeepRatio");
            }
        }
        #endregion KEEP RATIO

        #region GAUGE SIZE
        /// <summary>
        /// There is no DefaultValue attribute here. The text default is _defaultGaugeSize, which is
        /// "100".
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public Int32 GaugeSize
        {
            get
            {
                // The cast unboxes, so the helper's result must be a boxed Int32 and not, for
                // example, a long or a string.
                return (Int32)GetPropertyValue(ref _gaugeSize, typeof(Int32), _gaugeSizeName, _defaultGaugeSize);
            }
            set
            {
                SetPropertyValue(ref _gaugeSize, ref _gaugeSizeName, value, "GaugeSize");
            }
        }
        #endregion GAUGE SIZE

        #region GAUGE TYPE
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GaugeType GaugeType
        {
            get
            {
                return (GaugeType)GetPropertyValue(ref _gaugeType, typeof(GaugeType), _gaugeTypeName, _defaultGaugeType);
            }
            set
            {
                SetPropertyValue(ref _gaugeType, ref _gaugeTypeName, value, "GaugeType");
            }
        }
        #endregion GAUGE TYPE

        #region REVERSE
        /// <summary>
        /// The Obsolete attribute makes any compiled use of this property produce a warning, and
        /// Hidden stops designer serialization from writing it. The pair mechanism still reads and
        /// stores it like the others, with the default "false".
        /// </summary>
        [Obsolete("Usa la property del blocco!")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean Reverse
        {
            get
            {
                return (Boolean)GetPropertyValue(ref _reverse, typeof(Boolean), _reverseName, _defaultReverse);
            }
            set
            {
                SetPropertyValue(ref _reverse, ref _reverseName, value, "Reverse");
            }
        }
        #endregion REVERSE

        #region AutoArrange
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue(false)]
        public Boolean AutoArrange
        {
            get
            {
                return (Boolean)GetPropertyValue(ref _autoArrange, typeof(Boolean), _autoArrangeName, _defaultAutoArrange);
            }
            set
            {
                SetPropertyValue(ref _autoArrange, ref _autoArrangeName, value, "AutoArrange");
            }
        }
        #endregion AutoArrange

        #region SAME SIZE
        /// <summary>
        /// The default is true, both in DefaultValue and in _defaultSameSize ("true"), making this
        /// the only bool here that starts enabled.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue(true)]
        public bool SameSize
        {
            get
            {
                return (Boolean)GetPropertyValue(ref _sameSize, typeof(Boolean), _sameSizeName, _defaultSameSize);
            }
            set
            {
                SetPropertyValue(ref _sameSize, ref _sameSizeName, value, "SameSize");
            }
        }
        #endregion SAME SIZE

        #region MAX
        /// <summary>
        /// The scale bounds are typed as string, so typeof(string) is passed and the default "1" is
        /// returned as text. Unlike most settings here, they lack IsFormattingSetting.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string ScaleMax
        {
            get
            {
                return (string)GetPropertyValue(ref _scaleMax, typeof(string), _scaleMaxName, _defaultScaleMax);
            }
            set
            {
                SetPropertyValue(ref _scaleMax, ref _scaleMaxName, value, "ScaleMax");
            }
        }
        #endregion MAX

        #region MIN
        /// <summary>
        /// The default is "0", so with the unchanged defaults the scale runs from "0" to "1" as
        /// text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string ScaleMin
        {
            get
            {
                return (string)GetPropertyValue(ref _scaleMin, typeof(string), _scaleMinName, _defaultScaleMin);
            }
            set
            {
                SetPropertyValue(ref _scaleMin, ref _scaleMinName, value, "ScaleMin");
            }
        }
        #endregion MIN

        #region FontFamily

        /// <summary>
        /// The default font family is given as the name "Tahoma" and returned cast to FontFamily.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily FontFamily
        {
            get
            {
                return (FontFamily)GetPropertyValue(ref _fontFamily, typeof(FontFamily), _fontFamilyName, _defaultFontFamily);
            }
            set
            {
                SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily");
            }
        }
        #endregion

        #region FontSize
        /// <summary>
        /// FontSize has no name pair and no DefaultValue attribute. Its value lives only in
        /// _fontSize.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                // There is no equality check, so every assignment raises the notification, even
                // when the value is the same.
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }
        #endregion

        #region FontStyle

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public System.Windows.FontStyle FontStyle
        {
            get
            {
                // The default is "Normal" and is cast to System.Windows.FontStyle. The same
                // default text is also used for FontWeight.
                return (FontStyle)GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle);
            }
            set
            {
                SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle");
            }
        }
        #endregion

        #region FontWeight

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public System.Windows.FontWeight FontWeight
        {
            get
            {
                return (FontWeight)GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight);
            }
            set
            {
                SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight");
            }
        }
        #endregion

        #region Foreground
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush Foreground
        {
            get
            {
                // With no stored value, the default is the textual form of Brushes.Black.
                return (Brush)GetPropertyValue(ref _foreground, typeof(Brush), _foregroundName, _defaultForeground);
            }
            set
            {
                SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground");
            }
        }
        #endregion

        #region Background
        /// <summary>
        /// This overrides the base default with white's textual form, kept as a string like the
        /// other brush defaults here.
        /// </summary>
        protected override string GetDefaultBackground()
        {
            return Brushes.White.ToString();
        }
        #endregion

        #region Gauge foreground
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush GaugeBrush
        {
            get
            {
                // The default is built inline from Brushes.Transparent rather than taken from the
                // defaults region.
                return (Brush)GetPropertyValue(ref _gaugeBrush, typeof(Brush), _gaugeBrushName, Brushes.Transparent.ToString());
            }
            set
            {
                SetPropertyValue(ref _gaugeBrush, ref _gaugeBrushName, value, "GaugeBrush");
            }
        }
        #endregion

        #region EnableAlertsDesaturation
		/// <summary>
		/// Like FontSize, this setting bypasses the pair helpers: the getter returns the field and
		/// the setter notifies on every assignment.
		/// </summary>
		[IsFormattingSetting]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool EnableAlertsDesaturation 
        {
            get { return _enableAlertsDesaturation; }
            set 
            {
                _enableAlertsDesaturation = value;
                NotifyPropertyChanged("EnableAlertsDesaturation");
            }
        }
        #endregion
    }
}
