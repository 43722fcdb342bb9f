using System;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Sets the visibility value of the master expander;
    /// </summary>
    public sealed class DXDrilldownVisibilityConverter : BaseConverter<DXDrilldownVisibilityConverter>, IMultiValueConverter
    {
        /// <summary>
        /// Converts all MasterItems to collapsed.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Input contract: values[0] is the visibility flag and values[1] is the grid. Until the
            // grid resolves, values[1] may be unset or null; with no grid there is nothing to
            // drill from, so the expander is collapsed.
            var gridControl = values[1] as DXGridControl;
            if (gridControl == null)
            {
                return Visibility.Collapsed;
            }

            //Suppressing Drill Down
            if (DrillDownHelper.DrillDownIsDisabledOnDataView(gridControl)){
                return Visibility.Collapsed;               
            }


            if (values[0] is bool && (bool)values[0])
            {
                return Visibility.Visible;
            }
            // In a master layout the expander is Hidden rather than Collapsed, so it keeps its
            // space and rows stay aligned.
            return gridControl.IsMasterLayout ? Visibility.Hidden : Visibility.Collapsed;
        }

        /// <summary>
        /// Convert Back, not supported!
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
