/*
 * Turns a value into a dictionary from each SeriesTypes member that EnumUtils.GetFiltered returns
 * for it to that member's localized description, as a one-way binding source.
 */
namespace BoardToolbox.Controls
{
    using System;
    using System.Linq;
    using System.Windows.Data;

    using BoardSilverlightSharedStructures;

    using global::BoardUtilities.Globalization;
    using System.Globalization;

    public class AvailableSeriesTypesConverter : BaseConverter<AvailableSeriesTypesConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value yields null rather than an empty dictionary.
            if (value == null)
            {
                return null;
            }
            return EnumUtils.GetFiltered(typeof(SeriesTypes), value).Cast<SeriesTypes>().ToDictionary(item => item, item => Localize.Me(item.GetDescription()));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
