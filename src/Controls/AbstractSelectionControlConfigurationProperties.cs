/*
 * Holds the font, colour and database settings that selection-style controls share, in a form that
 * survives serialization. Each WPF-typed setting is kept as a [NonSerialized] object plus a
 * serialized string name. Its getter and setter go through the base class's GetPropertyValue and
 * SetPropertyValue helpers, with a default string as the fallback. Plain values such as the font
 * size and the database name are stored directly and raise NotifyPropertyChanged themselves.
 */
using System;
using BoardUtilities;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using System.Linq.Expressions;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    [Serializable]
    public abstract class AbstractSelectionControlConfigurationProperties : ControlConfigurationProperties
    {
        
        /// <summary>
        /// Default strings handed to GetPropertyValue when no name has been saved. The brush
        /// defaults are kept as the brush's string form, not as brush objects.
        /// </summary>
        private string _defaultFontFamily = "Tahoma";
        private double _fontSize = 12;
        private string _defaultFontStyle = "Normal";
        private string _defaultFontWeight = "Normal";
        private string _defaultForeground = System.Windows.Media.Brushes.Black.ToString();
        private string _defaultBorderBrush = System.Windows.Media.Brushes.Gray.ToString();

        /// <summary>
        /// Only the string half of each pair is serialized, so after deserialization the object
        /// field is empty and only the saved name remains for the getter to work from.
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
        private string _selectedDatabase;

        

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily FontFamily
        {
            // Passes the cached object, the target type, the saved name and the default to
            // GetPropertyValue, then casts the result. FontStyle, FontWeight and Foreground follow
            // the same pattern.
            get { return (FontFamily)GetPropertyValue(ref _fontFamily, typeof(FontFamily), _fontFamilyName, _defaultFontFamily); }
            set { SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public double FontSize
        {
            // A double serializes as it is, so FontSize needs no companion name field.
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle FontStyle
        {
            get { return (FontStyle)GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle); }
            set { SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public FontWeight FontWeight
        {
            get { return (FontWeight)GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight); }
            set { SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight"); }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush Foreground
        {
            get { return (Brush)GetPropertyValue(ref _foreground, typeof(Brush), _foregroundName, _defaultForeground); }
            set { SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string SelectedDatabase
        {
            get
            {
                // The first read while the value is empty copies the current screen's default
                // database, and that copy is kept. No change notification is raised for it. With
                // no current screen, the empty value is returned unchanged.
                if (string.IsNullOrEmpty(_selectedDatabase) && BoardContext.Current.CurrentScreen != null)
                {
                    _selectedDatabase = BoardContext.Current.CurrentScreen.DefaultDatabase;
                }
                return _selectedDatabase;
            }
            set
            {
                _selectedDatabase = value;
                NotifyPropertyChanged("SelectedDatabase");
            }
        }
    }
}
