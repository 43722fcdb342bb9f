/*
 * Base for single-value converters whose bound value is a DevExpress EditGridCellData. Subclasses
 * implement Convert and call GetValue to reach the BoardDataViewValue stored in the cell's
 * DataRowView at the column's table position. ConvertBack throws, so these converters work only in
 * one-way bindings.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    public abstract class DXBaseBindingConverter<T>: BaseConverter<T>, IValueConverter 
        where T : class, new()
    {
        public abstract object Convert(Object value, Type targetType, Object parameter, CultureInfo culture);

        protected static BoardDataViewValue GetValue(Object value)
        {
            var editGridCellData = value as DevExpress.Xpf.Grid.EditGridCellData;

            if (editGridCellData == null || editGridCellData.RowData == null || editGridCellData.RowData.Row == null || editGridCellData.Column == null)
                return null;

            var dataRowView = (DataRowView) editGridCellData.RowData.Row;
            var boardGridColumn = (BoardGridColumn) editGridCellData.Column;

            // A column position beyond the row's table, or a stored value owned by a different
            // table, gives null instead of a value.
            if (boardGridColumn.PositionInDataTable < dataRowView.Row.Table.Columns.Count)
            {
                var retValue = (BoardDataViewValue) dataRowView[boardGridColumn.PositionInDataTable];
                if (retValue.Owner.Table == dataRowView.Row.Table)
                    return retValue;
                return null;
            }
            return null;
        }

        public virtual Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
