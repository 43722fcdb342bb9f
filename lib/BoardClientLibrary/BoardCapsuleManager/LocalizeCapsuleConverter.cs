using System;
using System.Globalization;
using System.Windows.Data;
using BoardUtilities.Globalization;

namespace BoardCapsuleManager
{
    /// <summary>
    /// Translates a text of the capsule (the first value) with the capsule's tables, except in
    /// design mode; the other values (the design-mode flag) only make the binding run again. An
    /// empty text gives null, so no tooltip shows.
    /// </summary>
    public class LocalizeCapsuleConverter : IMultiValueConverter
    {
        /// <summary>
        /// Returns the translated text of the first value.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var text = values == null || values.Length == 0 ? null : values[0] as string;
            return string.IsNullOrEmpty(text) ? null : text.CapsuleWithCheckDesignMode();
        }

        /// <summary>
        /// Not supported: the translated text is not written back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
