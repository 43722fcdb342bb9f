// Stand-in for Telerik UI for WPF (ChartView): how a series reads a value (category, value, low,
// high) from each bound item, by property name.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Reads one property, by name, from each item a series is bound to. A XAML attribute gives
    /// the name as text.
    /// </summary>
    [TypeConverter(typeof(PropertyNameDataPointBindingConverter))]
    public class PropertyNameDataPointBinding
    {
        /// <summary>
        /// Reads the property with the name.
        /// </summary>
        public PropertyNameDataPointBinding(string propertyName)
        {
            PropertyName = propertyName;
        }

        /// <summary>
        /// The name of the property read.
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// The property's value on the item; null when the item is null or has no such property.
        /// </summary>
        internal object GetValue(object item)
        {
            if (item == null || string.IsNullOrEmpty(PropertyName))
            {
                return null;
            }

            var property = TypeDescriptor.GetProperties(item)[PropertyName];
            return property == null ? null : property.GetValue(item);
        }

        /// <summary>
        /// The property's value on the item as a number; null when it is missing or not a
        /// number.
        /// </summary>
        internal double? GetNumber(object item)
        {
            var value = GetValue(item);
            if (value == null || value is string)
            {
                return null;
            }

            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Makes a <see cref="PropertyNameDataPointBinding"/> from the property name written in XAML.
    /// </summary>
    public class PropertyNameDataPointBindingConverter : TypeConverter
    {
        /// <summary>
        /// Text can be converted.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// The binding of the property the text names.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var propertyName = value as string;
            return propertyName != null ? new PropertyNameDataPointBinding(propertyName) : base.ConvertFrom(context, culture, value);
        }
    }
}
