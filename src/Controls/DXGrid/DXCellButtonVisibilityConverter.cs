/*
 * Reports, as a boolean, whether a cell's button applies. It is true only for an unlocked cell in
 * a DataViewLayout that has both column and row attributes, whose row is not a locked subtotal
 * from the grand total, and whose block uses the Keys appearance. Anything else, including a
 * missing value, gives false.
 */
using System;
using System.Globalization;
using System.Windows;
using BoardSharedStructures;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{
	public class DXCellButtonVisibilityConverter : DXBaseMultiBindingConverter<DXCellButtonVisibilityConverter>
	{
		public override object Convert(object[] values, Type targetType, object parameter,
			CultureInfo culture)
		{
			BoardDataViewValue value = GetValueFromDataRowView(values);
			if (value != null)
			{
				var layout = value.Owner.Layout as DataViewLayout;
				if (layout != null && !value.IsLocked &&
					value.ColumnAttribute != null && value.RowAttribute != null
					&& value.RowAttribute.LTVGtype != LTVGenum.LockedSubtotalFromGrandTotal
					&& layout.BlocksAppearance.ContainsKey(value.ColumnAttribute.BlockID)
					&& layout.BlocksAppearance[value.ColumnAttribute.BlockID] == BlockAppearance.Keys)
				{
					return true;
				}
			}
			return false;
		}
	}
}
