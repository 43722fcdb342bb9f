/*
 * Multi-value converter that returns values[1] when values[0] reads "Screens", values[2] for any
 * other non-null first value, and null when the first value is null. A non-null first value needs
 * at least three values.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace BoardToolbox.Controls
{
    public class StructureDispatcherConverter : IMultiValueConverter
    {

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetTypes, object parameter, CultureInfo culture)
        {
            if (values[0] != null)
            {

                if (values[0].ToString() == "Screens")
                {
                    return values[1];
                }
                else
                {
                    return values[2];
                }

            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
