/*
 * Returns values[0] as text, or an empty string when the item height in values[1] is too small to
 * fit a text line.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    public class ItemTextConverter : BaseConverter<ItemTextConverter>, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //COMPARE TEXT BLOCK HEIGHT WITH ITEM HEIGHT
            var value = double.Parse(values[1].ToString());
            var minSize = TextHelper.GetMinimumHeight();
            // The text shows when the minimum height is at most the height minus 5; for example, a
            // minimum of 14 with a height of 18 gives 14 > 13, so the text is hidden.
            return !(minSize > value - 5) ? values[0].ToString() : "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
