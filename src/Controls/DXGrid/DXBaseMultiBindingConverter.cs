/*
 * Base for multi-value converters whose binding supplies the grid column in values[0] and the
 * row's DataRowView in values[1]. GetValueFromDataRowView turns this pair into the cell's
 * BoardDataViewValue. ConvertBack throws.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    public abstract class DXBaseMultiBindingConverter<T> : BaseConverter<T>, IMultiValueConverter where T : class, new()
    {
        public abstract Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture);

        protected BoardDataViewValue GetValueFromDataRowView(Object[] values)
        {
            // A null, unset or non-column first value yields null, which callers treat as no cell.
            if (values[0] == null || values[0] == DependencyProperty.UnsetValue || !(values[0] is BoardGridColumn))
                return null;
            var boardGridColumn = (BoardGridColumn)values[0];
            var rowView = values[1] as DataRowView;
            if (rowView != null && boardGridColumn.PositionInDataTable < rowView.Row.Table.Columns.Count)
            {
                var retValue = rowView[boardGridColumn.PositionInDataTable] as BoardDataViewValue;
                // The as-cast turns a cell object that is not a BoardDataViewValue into null, and
                // a value whose owner table differs from the row's table is also rejected.
                if (retValue == null || retValue.Owner.Table == rowView.Row.Table)
                    return retValue;
                return null;
            }
            return null;
        }

        public virtual Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
