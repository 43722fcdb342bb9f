using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace BoardUtilities
{
    /// <summary>
    /// Serializable settings of a toolbox control, the base of every *ConfigurationProperties
    /// class. Values that are not serializable themselves (brushes, fonts) are kept twice: a live
    /// object that is not serialized, and its string form that is. <see cref="GetPropertyValue"/>
    /// rebuilds the live object from the string (or from a default) when it is missing, and
    /// <see cref="SetPropertyValue"/> stores both and raises <see cref="PropertyChanged"/>.
    /// </summary>
    [Serializable]
    public class ControlConfigurationProperties : INotifyPropertyChanged
    {
        [NonSerialized]
        private object _background;
        private string _backgroundName;

        [NonSerialized]
        private object _borderBrush;
        private string _borderBrushName;

        private Thickness _borderThickness = new Thickness(1);
        private double _width = double.NaN;
        private double _height = double.NaN;
        private string _toolTip;
        private string _annotation;
        private bool _isTransparent;
        private double _transparencyAlpha = 50;
        private bool _isDropShadowVisible;
        private bool _anchorScreenSize;
        private bool _disableDrillDown;
        private bool _enableSlideShow;
        private int _slideShowInterval = 5;

        /// <summary>
        /// Raised after a setting has changed, with the name of the property.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Background of the control. Without a stored value it is the brush given by
        /// <see cref="GetDefaultBackground"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        [IsStyleSetting]
        public virtual Brush Background
        {
            get { return GetValidBrush((Brush)GetPropertyValue(ref _background, typeof(Brush), _backgroundName, GetDefaultBackground())); }
            set { SetPropertyValue(ref _background, ref _backgroundName, value, "Background"); }
        }

        /// <summary>
        /// Border colour of the control. Without a stored value it is the brush given by
        /// <see cref="GetDefaultBorder"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        [IsStyleSetting]
        public virtual Brush BorderBrush
        {
            get { return (Brush)GetPropertyValue(ref _borderBrush, typeof(Brush), _borderBrushName, GetDefaultBorder()); }
            set { SetPropertyValue(ref _borderBrush, ref _borderBrushName, value, "BorderBrush"); }
        }

        /// <summary>
        /// Border thickness of the control, one pixel on each side by default.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public Thickness BorderThickness
        {
            get { return _borderThickness; }
            set
            {
                _borderThickness = value;
                NotifyPropertyChanged("BorderThickness");
            }
        }

        /// <summary>
        /// Width of the control on the page; NaN until it has been placed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double Width
        {
            get { return _width; }
            set
            {
                _width = value;
                NotifyPropertyChanged("Width");
            }
        }

        /// <summary>
        /// Height of the control on the page; NaN until it has been placed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual double Height
        {
            get { return _height; }
            set
            {
                _height = value;
                NotifyPropertyChanged("Height");
            }
        }

        /// <summary>
        /// Tooltip text of the control, as stored in the capsule (translated when shown).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                _toolTip = value;
                NotifyPropertyChanged("ToolTip");
            }
        }

        /// <summary>
        /// Annotation of the control: a flow document saved as a string.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string Annotation
        {
            get { return _annotation; }
            set
            {
                _annotation = value;
                NotifyPropertyChanged("Annotation");
            }
        }

        /// <summary>
        /// Whether the control is drawn partly transparent (see <see cref="TransparencyAlpha"/>).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public bool IsTransparent
        {
            get { return _isTransparent; }
            set
            {
                _isTransparent = value;
                NotifyPropertyChanged("IsTransparent");
            }
        }

        /// <summary>
        /// Opacity of a transparent control in percent, from 0 (invisible) to 100 (opaque).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public double TransparencyAlpha
        {
            get { return _transparencyAlpha; }
            set
            {
                _transparencyAlpha = Math.Max(0, Math.Min(100, value));
                NotifyPropertyChanged("TransparencyAlpha");
            }
        }

        /// <summary>
        /// Whether the control casts a drop shadow.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public bool IsDropShadowVisible
        {
            get { return _isDropShadowVisible; }
            set
            {
                _isDropShadowVisible = value;
                NotifyPropertyChanged("IsDropShadowVisible");
            }
        }

        /// <summary>
        /// Whether the control fills the whole screen area instead of keeping its own size and
        /// position.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool AnchorScreenSize
        {
            get { return _anchorScreenSize; }
            set
            {
                _anchorScreenSize = value;
                NotifyPropertyChanged("AnchorScreenSize");
            }
        }

        /// <summary>
        /// Whether drill-down is switched off for the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool DisableDrillDown
        {
            get { return _disableDrillDown; }
            set
            {
                _disableDrillDown = value;
                NotifyPropertyChanged("DisableDrillDown");
            }
        }

        /// <summary>
        /// Whether a control that shows one item at a time moves to the next one by itself every
        /// <see cref="SlideShowInterval"/> seconds.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool EnableSlideShow
        {
            get { return _enableSlideShow; }
            set
            {
                _enableSlideShow = value;
                NotifyPropertyChanged("EnableSlideShow");
            }
        }

        /// <summary>
        /// Seconds between two slides of the slide show.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int SlideShowInterval
        {
            get { return _slideShowInterval; }
            set
            {
                _slideShowInterval = value;
                NotifyPropertyChanged("SlideShowInterval");
            }
        }

        /// <summary>
        /// String form of the background used when none is stored: opaque white. Subclasses
        /// override it to give their control another default.
        /// </summary>
        protected virtual string GetDefaultBackground()
        {
            return Brushes.White.ToString();
        }

        /// <summary>
        /// String form of the border colour used when none is stored: transparent, that is no
        /// visible border. Subclasses override it to give their control another default.
        /// </summary>
        protected virtual string GetDefaultBorder()
        {
            return Brushes.Transparent.ToString();
        }

        /// <summary>
        /// Returns <paramref name="brush"/> when it can be drawn; a missing brush, or an image
        /// brush without an image, is replaced by the default background.
        /// </summary>
        protected Brush GetValidBrush(Brush brush)
        {
            ImageBrush imageBrush = brush as ImageBrush;
            if (brush != null && (imageBrush == null || imageBrush.ImageSource != null))
            {
                return brush;
            }
            return (Brush)ConvertFromStoredString(typeof(Brush), GetDefaultBackground(), false);
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for <paramref name="propertyName"/>.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns the live value kept in <paramref name="field"/>. When it is missing (after
        /// deserialization, or before the first set) it is rebuilt from its stored string
        /// <paramref name="name"/>, or from <paramref name="defaultValue"/> when nothing is
        /// stored, and kept in the field.
        /// </summary>
        /// <param name="field">Cache of the live value.</param>
        /// <param name="type">Type of the value, e.g. Brush or FontFamily.</param>
        /// <param name="name">Stored string form, null when never set.</param>
        /// <param name="defaultValue">The default value, or its string form.</param>
        /// <param name="isXamlDefault">True when <paramref name="defaultValue"/> is XAML (for
        /// example a gradient brush) rather than a plain converter string.</param>
        protected object GetPropertyValue(ref object field, Type type, string name, object defaultValue, bool isXamlDefault = false)
        {
            if (field != null)
            {
                return field;
            }
            object value = null;
            if (!string.IsNullOrEmpty(name))
            {
                value = ConvertFromStoredString(type, name, false);
            }
            if (value == null && defaultValue != null)
            {
                string defaultText = defaultValue as string;
                value = defaultText != null && type != typeof(string)
                    ? (defaultText.Length > 0 ? ConvertFromStoredString(type, defaultText, isXamlDefault) : null)
                    : defaultValue;
            }
            field = value;
            return value;
        }

        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> and its string form in
        /// <paramref name="name"/> (a solid colour as "#AARRGGBB", any other brush as XAML, other
        /// values through their type converter), then raises <see cref="PropertyChanged"/>.
        /// </summary>
        protected void SetPropertyValue(ref object field, ref string name, object value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            name = ConvertToStoredString(value);
            NotifyPropertyChanged(propertyName);
        }

        private static string ConvertToStoredString(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is SolidColorBrush)
            {
                return value.ToString();
            }
            if (value is Brush)
            {
                return XamlWriter.Save(value);
            }
            TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
            if (converter != null && converter.CanConvertTo(typeof(string)))
            {
                return converter.ConvertToInvariantString(value);
            }
            return value.ToString();
        }

        private static object ConvertFromStoredString(Type type, string text, bool isXaml)
        {
            try
            {
                if (isXaml || text.TrimStart().StartsWith("<", StringComparison.Ordinal))
                {
                    return XamlReader.Parse(text);
                }
                if (type == typeof(string))
                {
                    return text;
                }
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                if (converter != null && converter.CanConvertFrom(typeof(string)))
                {
                    return converter.ConvertFromInvariantString(text);
                }
            }
            catch (Exception ex)
            {
                if (!(ex is FormatException || ex is NotSupportedException || ex is ArgumentException || ex is XamlParseException || ex is InvalidOperationException))
                {
                    throw;
                }
            }
            return null;
        }
    }
}
