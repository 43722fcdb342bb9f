/*
 * Base formatting settings for value-style controls: font family, style, weight, foreground, font
 * size and a transparent default background. Each of the four styled values keeps a NonSerialized
 * object field beside a serialized name string. Both are handed, together with a default name, to
 * GetPropertyValue and SetPropertyValue from the base class. Only the strings and the plain fields
 * take part in [Serializable] serialization.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using BoardBaseClasses;
using System.Windows;
using BoardSharedStructures;
using BoardUtilities;
using System.Linq.Expressions;

namespace BoardToolbox.Controls
{
    [Serializable]
    public class ValueControlConfigurationProperties : BoardClickableControlConfigurationProperties
    {
        /// <summary>
        /// NonSerialized keeps these object fields out of binary serialization, so after
        /// deserialization they start null and only the matching name strings carry the value.
        /// </summary>
        [NonSerialized]
        private object _fontFamily;
        string _fontFamilyName;
        [NonSerialized]
        private object _fontStyle;
        string _fontStyleName;
        [NonSerialized]
        private object _fontWeight;
        string _fontWeightName;
        [NonSerialized]
        private object _foreground;
        string _foregroundName;

        /// <summary>
        /// Matches the DefaultValue(11.0) on FontSize, so an unchanged size is not written by the
        /// designer.
        /// </summary>
        double _fontSize = 11;

        string _comment = string.Empty;
        /// <summary>
        /// Default names passed to GetPropertyValue for each styled property;
        /// Brushes.Black.ToString() yields the text form "#FF000000".
        /// </summary>
        string _defaultFontFamily = "Tahoma";
        string _defaultFontStyle = "Normal";
        string _defaultFontWeight = "Normal";
        string _defaultForeground = Brushes.Black.ToString();
        string _defaultBorderBrush = Brushes.Gray.ToString();
        
        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily FontFamily
        {
            get
            {
                // Resolves the value from the cached object, the stored name and the default
                // "Tahoma"; the cast requires the returned object to be a FontFamily.
                return (FontFamily)GetPropertyValue(ref _fontFamily, typeof(FontFamily), _fontFamilyName, _defaultFontFamily);
            }
            set
            {
                // Takes both fields by ref, so the base updates the cached object and its saved
                // name together and raises the change for "FontFamily".
                SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily");
            }
        }
        [DefaultValue(11.0)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }
        /// <summary>
        /// FontStyle is written by the designer only when it differs from Normal, which is also its
        /// default name.
        /// </summary>
        public bool ShouldSerializeFontStyle()
        {
            return this.FontStyle != FontStyles.Normal;
        }
        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle FontStyle
        {
            get
            {
                return ((FontStyle)GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle));
            }
            set
            {
                SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle");
            }
        }
        /// <summary>
        /// Same rule for FontWeight: Normal, the default, is not written.
        /// </summary>
        public bool ShouldSerializeFontWeight()
        {
            return this.FontWeight != FontWeights.Normal;
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public FontWeight FontWeight
        {
            get
            {
                return ((FontWeight)GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight));
            }
            set
            {
                SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight");
            }
        }
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush Foreground
        {
            get
            {
                return ((Brush)GetPropertyValue(ref _foreground, typeof(Brush), _foregroundName, _defaultForeground));
            }
            set
            {
                SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground");
            }
        }

        /// <summary>
        /// Overrides the base default so value controls have no background unless one is set.
        /// </summary>
        protected override string GetDefaultBackground()
        {
            return Brushes.Transparent.ToString();
        }
    }
}
