/*
 * Holds the formatting settings of a time bar control in five groups: items, groups, selection
 * thumb, bar series strokes and the thumb range title, plus one visibility flag. Each font family,
 * style, weight and brush value is kept as a non-serialized object field next to a serialized name
 * string. Every such getter and setter routes that pair through the base class's GetPropertyValue
 * and SetPropertyValue, giving a default string for each property. Font sizes are plain doubles in
 * which zero means use the section default. Two static helpers map TimeBarPropertiesEnum values to
 * three property names and to their default brushes.
 */
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities;
using Microsoft.Win32;
using System;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Marked Serializable, so binary serialization copies every field except those tagged
    /// NonSerialized; the name strings, the double sizes and the boolean flag are the state that is
    /// kept.
    /// </summary>
    [Serializable]
    public class TimeBarConfigurationProperties : AbstractSelectionControlConfigurationProperties
    {
        /// <summary>
        /// Per-section defaults. The foreground strings are colour strings in the format the WPF
        /// brush converter reads. The sizes are what the FontSize getters return while their
        /// backing field is zero.
        /// </summary>
        private string _itemsDefaultForeground = "#000000";
        private double _itemsDefaultFontSize = 11.0;

        private string _groupsDefaultForeground = "#FFB1B1B1";
        private double _groupsDefaultFontSize = 17.0;

        private string _selectionThumbDefaultForeground = "White";
        private double _selectionThumbDefaultFontSize = 11.0;
        /// <summary>
        /// Shared fallbacks for family, style and weight in all three text sections. Only size and
        /// foreground defaults differ from one section to another.
        /// </summary>
        private const string _defaultFontFamily = "Tahoma";
        private const string _defaultFontStyle = "Normal";
        private const string _defaultFontWeight = "Normal";

        #region Items
        /// <summary>
        /// The live value sits in an untyped object field that serialization skips, while the
        /// string field below is serialized. Every font family, style, weight and brush property in
        /// this class uses this same pair of fields.
        /// </summary>
        [NonSerialized()]
        private object _itemsFontFamily;
        private string _itemsFontFamilyName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.Media.FontFamily ItemsFontFamily
        {
            get
            {
                // Hands GetPropertyValue the cached field by reference, the expected type, the
                // stored name and the shared family fallback, then casts the returned object to
                // FontFamily.
                return (System.Windows.Media.FontFamily)GetPropertyValue(ref _itemsFontFamily, typeof(System.Windows.Media.FontFamily), _itemsFontFamilyName, _defaultFontFamily);
            }
            set
            {
                // Passes both fields by reference, which lets the base method replace the cached
                // object and its name string together. It also passes the property name used for
                // the change notification.
                SetPropertyValue(ref _itemsFontFamily, ref _itemsFontFamilyName, value, "ItemsFontFamily");
            }
        }

        private double _itemsFontSize;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public double ItemsFontSize
        {
            get
            {
                // Zero acts as not set. A fresh instance holds 0 here, so the getter returns 11.0.
                // After ItemsFontSize = 14 it returns 14, and setting 0 again goes back to 11.0.
                // Only exactly 0 is replaced; every other value, negatives included, is returned
                // unchanged.
                if (_itemsFontSize == 0)
                    return _itemsDefaultFontSize;
                else
                    return _itemsFontSize;
            }
            set
            {
                // There is no range or equality check: any value is stored, and the notification
                // is raised even when the value is the same as before.
                _itemsFontSize = value;
                NotifyPropertyChanged("ItemsFontSize");
            }
        }

        [NonSerialized()]
        private object _itemsFontStyle;
        private string _itemsFontStyleName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.FontStyle ItemsFontStyle
        {
            get
            {
                // FontStyle is a struct, so the object returned by GetPropertyValue is unboxed
                // here; the shared style constant is the fallback.
                return (System.Windows.FontStyle)GetPropertyValue(ref _itemsFontStyle, typeof(System.Windows.FontStyle), _itemsFontStyleName, _defaultFontStyle);
            }
            set
            {
                SetPropertyValue(ref _itemsFontStyle, ref _itemsFontStyleName, value, "ItemsFontStyle");
            }
        }

        [NonSerialized()]
        private object _itemsFontWeight;
        private string _itemsFontWeightName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.FontWeight ItemsFontWeight
        {
            get
            {
                // Same pattern for the FontWeight struct, falling back to the shared weight
                // constant.
                return (System.Windows.FontWeight)GetPropertyValue(ref _itemsFontWeight, typeof(System.Windows.FontWeight), _itemsFontWeightName, _defaultFontWeight);
            }
            set
            {
                SetPropertyValue(ref _itemsFontWeight, ref _itemsFontWeightName, value, "ItemsFontWeight");
            }
        }

        [NonSerialized()]
        private object _itemsForeground;
        private string _itemsForegroundName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.Media.Brush ItemsForeground
        {
            get
            {
                // Unlike the font properties, brushes fall back to a per-section colour string,
                // here the items foreground default.
                return (System.Windows.Media.Brush)GetPropertyValue(ref _itemsForeground, typeof(System.Windows.Media.Brush), _itemsForegroundName, _itemsDefaultForeground);
            }
            set
            {
                SetPropertyValue(ref _itemsForeground, ref _itemsForegroundName, value, "ItemsForeground");
            }
        }
        #endregion

        #region Groups
        [NonSerialized()]
        private object _groupsFontFamily;
        private string _groupsFontFamilyName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.Media.FontFamily GroupsFontFamily
        {
            get
            {
                // Group text shares the family fallback with items and the selection thumb.
                return (System.Windows.Media.FontFamily)GetPropertyValue(ref _groupsFontFamily, typeof(System.Windows.Media.FontFamily), _groupsFontFamilyName, _defaultFontFamily);
            }
            set
            {
                SetPropertyValue(ref _groupsFontFamily, ref _groupsFontFamilyName, value, "GroupsFontFamily");
            }
        }

        private double _groupsFontSize;
        /// <summary>
        /// If FontSize == 0, returns the default value
        /// </summary>
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public double GroupsFontSize
        {
            get
            {
                // Same zero rule as ItemsFontSize, but the fallback is 17.0, so an unset group
                // size is larger than the 11.0 used for items and the selection thumb.
                if (_groupsFontSize == 0)
                    return _groupsDefaultFontSize;
                else
                    return _groupsFontSize;
            }
            set
            {
                _groupsFontSize = value;
                NotifyPropertyChanged("GroupsFontSize");
            }
        }

        [NonSerialized()]
        private object _groupsFontStyle;
        private string _groupsFontStyleName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.FontStyle GroupsFontStyle
        {
            get
            {
                // Same unboxing as ItemsFontStyle, with the same shared fallback.
                return (System.Windows.FontStyle)GetPropertyValue(ref _groupsFontStyle, typeof(System.Windows.FontStyle), _groupsFontStyleName, _defaultFontStyle);
            }
            set
            {
                SetPropertyValue(ref _groupsFontStyle, ref _groupsFontStyleName, value, "GroupsFontStyle");
            }
        }

        [NonSerialized()]
        private object _groupsFontWeight;
        private string _groupsFontWeightName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.FontWeight GroupsFontWeight
        {
            get
            {
                return (System.Windows.FontWeight)GetPropertyValue(ref _groupsFontWeight, typeof(System.Windows.FontWeight), _groupsFontWeightName, _defaultFontWeight);
            }
            set
            {
                SetPropertyValue(ref _groupsFontWeight, ref _groupsFontWeightName, value, "GroupsFontWeight");
            }
        }

        [NonSerialized()]
        private object _groupsForeground;
        private string _groupsForegroundName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.Media.Brush GroupsForeground
        {
            get
            {
                // Falls back to the groups foreground string, written as eight hex digits with an
                // explicit alpha byte, unlike the six-digit items default.
                return (System.Windows.Media.Brush)GetPropertyValue(ref _groupsForeground, typeof(System.Windows.Media.Brush), _groupsForegroundName, _groupsDefaultForeground);
            }
            set
            {
                SetPropertyValue(ref _groupsForeground, ref _groupsForegroundName, value, "GroupsForeground");
            }
        }
        #endregion

        #region SelectionThumb
        [NonSerialized()]
        private object _selectionThumbFontFamily;
        private string _selectionThumbFontFamilyName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.Media.FontFamily SelectionThumbFontFamily
        {
            get
            {
                // Selection thumb text also uses the shared family fallback.
                return (System.Windows.Media.FontFamily)GetPropertyValue(ref _selectionThumbFontFamily, typeof(System.Windows.Media.FontFamily), _selectionThumbFontFamilyName, _defaultFontFamily);
            }
            set
            {
                SetPropertyValue(ref _selectionThumbFontFamily, ref _selectionThumbFontFamilyName, value, "SelectionThumbFontFamily");
            }
        }

        private double _selectionThumbFontSize;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public double SelectionThumbFontSize
        {
            get
            {
                // Zero again means unset, returning 11.0 for the thumb.
                if (_selectionThumbFontSize == 0)
                    return _selectionThumbDefaultFontSize;
                else
                    return _selectionThumbFontSize;
            }
            set
            {
                _selectionThumbFontSize = value;
                NotifyPropertyChanged("SelectionThumbFontSize");
            }
        }

        [NonSerialized()]
        private object _selectionThumbFontStyle;
        private string _selectionThumbFontStyleName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.FontStyle SelectionThumbFontStyle
        {
            get
            {
                // Same unboxing as the other FontStyle getters, with the shared style fallback.
                return (System.Windows.FontStyle)GetPropertyValue(ref _selectionThumbFontStyle, typeof(System.Windows.FontStyle), _selectionThumbFontStyleName, _defaultFontStyle);
            }
            set
            {
                SetPropertyValue(ref _selectionThumbFontStyle, ref _selectionThumbFontStyleName, value, "SelectionThumbFontStyle");
            }
        }

        [NonSerialized()]
        private object _selectionThumbFontWeight;
        private string _selectionThumbFontWeightName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.FontWeight SelectionThumbFontWeight
        {
            get
            {
                return (System.Windows.FontWeight)GetPropertyValue(ref _selectionThumbFontWeight, typeof(System.Windows.FontWeight), _selectionThumbFontWeightName, _defaultFontWeight);
            }
            set
            {
                SetPropertyValue(ref _selectionThumbFontWeight, ref _selectionThumbFontWeightName, value, "SelectionThumbFontWeight");
            }
        }

        [NonSerialized()]
        private object _selectionThumbForeground;
        private string _selectionThumbForegroundName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.Media.Brush SelectionThumbForeground
        {
            get
            {
                // The thumb's fallback foreground is a named colour string rather than a hex one.
                return (System.Windows.Media.Brush)GetPropertyValue(ref _selectionThumbForeground, typeof(System.Windows.Media.Brush), _selectionThumbForegroundName, _selectionThumbDefaultForeground);
            }
            set
            {
                SetPropertyValue(ref _selectionThumbForeground, ref _selectionThumbForegroundName, value, "SelectionThumbForeground");
            }
        }
        #endregion
       
        /// <summary>
        /// A plain boolean with no default substitution, so a new instance starts false.
        /// </summary>
        private bool _showInactive;
        /// <summary>
        /// Uses Visible rather than Content designer serialization and has no IsFormattingSetting
        /// attribute. It is the only property in this class without that attribute.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public bool ShowInactive
        {
            get { return _showInactive; }
            set
            {
                // Stored and notified unconditionally, like the size setters.
                _showInactive = value;

                NotifyPropertyChanged("ShowInactive");
            }
        }

        #region BarSeries
        /// <summary>
        /// Defaults for the bar series strokes. A const is implicitly static, so GetDefaultBrush
        /// can build the same fallback brushes without an instance.
        /// </summary>
        private const string _positiveStrokeBrushDefault = "#FF26CFFF";
        private const string _negativeStrokeBrushDefault = "#FFFF0000";

        [NonSerialized()]
        private object _positiveStrokeBrush;
        private string _positiveStrokeBrushName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.Media.Brush PositiveStrokeBrush
        {
            get
            {
                // Uses the positive stroke constant as fallback; NegativeStrokeBrush below mirrors
                // this with its own constant.
                return (System.Windows.Media.Brush)GetPropertyValue(ref _positiveStrokeBrush, typeof(System.Windows.Media.Brush), _positiveStrokeBrushName, _positiveStrokeBrushDefault);
            }
            set
            {
                SetPropertyValue(ref _positiveStrokeBrush, ref _positiveStrokeBrushName, value, "PositiveStrokeBrush");
            }
        }

        [NonSerialized()]
        private object _negativeStrokeBrush;
        private string _negativeStrokeBrushName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.Media.Brush NegativeStrokeBrush
        {
            get
            {
                return (System.Windows.Media.Brush)GetPropertyValue(ref _negativeStrokeBrush, typeof(System.Windows.Media.Brush), _negativeStrokeBrushName, _negativeStrokeBrushDefault);
            }
            set
            {
                SetPropertyValue(ref _negativeStrokeBrush, ref _negativeStrokeBrushName, value, "NegativeStrokeBrush");
            }
        }
        #endregion

        #region ThumpRangeTitle

        /// <summary>
        /// Fallback for the range title brush, also read by GetDefaultBrush.
        /// </summary>
        private const string _selectionThumbRangeTitleBrushDefault = "#FF999999";

        [NonSerialized()]
        private object _selectionThumbRangeTitleBrush;
        private string _selectionThumbRangeTitleBrushName;
        [IsFormattingSetting]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Windows.Media.Brush SelectionThumbRangeTitleBrush
        {
            get
            {
                // Same brush pattern, defaulting to the range title constant.
                return (System.Windows.Media.Brush)GetPropertyValue(ref _selectionThumbRangeTitleBrush, typeof(System.Windows.Media.Brush), _selectionThumbRangeTitleBrushName, _selectionThumbRangeTitleBrushDefault);
            }
            set
            {
                // Like the other brush setters, this goes through SetPropertyValue with both the
                // object field and the name string.
                SetPropertyValue(ref _selectionThumbRangeTitleBrush, ref _selectionThumbRangeTitleBrushName, value, "SelectionThumbRangeTitleBrush");
            }
        }
        #endregion

        /// <summary>
        /// Runs the base constructor first, then overrides two inherited appearance values for this
        /// control.
        /// </summary>
        public TimeBarConfigurationProperties()
            : base()
        {
            // Assigns the shared Transparent brush from Brushes rather than creating a new one.
            Background = System.Windows.Media.Brushes.Transparent;
            // Parses the border colour string into a brush. The as cast gives null instead of
            // throwing if the converter returns a brush that is not a SolidColorBrush.
            BorderBrush = new System.Windows.Media.BrushConverter().ConvertFromString("#FFBFBFBF") as System.Windows.Media.SolidColorBrush;
        }

        /// <summary>
        /// Maps an enum value to the name of one of three brush properties in this class, the same
        /// names their setters pass to NotifyPropertyChanged. For example, SPARKLINE_NEGATIVE gives
        /// "NegativeStrokeBrush".
        /// </summary>
        public static string FromEnumToProperty(TimeBarPropertiesEnum value)
        {
            switch (value)
            {
                case TimeBarPropertiesEnum.SPARKLINE_POSITIVE:
                    return "PositiveStrokeBrush";
                case TimeBarPropertiesEnum.SPARKLINE_NEGATIVE:
                    return "NegativeStrokeBrush";
                case TimeBarPropertiesEnum.SELECTION_THUMB_RANGE_TITLE:
                    return "SelectionThumbRangeTitleBrush";
                default:
                    // Any enum value other than the three handled ones ends here with a localized
                    // client exception, so callers may pass only the sparkline or range title
                    // values.
                    throw new BoardClientException(BoardUtilities.Globalization.Localize.Me("Timebar Property not found"), ExceptionTypeEnum.CLIENT);
            }
        }

        /// <summary>
        /// Builds a brush from the same constant that the matching getter passes as its fallback,
        /// without needing an instance. Its cases and its exception cover the same enum values as
        /// FromEnumToProperty.
        /// </summary>
        public static System.Windows.Media.Brush GetDefaultBrush(TimeBarPropertiesEnum value)
        {
            System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
            switch (value)
            {
                case TimeBarPropertiesEnum.SPARKLINE_POSITIVE:
                    // The as cast yields null only if the converter returns something that is not
                    // a Brush; the hex constants used here parse as colour strings.
                    return brushConverter.ConvertFromString(_positiveStrokeBrushDefault) as System.Windows.Media.Brush;
                case TimeBarPropertiesEnum.SPARKLINE_NEGATIVE:
                    return brushConverter.ConvertFromString(_negativeStrokeBrushDefault) as System.Windows.Media.Brush;
                case TimeBarPropertiesEnum.SELECTION_THUMB_RANGE_TITLE:
                    return brushConverter.ConvertFromString(_selectionThumbRangeTitleBrushDefault) as System.Windows.Media.Brush;
                default:
                    // Unhandled enum values throw here just as they do in FromEnumToProperty.
                    throw new BoardClientException(BoardUtilities.Globalization.Localize.Me("TimeBar Property not found"), ExceptionTypeEnum.CLIENT);
            }
        }
    }
}
