/*
 * Builds a sparkline tooltip thumbnail for a grid cell from its owner's layout, result and the
 * DataRow behind the cell. It returns null when the cell has no value or no column attribute.
 */
using System;
using System.Data;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    public class DXSparklineConverter : DXBaseMultiBindingConverter<DXSparklineConverter>
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var valueFromDataRowView = GetValueFromDataRowView(values);
            if (valueFromDataRowView != null && valueFromDataRowView.ColumnAttribute != null)
            {
                var owner = valueFromDataRowView.Owner;                
                // RowPosition is mapped through RowPositionToDataRow to the index of the DataRow
                // in the owner's table.
                var dataRow = ((DataTable)owner.Table).Rows[owner.Table.RowPositionToDataRow[valueFromDataRowView.RowPosition]];
                return DataViewUtils.GenerateThumbnailToolTipForSparkLine((DataViewLayout)(object)owner.Layout, owner.Result, dataRow);
            }
            return null;
        }
    }
}
