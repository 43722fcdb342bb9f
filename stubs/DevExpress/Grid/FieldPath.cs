// Stand-in for DevExpress's WPF grid: reads and writes a row's value through a column's field name.
using System;
using System.ComponentModel;
using System.Globalization;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Reads and writes the value a field name points at in a row. A field name is a property
    /// name, or a dotted path of them ("Column3.FormattedValue": the row's Column3 value, then
    /// that value's FormattedValue). Properties are found through the type descriptor, so a
    /// DataRowView's columns count as properties.
    /// </summary>
    internal static class FieldPath
    {
        /// <summary>
        /// The value at <paramref name="path"/> in <paramref name="row"/>; null when a step of
        /// the path has no value or no such property.
        /// </summary>
        public static object GetValue(object row, string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            object current = row;
            foreach (var name in path.Split('.'))
            {
                current = GetProperty(current, name);
            }
            return current;
        }

        /// <summary>
        /// Writes <paramref name="value"/> at <paramref name="path"/> in <paramref name="row"/>,
        /// converting it to the property's type; false when the path cannot take it.
        /// </summary>
        public static bool SetValue(object row, string path, object value)
        {
            if (string.IsNullOrEmpty(path)) return false;
            var names = path.Split('.');
            object owner = row;
            for (int i = 0; i < names.Length - 1; i++)
            {
                owner = GetProperty(owner, names[i]);
            }
            if (owner == null) return false;
            var property = TypeDescriptor.GetProperties(owner).Find(names[names.Length - 1], false);
            if (property == null || property.IsReadOnly) return false;
            object converted;
            if (!TryConvert(value, property, out converted)) return false;
            property.SetValue(owner, converted);
            return true;
        }

        private static object GetProperty(object owner, string name)
        {
            if (owner == null || owner is DBNull) return null;
            var property = TypeDescriptor.GetProperties(owner).Find(name, false);
            if (property == null) return null;
            var value = property.GetValue(owner);
            return value is DBNull ? null : value;
        }

        private static bool TryConvert(object value, PropertyDescriptor property, out object converted)
        {
            var type = property.PropertyType;
            converted = value;
            if (value == null)
            {
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            }
            if (type.IsInstanceOfType(value)) return true;
            try
            {
                var converter = property.Converter;
                if (converter != null && converter.CanConvertFrom(value.GetType()))
                {
                    converted = converter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
                    return true;
                }
                converted = Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                // Type converters report a text they cannot read with a plain Exception.
                converted = null;
                return false;
            }
        }
    }
}
