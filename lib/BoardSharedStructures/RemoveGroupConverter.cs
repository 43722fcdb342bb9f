using System;
using System.Globalization;
using System.Windows.Data;

namespace BoardSharedStructures
{
    /// <summary>
    /// Takes off the group code that grouped charts put in front of a category label (the first
    /// <see cref="GroupCodeLength"/> characters of the group's label), leaving the category
    /// itself.
    /// </summary>
    public class RemoveGroupConverter : IValueConverter
    {
        /// <summary>
        /// The number of characters of the group code in front of a grouped category.
        /// </summary>
        public const int GroupCodeLength = 8;

        /// <summary>
        /// The label without its group code; values that are not text, or too short to hold a
        /// code, come back as they are.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (text == null || text.Length < GroupCodeLength)
            {
                return value;
            }
            return text.Substring(GroupCodeLength);
        }

        /// <summary>
        /// The group code cannot be put back; the binding source is left as it is.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
