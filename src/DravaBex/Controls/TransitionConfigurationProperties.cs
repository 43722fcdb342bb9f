/*
 * Serializable settings for the transition container: transform effect, horizontal and vertical
 * alignment, and the font and foreground it uses. Enum and size values are stored directly. Font
 * family, style, weight and brush are each kept as a non-serialized object plus a serialized name
 * string, and they are read and written through GetPropertyValue and SetPropertyValue, with a
 * default string passed to each getter. Every setter raises a property-change notification. A
 * Random effect choice is turned into a concrete effect name each time TransformsEffectString is
 * read.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BoardUtilities;
using System.ComponentModel;
using BoardToolbox.Controls;

namespace DravaBex.Controls
{
    [Serializable]
    public class TransitionConfigurationProperties : ControlConfigurationProperties
    {
        #region Fields

        private TransformsEffectType _transformsEffectType;
        private HorizontalAlign _horizontalAlign;
        private VerticalAlignmentType _verticalAlign;
        /// <summary>
        /// Only the name string beside each of these object fields survives serialization; the
        /// object fields are marked NonSerialized and come back null after deserialization.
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

        #endregion
        #region Properties

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public TransformsEffectType TransformsEffect
        {
            get { return _transformsEffectType; }
            set {
                // TransformsEffectString is derived from this field, so its listeners are told to
                // read it again as well.
                _transformsEffectType = value;
                NotifyPropertyChanged("TransformsEffect");
                NotifyPropertyChanged("TransformsEffectString");
            }
        }

        /// <summary>
        /// Utility function, it transform the value held inside the TransformsEffect 
        /// property in a string so it can be use inside the RadTransition control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TransformsEffectString
        {
            get
            {
                // For Random, each read draws a fresh number from 0 to 5 and returns the name of
                // the enum value with that number, so two reads in a row may give different
                // effects.
                if (_transformsEffectType == TransformsEffectType.Random)
                    return ((TransformsEffectType) _random.Next(0, 6)).ToString();

                return _transformsEffectType.ToString();
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public HorizontalAlign HorizontalAlign
        {
            get { return _horizontalAlign; }
            set
            {
                _horizontalAlign = value;
                NotifyPropertyChanged("HorizontalAlign");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public VerticalAlignmentType VerticalAlign
        {
            get { return _verticalAlign; }
            set
            {
                _verticalAlign = value;
                NotifyPropertyChanged("VerticalAlign");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSettingAttribute]
        public FontFamily FontFamily
        {
            get
            {
                // The cache field, target type, stored name and default name are handed to
                // GetPropertyValue, and its result is cast to FontFamily; FontStyle, FontWeight
                // and Foreground below follow the same pattern.
                return (FontFamily)GetPropertyValue(ref _fontFamily,
                                                    typeof(FontFamily),
                                                    _fontFamilyName,
                                                    _defaultFontFamily);
            }
            set
            {
                // SetPropertyValue receives both the cache field and the name field by reference,
                // together with the property name string.
                SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily");
            }
        }


        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                // FontSize has no name companion; it is a plain double that is serialized directly
                // and starts at 22.
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle FontStyle
        {
            get
            {
                return (FontStyle)GetPropertyValue(ref _fontStyle,
                                                   typeof(FontStyle),
                                                   _fontStyleName,
                                                   _defaultFontStyle);
            }
            set
            {
                SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSettingAttribute]
        public FontWeight FontWeight
        {
            get
            {
                return (FontWeight)GetPropertyValue(ref _fontWeight,
                                                    typeof(FontWeight),
                                                    _fontWeightName,
                                                    _defaultFontWeight);
            }
            set
            {
                SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSettingAttribute]
        public Brush Foreground
        {
            get
            {
                return (Brush)GetPropertyValue(ref _foreground,
                                               typeof(Brush),
                                               _foregroundName,
                                               _defaultForeground);
            }
            set
            {
                SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground");
            }
        }

        #endregion


        /// <summary>
        /// Announces TransformsEffectString again without changing anything, so listeners read it
        /// again; when Random is selected, that read draws a new effect.
        /// </summary>
        public void NotifyTransformEffect()
        {
            NotifyPropertyChanged("TransformsEffectString");
        }

        #region Default Properties


        /// <summary>
        /// These strings are passed to GetPropertyValue as the default argument of each font and
        /// brush getter.
        /// </summary>
        private double _fontSize = 22;
        private string _defaultFontFamily = "Tahoma";
        private string _defaultFontStyle = "Normal";
        private string _defaultFontWeight = "Normal";
        private string _defaultForeground = "#FF909090";

        #endregion
        /// <summary>
        /// One generator shared by all instances, seeded once from the clock ticks truncated to
        /// int.
        /// </summary>
        private static Random _random = new Random((int) DateTime.Now.Ticks);
}
}
