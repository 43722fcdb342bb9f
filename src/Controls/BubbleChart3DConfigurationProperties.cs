/*
 * Holds the formatting settings of a 3D bubble chart: fonts, colors and visibility flags for
 * primary and secondary X and Y axes, the caption and the legend, plus tooltip flags and the
 * bubble color. Each font family, style, weight, brush and axis-value setting uses three fields: a
 * [NonSerialized] object for the live value, a serialized name string, and a serialized default
 * string. The getter passes all three and a target type to the base-class GetPropertyValue. The
 * setter passes the object and name by ref, with the new value and the property's name, to
 * SetPropertyValue. Font sizes and flags are plain fields that are read directly and whose setters
 * call NotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Binary serialization copies every field except the ones marked [NonSerialized]. After a
    /// round trip the live object fields are null, and only the name strings, default strings,
    /// sizes and flags come back.
    /// </summary>
    [Serializable]
    public class BubbleChart3DConfigurationProperties : ControlConfigurationProperties, INotifyPropertyChanged
    {
        #region Axis Fields and Properties

        /// <summary>
        /// Cache of the live X-axis font family. It is passed by ref to both base helpers, so
        /// either call can assign it. Serialization leaves it out.
        /// </summary>
        [NonSerialized]
        private object _axisXFontFamily;
        /// <summary>
        /// Serialized text form of the X-axis font family. GetPropertyValue reads it as the stored
        /// value, and SetPropertyValue can rewrite it through ref.
        /// </summary>
        private string _axisXFontFamilyName;
        /// <summary>
        /// Fallback string handed to GetPropertyValue with the name. It has no [NonSerialized]
        /// mark, so it is serialized along with the name.
        /// </summary>
        private string _defaultAxisXFontFamily = "Tahoma";

        /// <summary>
        /// Live X-axis font style; the same cache, name and default pattern as the font family
        /// above.
        /// </summary>
        [NonSerialized]
        private object _axisXFontStyle;
        private string _axisXFontStyleName;
        /// <summary>
        /// "Normal" is the name of FontStyles.Normal, and the getter asks for a FontStyle from this
        /// text.
        /// </summary>
        private string _defaultAxisXFontStyle = "Normal";

        [NonSerialized]
        private object _axisXFontWeight;
        private string _axisXFontWeightName;
        /// <summary>
        /// "Normal" here is the text the getter converts when it asks for a FontWeight.
        /// </summary>
        private string _defaultAxisXFontWeight = "Normal";

        [NonSerialized]
        private object _axisXForeground;
        private string _axisXForegroundName;
        /// <summary>
        /// The default is kept as the brush's string form, evaluated once per instance, rather than
        /// as a Brush. This keeps it the same kind of string as _axisXForegroundName.
        /// </summary>
        private string _defaultAxisXForeground = Brushes.Black.ToString();

        [NonSerialized]
        private object _lineAxisXColor;
        private string _lineAxisXColorName;
        /// <summary>
        /// The axis line defaults to dark gray, while the axis text defaults to black.
        /// </summary>
        private string _defaultLineAxisXColor = Brushes.DarkGray.ToString();

        /// <summary>
        /// Plain string setting routed through the same helper pair with typeof(string) as the
        /// target type, rather than stored as a direct field.
        /// </summary>
        [NonSerialized]
        private object _axisXValue;
        private string _axisXValueName;
        /// <summary>
        /// Empty by default, which agrees with the [DefaultValue("")] on AxisXValue.
        /// </summary>
        private string _defaultAxisXValue = string.Empty;

        /// <summary>
        /// Starts true, which agrees with [DefaultValue(true)] on IsAxisXVisible. The two must be
        /// kept equal by hand.
        /// </summary>
        private bool _isAxisXVisible = true;

        /// <summary>
        /// Starts true, so X labels show until they are turned off.
        /// </summary>
        private bool _isLabelXVisible = true;

        #endregion

        #region Secondary Axis Fields and properties

        /// <summary>
        /// Secondary X fields mirror the primary X ones but have no axis-value setting. Only the
        /// foreground default differs from the primary axis.
        /// </summary>
        [NonSerialized]
        private object _secondaryAxisXFontFamily;
        private string _secondaryAxisXFontFamilyName;
        /// <summary>
        /// Same font family default as the primary X axis.
        /// </summary>
        private string _defaultSecondaryAxisXFontFamily = "Tahoma";

        [NonSerialized]
        private object _secondaryAxisXFontStyle;
        private string _secondaryAxisXFontStyleName;
        /// <summary>
        /// Same style text as the other axes.
        /// </summary>
        private string _defaultSecondaryAxisXFontStyle = "Normal";

        [NonSerialized]
        private object _secondaryAxisXFontWeight;
        private string _secondaryAxisXFontWeightName;
        /// <summary>
        /// Same weight text as the other axes.
        /// </summary>
        private string _defaultSecondaryAxisXFontWeight = "Normal";

        [NonSerialized]
        private object _secondaryAxisXForeground;
        private string _secondaryAxisXForegroundName;
        /// <summary>
        /// Dark gray, where the primary X axis text defaults to black.
        /// </summary>
        private string _defaultSecondaryAxisXForeground = Brushes.DarkGray.ToString();

        [NonSerialized]
        private object _secondaryLineAxisXColor;
        private string _secondaryLineAxisXColorName;
        /// <summary>
        /// The secondary X line default is the same dark gray as the primary line.
        /// </summary>
        private string _defaultSecondaryLineAxisXColor = Brushes.DarkGray.ToString();

        /// <summary>
        /// Both secondary X flags start true, as their [DefaultValue(true)] attributes say.
        /// </summary>
        private bool _isSecondaryAxisXVisible = true;

        private bool _isSecondaryLabelXVisible = true;

        #endregion

        #region Axis Y Fields and properties

        /// <summary>
        /// Y-axis fields whose names start with a capital letter after the underscore. The Y
        /// properties below refer to them with exactly these spellings.
        /// </summary>
        [NonSerialized]
        private object _AxisYFontFamily;
        private string _AxisYFontFamilyName;
        /// <summary>
        /// Font family fallback for the Y axis.
        /// </summary>
        private string _defaultAxisYFontFamily = "Tahoma";

        [NonSerialized]
        private object _AxisYFontStyle;
        private string _AxisYFontStyleName;
        private string _defaultAxisYFontStyle = "Normal";

        [NonSerialized]
        private object _AxisYFontWeight;
        private string _AxisYFontWeightName;
        private string _defaultAxisYFontWeight = "Normal";

        [NonSerialized]
        private object _AxisYForeground;
        private string _AxisYForegroundName;
        /// <summary>
        /// The Y-axis text defaults to black, like the primary X axis.
        /// </summary>
        private string _defaultAxisYForeground = Brushes.Black.ToString();

        [NonSerialized]
        private object _lineAxisYColor;
        private string _lineAxisYColorName;
        /// <summary>
        /// The Y-axis line defaults to dark gray.
        /// </summary>
        private string _defaultLineAxisYColor = Brushes.DarkGray.ToString();

        [NonSerialized]
        private object _axisYValue;
        private string _axisYValueName;
        /// <summary>
        /// An empty Y value text by default, matching [DefaultValue("")] on AxisYValue.
        /// </summary>
        private string _defaultAxisYValue = string.Empty;

        /// <summary>
        /// The Y axis and its labels both start visible.
        /// </summary>
        private bool _isAxisYVisible = true;

        private bool _isLabelYVisible = true;

        #endregion

        #region Secondary Axis Y Fields and properties

        /// <summary>
        /// Secondary Y fields copy the secondary X layout, including the dark gray text default and
        /// no axis-value setting.
        /// </summary>
        [NonSerialized]
        private object _secondaryAxisYFontFamily;
        private string _secondaryAxisYFontFamilyName;
        private string _defaultSecondaryAxisYFontFamily = "Tahoma";

        [NonSerialized]
        private object _secondaryAxisYFontStyle;
        private string _secondaryAxisYFontStyleName;
        private string _defaultSecondaryAxisYFontStyle = "Normal";

        [NonSerialized]
        private object _secondaryAxisYFontWeight;
        private string _secondaryAxisYFontWeightName;
        private string _defaultSecondaryAxisYFontWeight = "Normal";

        [NonSerialized]
        private object _secondaryAxisYForeground;
        private string _secondaryAxisYForegroundName;
        /// <summary>
        /// Dark gray text default for the secondary Y axis.
        /// </summary>
        private string _defaultSecondaryAxisYForeground = Brushes.DarkGray.ToString();

        [NonSerialized]
        private object _secondaryLineAxisYColor;
        private string _secondaryLineAxisYColorName;
        private string _defaultSecondaryLineAxisYColor = Brushes.DarkGray.ToString();

        /// <summary>
        /// The secondary Y axis and its labels start visible.
        /// </summary>
        private bool _isSecondaryAxisYVisible = true;

        private bool _isSecondaryLabelYVisible = true;

        #endregion

        #region Caption Fields and properties

        /// <summary>
        /// Caption settings cover only font and color; there is no visibility flag in this group.
        /// </summary>
        [NonSerialized]
        private object _captionFontFamily;
        private string _captionFontFamilyName;
        private string _defaultCaptionFontFamily = "Tahoma";

        [NonSerialized]
        private object _captionFontStyle;
        private string _captionFontStyleName;
        private string _defaultCaptionFontStyle = "Normal";

        [NonSerialized]
        private object _captionFontWeight;
        private string _captionFontWeightName;
        private string _defaultCaptionFontWeight = "Normal";

        [NonSerialized]
        private object _captionForeground;
        private string _captionForegroundName;
        /// <summary>
        /// The caption text defaults to black.
        /// </summary>
        private string _defaultCaptionForeground = Brushes.Black.ToString();

        #endregion

        #region Legend Fields and properties

        /// <summary>
        /// Legend font and color settings follow the same three-field pattern as the axes.
        /// </summary>
        [NonSerialized]
        private object _legendFontFamily;
        private string _legendFontFamilyName;
        private string _defaultLegendFontFamily = "Tahoma";

        [NonSerialized]
        private object _legendFontStyle;
        private string _legendFontStyleName;
        private string _defaultLegendFontStyle = "Normal";

        [NonSerialized]
        private object _legendFontWeight;
        private string _legendFontWeightName;
        private string _defaultLegendFontWeight = "Normal";

        [NonSerialized]
        private object _legendForeground;
        private string _legendForegroundName;
        private string _defaultLegendForeground = Brushes.Black.ToString();

        /// <summary>
        /// No initializer, so the legend starts hidden (false), in line with [DefaultValue(false)].
        /// </summary>
        private bool _isLegendVisible;

        /// <summary>
        /// Tooltip visibility in printing is a separate field from on-screen tooltip visibility,
        /// and each keeps its own value.
        /// </summary>
        private bool _areBubbleTooltipVisibleInPrinting;

        /// <summary>
        /// Starts false, so tooltips are off unless this is set.
        /// </summary>
        private bool _areBubbleTooltipVisible;

        [NonSerialized]
        private object _legendBackgroundColor;
        private string _legendBackgroundColorName;
        /// <summary>
        /// Light gray legend background. GetDefaultBorder returns the same brush string.
        /// </summary>
        private string _defaultLegendBackgroundColor = Brushes.LightGray.ToString();

        #endregion

        #region Bubble Color Fields and properties

        /// <summary>
        /// Live bubble brush, cached the same way as the other brushes.
        /// </summary>
        [NonSerialized]
        private object _bubbleColor;
        private string _bubbleColorName;
        /// <summary>
        /// Given as a literal color string instead of a Brushes member. It is handed to
        /// GetPropertyValue like the other brush defaults.
        /// </summary>
        private string _defaultBubbleColor = "#FF2B65B0";

        #endregion

        #region Axis Properties

        #region X

        /// <summary>
        /// Content visibility tells the designer serializer to write the contents of the FontFamily
        /// object, not a reference to it.
        /// </summary>
        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily AxisXFontFamily
        {
            // GetPropertyValue gets the cache by ref, the target type, the stored name and the
            // fallback. The cast throws if the returned object is not a FontFamily.
            get { return (FontFamily)GetPropertyValue(ref _axisXFontFamily, typeof(FontFamily), _axisXFontFamilyName, _defaultAxisXFontFamily); }
            // The name literal must match the property name exactly. Renaming the property without
            // updating the string leaves the reported name stale, because the compiler does not
            // check it.
            set { SetPropertyValue(ref _axisXFontFamily, ref _axisXFontFamilyName, value, "AxisXFontFamily"); }
        }

        /// <summary>
        /// The initializer sets the real starting size. [DefaultValue(11d)] below only tells
        /// designers what counts as default, so the two must stay equal.
        /// </summary>
        private double _axisXFontSize = 11;
        /// <summary>
        /// Visible serializes the double value itself, not its contents.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [IsFormattingSettingAttribute]
        [DefaultValue(11d)]
        public double AxisXFontSize
        {
            get { return _axisXFontSize; }
            set
            {
                // No equality or range check: 0, negative or repeated sizes are stored as given,
                // and each assignment calls NotifyPropertyChanged.
                _axisXFontSize = value;
                NotifyPropertyChanged("AxisXFontSize");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle AxisXFontStyle
        {
            // FontStyle is a struct, so this cast unboxes. The helper must return a boxed
            // FontStyle; a null result would throw NullReferenceException.
            get { return (FontStyle)GetPropertyValue(ref _axisXFontStyle, typeof(FontStyle), _axisXFontStyleName, _defaultAxisXFontStyle); }
            set { SetPropertyValue(ref _axisXFontStyle, ref _axisXFontStyleName, value, "AxisXFontStyle"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight AxisXFontWeight
        {
            // Unboxing cast as with FontStyle: the returned object must be a boxed FontWeight.
            get { return (FontWeight)GetPropertyValue(ref _axisXFontWeight, typeof(FontWeight), _axisXFontWeightName, _defaultAxisXFontWeight); }
            set { SetPropertyValue(ref _axisXFontWeight, ref _axisXFontWeightName, value, "AxisXFontWeight"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush AxisXForeground
        {
            // Falls back to the black brush string captured in _defaultAxisXForeground when no
            // name is stored.
            get { return (Brush)GetPropertyValue(ref _axisXForeground, typeof(Brush), _axisXForegroundName, _defaultAxisXForeground); }
            set { SetPropertyValue(ref _axisXForeground, ref _axisXForegroundName, value, "AxisXForeground"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush LineAxisXColor
        {
            // Uses the dark gray default string with typeof(Brush).
            get { return (Brush)GetPropertyValue(ref _lineAxisXColor, typeof(Brush), _lineAxisXColorName, _defaultLineAxisXColor); }
            set { SetPropertyValue(ref _lineAxisXColor, ref _lineAxisXColorName, value, "LineAxisXColor"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue("")]
        public string AxisXValue
        {
            // Casting to string lets a null result pass through as null, unlike the struct-typed
            // getters.
            get { return (string)GetPropertyValue(ref _axisXValue, typeof(string), _axisXValueName, _defaultAxisXValue); }
            // The string value goes through SetPropertyValue like the object-typed settings, with
            // "AxisXValue" as its name.
            set { SetPropertyValue(ref _axisXValue, ref _axisXValueName, value, "AxisXValue"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool IsAxisXVisible
        {
            get { return _isAxisXVisible; }
            set
            {
                // Stores and notifies on every assignment, even when the value does not change.
                _isAxisXVisible = value;
                NotifyPropertyChanged("IsAxisXVisible");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool IsLabelXVisible
        {
            get { return _isLabelXVisible; }
            set
            {
                // Label visibility is kept apart from IsAxisXVisible; setting one does not change
                // the other.
                _isLabelXVisible = value;
                NotifyPropertyChanged("IsLabelXVisible");
            }
        }

        #endregion

        #region Secondary X

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily SecondaryAxisXFontFamily
        {
            // Reads only the secondary X fields, so it never falls back to the primary X font
            // family.
            get { return (FontFamily)GetPropertyValue(ref _secondaryAxisXFontFamily, typeof(FontFamily), _secondaryAxisXFontFamilyName, _defaultSecondaryAxisXFontFamily); }
            set { SetPropertyValue(ref _secondaryAxisXFontFamily, ref _secondaryAxisXFontFamilyName, value, "SecondaryAxisXFontFamily"); }
        }

        /// <summary>
        /// Starts at 11, matching the primary axes and [DefaultValue(11d)].
        /// </summary>
        private double _secondaryAxisXFontSize = 11;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [IsFormattingSettingAttribute]
        [DefaultValue(11d)]
        public double SecondaryAxisXFontSize
        {
            get { return _secondaryAxisXFontSize; }
            set
            {
                // Any double is accepted, with a notification under the "SecondaryAxisXFontSize"
                // name.
                _secondaryAxisXFontSize = value;
                NotifyPropertyChanged("SecondaryAxisXFontSize");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle SecondaryAxisXFontStyle
        {
            // The unboxing rule of AxisXFontStyle holds here as well.
            get { return (FontStyle)GetPropertyValue(ref _secondaryAxisXFontStyle, typeof(FontStyle), _secondaryAxisXFontStyleName, _defaultSecondaryAxisXFontStyle); }
            set { SetPropertyValue(ref _secondaryAxisXFontStyle, ref _secondaryAxisXFontStyleName, value, "SecondaryAxisXFontStyle"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight SecondaryAxisXFontWeight
        {
            // The unboxing rule of AxisXFontWeight holds here as well.
            get { return (FontWeight)GetPropertyValue(ref _secondaryAxisXFontWeight, typeof(FontWeight), _secondaryAxisXFontWeightName, _defaultSecondaryAxisXFontWeight); }
            set { SetPropertyValue(ref _secondaryAxisXFontWeight, ref _secondaryAxisXFontWeightName, value, "SecondaryAxisXFontWeight"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush SecondaryAxisXForeground
        {
            // Uses _defaultSecondaryAxisXForeground, the dark gray string, so the secondary X text
            // differs from the primary X text unless set.
            get { return (Brush)GetPropertyValue(ref _secondaryAxisXForeground, typeof(Brush), _secondaryAxisXForegroundName, _defaultSecondaryAxisXForeground); }
            set { SetPropertyValue(ref _secondaryAxisXForeground, ref _secondaryAxisXForegroundName, value, "SecondaryAxisXForeground"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush SecondaryLineAxisXColor
        {
            // Secondary X line brush with its own name field and default.
            get { return (Brush)GetPropertyValue(ref _secondaryLineAxisXColor, typeof(Brush), _secondaryLineAxisXColorName, _defaultSecondaryLineAxisXColor); }
            set { SetPropertyValue(ref _secondaryLineAxisXColor, ref _secondaryLineAxisXColorName, value, "SecondaryLineAxisXColor"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool IsSecondaryAxisXVisible
        {
            get { return _isSecondaryAxisXVisible; }
            set
            {
                // Secondary X axis visibility is independent of the primary X flag.
                _isSecondaryAxisXVisible = value;
                NotifyPropertyChanged("IsSecondaryAxisXVisible");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool IsSecondaryLabelXVisible
        {
            get { return _isSecondaryLabelXVisible; }
            set
            {
                // Notifies under "IsSecondaryLabelXVisible".
                _isSecondaryLabelXVisible = value;
                NotifyPropertyChanged("IsSecondaryLabelXVisible");
            }
        }

        #endregion

        #region Y

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily AxisYFontFamily
        {
            // Passes the capitalized _AxisYFontFamily fields, which belong to the Y axis.
            get { return (FontFamily)GetPropertyValue(ref _AxisYFontFamily, typeof(FontFamily), _AxisYFontFamilyName, _defaultAxisYFontFamily); }
            set { SetPropertyValue(ref _AxisYFontFamily, ref _AxisYFontFamilyName, value, "AxisYFontFamily"); }
        }

        /// <summary>
        /// Like the other size fields, it is a plain serialized double with the same initializer
        /// and attribute pair.
        /// </summary>
        private double _AxisYFontSize = 11;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [IsFormattingSettingAttribute]
        [DefaultValue(11d)]
        public double AxisYFontSize
        {
            get { return _AxisYFontSize; }
            set
            {
                // No validation is done before the notification.
                _AxisYFontSize = value;
                NotifyPropertyChanged("AxisYFontSize");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle AxisYFontStyle
        {
            // The helper must produce a boxed FontStyle for this Y setting, or the cast fails.
            get { return (FontStyle)GetPropertyValue(ref _AxisYFontStyle, typeof(FontStyle), _AxisYFontStyleName, _defaultAxisYFontStyle); }
            set { SetPropertyValue(ref _AxisYFontStyle, ref _AxisYFontStyleName, value, "AxisYFontStyle"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight AxisYFontWeight
        {
            // The helper must produce a boxed FontWeight for this Y setting, or the cast fails.
            get { return (FontWeight)GetPropertyValue(ref _AxisYFontWeight, typeof(FontWeight), _AxisYFontWeightName, _defaultAxisYFontWeight); }
            set { SetPropertyValue(ref _AxisYFontWeight, ref _AxisYFontWeightName, value, "AxisYFontWeight"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush AxisYForeground
        {
            // Falls back to the black default.
            get { return (Brush)GetPropertyValue(ref _AxisYForeground, typeof(Brush), _AxisYForegroundName, _defaultAxisYForeground); }
            set { SetPropertyValue(ref _AxisYForeground, ref _AxisYForegroundName, value, "AxisYForeground"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush LineAxisYColor
        {
            // The lowercase-named Y line fields sit beside the capitalized Y font fields; both
            // sets belong to the Y axis.
            get { return (Brush)GetPropertyValue(ref _lineAxisYColor, typeof(Brush), _lineAxisYColorName, _defaultLineAxisYColor); }
            set { SetPropertyValue(ref _lineAxisYColor, ref _lineAxisYColorName, value, "LineAxisYColor"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue("")]
        public string AxisYValue
        {
            // A null return passes through the string cast without error.
            get { return (string)GetPropertyValue(ref _axisYValue, typeof(string), _axisYValueName, _defaultAxisYValue); }
            set { SetPropertyValue(ref _axisYValue, ref _axisYValueName, value, "AxisYValue"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool IsAxisYVisible
        {
            get { return _isAxisYVisible; }
            set
            {
                // Y axis visibility is stored and notified without checking the old value.
                _isAxisYVisible = value;
                NotifyPropertyChanged("IsAxisYVisible");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool IsLabelYVisible
        {
            get { return _isLabelYVisible; }
            set
            {
                // Y label visibility is set independently of IsAxisYVisible.
                _isLabelYVisible = value;
                NotifyPropertyChanged("IsLabelYVisible");
            }
        }

        #endregion

        #region Secondary Y

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily SecondaryAxisYFontFamily
        {
            // Reads the secondary Y fields only.
            get { return (FontFamily)GetPropertyValue(ref _secondaryAxisYFontFamily, typeof(FontFamily), _secondaryAxisYFontFamilyName, _defaultSecondaryAxisYFontFamily); }
            set { SetPropertyValue(ref _secondaryAxisYFontFamily, ref _secondaryAxisYFontFamilyName, value, "SecondaryAxisYFontFamily"); }
        }

        /// <summary>
        /// A separate size for the secondary Y axis, starting at 11.
        /// </summary>
        private double _secondaryAxisYFontSize = 11;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [IsFormattingSettingAttribute]
        [DefaultValue(11d)]
        public double SecondaryAxisYFontSize
        {
            get { return _secondaryAxisYFontSize; }
            set
            {
                _secondaryAxisYFontSize = value;
                NotifyPropertyChanged("SecondaryAxisYFontSize");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle SecondaryAxisYFontStyle
        {
            // The helper must return a boxed FontStyle here as well.
            get { return (FontStyle)GetPropertyValue(ref _secondaryAxisYFontStyle, typeof(FontStyle), _secondaryAxisYFontStyleName, _defaultSecondaryAxisYFontStyle); }
            set { SetPropertyValue(ref _secondaryAxisYFontStyle, ref _secondaryAxisYFontStyleName, value, "SecondaryAxisYFontStyle"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight SecondaryAxisYFontWeight
        {
            // The helper must return a boxed FontWeight here as well.
            get { return (FontWeight)GetPropertyValue(ref _secondaryAxisYFontWeight, typeof(FontWeight), _secondaryAxisYFontWeightName, _defaultSecondaryAxisYFontWeight); }
            set { SetPropertyValue(ref _secondaryAxisYFontWeight, ref _secondaryAxisYFontWeightName, value, "SecondaryAxisYFontWeight"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush SecondaryAxisYForeground
        {
            // Dark gray fallback, like the secondary X text.
            get { return (Brush)GetPropertyValue(ref _secondaryAxisYForeground, typeof(Brush), _secondaryAxisYForegroundName, _defaultSecondaryAxisYForeground); }
            set { SetPropertyValue(ref _secondaryAxisYForeground, ref _secondaryAxisYForegroundName, value, "SecondaryAxisYForeground"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush SecondaryLineAxisYColor
        {
            // Secondary Y line brush with its own name field and default.
            get { return (Brush)GetPropertyValue(ref _secondaryLineAxisYColor, typeof(Brush), _secondaryLineAxisYColorName, _defaultSecondaryLineAxisYColor); }
            set { SetPropertyValue(ref _secondaryLineAxisYColor, ref _secondaryLineAxisYColorName, value, "SecondaryLineAxisYColor"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool IsSecondaryAxisYVisible
        {
            get { return _isSecondaryAxisYVisible; }
            set
            {
                // Secondary Y axis visibility does not affect any other axis flag.
                _isSecondaryAxisYVisible = value;
                NotifyPropertyChanged("IsSecondaryAxisYVisible");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool IsSecondaryLabelYVisible
        {
            get { return _isSecondaryLabelYVisible; }
            set
            {
                // Notifies under "IsSecondaryLabelYVisible".
                _isSecondaryLabelYVisible = value;
                NotifyPropertyChanged("IsSecondaryLabelYVisible");
            }
        }

        #endregion

        #endregion

        #region Caption Properties

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily CaptionFontFamily
        {
            // Caption font family with a Tahoma fallback.
            get { return (FontFamily)GetPropertyValue(ref _captionFontFamily, typeof(FontFamily), _captionFontFamilyName, _defaultCaptionFontFamily); }
            set { SetPropertyValue(ref _captionFontFamily, ref _captionFontFamilyName, value, "CaptionFontFamily"); }
        }

        /// <summary>
        /// The caption size starts at 11, the same as every other size field here.
        /// </summary>
        private double _captionFontSize = 11;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [IsFormattingSettingAttribute]
        [DefaultValue(11d)]
        public double CaptionFontSize
        {
            get { return _captionFontSize; }
            set
            {
                _captionFontSize = value;
                NotifyPropertyChanged("CaptionFontSize");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle CaptionFontStyle
        {
            // The caption style text is converted through typeof(FontStyle).
            get { return (FontStyle)GetPropertyValue(ref _captionFontStyle, typeof(FontStyle), _captionFontStyleName, _defaultCaptionFontStyle); }
            set { SetPropertyValue(ref _captionFontStyle, ref _captionFontStyleName, value, "CaptionFontStyle"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight CaptionFontWeight
        {
            // The caption weight text is converted through typeof(FontWeight).
            get { return (FontWeight)GetPropertyValue(ref _captionFontWeight, typeof(FontWeight), _captionFontWeightName, _defaultCaptionFontWeight); }
            set { SetPropertyValue(ref _captionFontWeight, ref _captionFontWeightName, value, "CaptionFontWeight"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush CaptionForeground
        {
            // Black caption text unless a brush is set.
            get { return (Brush)GetPropertyValue(ref _captionForeground, typeof(Brush), _captionForegroundName, _defaultCaptionForeground); }
            set { SetPropertyValue(ref _captionForeground, ref _captionForegroundName, value, "CaptionForeground"); }
        }

        #endregion

        #region Legend Properties

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily LegendFontFamily
        {
            // Legend font family with a Tahoma fallback.
            get { return (FontFamily)GetPropertyValue(ref _legendFontFamily, typeof(FontFamily), _legendFontFamilyName, _defaultLegendFontFamily); }
            set { SetPropertyValue(ref _legendFontFamily, ref _legendFontFamilyName, value, "LegendFontFamily"); }
        }

        /// <summary>
        /// The legend size starts at 11, whether or not the legend is visible.
        /// </summary>
        private double _legendFontSize = 11;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [IsFormattingSettingAttribute]
        [DefaultValue(11d)]
        public double LegendFontSize
        {
            get { return _legendFontSize; }
            set
            {
                _legendFontSize = value;
                NotifyPropertyChanged("LegendFontSize");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle LegendFontStyle
        {
            // Legend style; unboxing cast as in the other style getters.
            get { return (FontStyle)GetPropertyValue(ref _legendFontStyle, typeof(FontStyle), _legendFontStyleName, _defaultLegendFontStyle); }
            set { SetPropertyValue(ref _legendFontStyle, ref _legendFontStyleName, value, "LegendFontStyle"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight LegendFontWeight
        {
            // Legend weight; unboxing cast as in the other weight getters.
            get { return (FontWeight)GetPropertyValue(ref _legendFontWeight, typeof(FontWeight), _legendFontWeightName, _defaultLegendFontWeight); }
            set { SetPropertyValue(ref _legendFontWeight, ref _legendFontWeightName, value, "LegendFontWeight"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush LegendForeground
        {
            // Black legend text by default.
            get { return (Brush)GetPropertyValue(ref _legendForeground, typeof(Brush), _legendForegroundName, _defaultLegendForeground); }
            set { SetPropertyValue(ref _legendForeground, ref _legendForegroundName, value, "LegendForeground"); }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public bool IsLegendVisible
        {
            get { return _isLegendVisible; }
            set
            {
                // The field defaults to false, so the legend starts hidden until this setter runs.
                _isLegendVisible = value;
                NotifyPropertyChanged("IsLegendVisible");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public bool AreBubbleTooltipVisibleInPrinting
        {
            get { return _areBubbleTooltipVisibleInPrinting; }
            set
            {
                // Controls only the printing case. The on-screen flag below is a separate field.
                _areBubbleTooltipVisibleInPrinting = value;
                NotifyPropertyChanged("AreBubbleTooltipVisibleInPrinting");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public bool AreBubbleTooltipVisible
        {
            get { return _areBubbleTooltipVisible; }
            set
            {
                // Setting this does not change AreBubbleTooltipVisibleInPrinting.
                _areBubbleTooltipVisible = value;
                NotifyPropertyChanged("AreBubbleTooltipVisible");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush LegendBackgroundColor
        {
            // Light gray fallback for the legend background.
            get { return (Brush)GetPropertyValue(ref _legendBackgroundColor, typeof(Brush), _legendBackgroundColorName, _defaultLegendBackgroundColor); }
            set { SetPropertyValue(ref _legendBackgroundColor, ref _legendBackgroundColorName, value, "LegendBackgroundColor"); }
        }

        #endregion

        #region Bubble Color Properties

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush BubbleColor
        {
            // Falls back to the literal color string in _defaultBubbleColor.
            get { return (Brush)GetPropertyValue(ref _bubbleColor, typeof(Brush), _bubbleColorName, _defaultBubbleColor); }
            set { SetPropertyValue(ref _bubbleColor, ref _bubbleColorName, value, "BubbleColor"); }
        }

        #endregion

        /// <summary>
        /// Supplies the default background as a brush string, in the same string form as this
        /// class's brush defaults, not as a Brush object.
        /// </summary>
        protected override string GetDefaultBackground()
        {
            return Brushes.White.ToString();
        }

        /// <summary>
        /// The border default is the same light gray string used for the legend background.
        /// </summary>
        protected override string GetDefaultBorder()
        {
            return Brushes.LightGray.ToString();
        }
    }
}
