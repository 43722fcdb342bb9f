/*
 * Shows a grid row element only for the add-new record, or for rows whose first cell carries an
 * AttributeValue or AttributeRange row attribute. It collapses the element whenever a
 * ProcedureDrillDownAction is bound as the second value.
 */
using Infragistics.Windows.DataPresenter;
using System;
using System.Globalization;
using BoardSharedStructures;
using System.Windows.Data;
using System.Windows;



namespace BoardToolbox.Controls
{
    public class RowTypeToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var record = values[0] as DataRecord;
            var drillDownDummy = values[1] as ProcedureDrillDownAction;

            // A non-null drill-down action overrides everything else, so even the add record is
            // collapsed.
            if (record != null && drillDownDummy==null)
            {
                if (record.IsAddRecord)
                {
                    return Visibility.Visible;
                }
                else if (record.DataItem != null && record.Cells[0].Value is BoardDataViewValue) {

                    var data = (BoardDataViewValue)record.Cells[0].Value;
                    if (data.RowAttribute != null)
                    { 
                        // DetailAttributeRange rows are not listed here, so they fall through to
                        // Collapsed.
                        if (data.RowAttribute.LTVGtype == LTVGenum.AttributeValue || data.RowAttribute.LTVGtype == LTVGenum.AttributeRange)
                        {
                            return Visibility.Visible;
                        }
                    }
                }
            }
            return Visibility.Collapsed;
            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
