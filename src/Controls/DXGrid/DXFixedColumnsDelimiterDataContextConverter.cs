/*
 * Builds a FixedColumnsDelimiterDataContext for a grid row. It fills the context only when the
 * grid has unbalanced hierarchies; otherwise it returns it empty, or returns null if the row
 * handle is not an int. The background comes from the shared cell-background converter applied to
 * the first label column. The width grows by 24 for each ancestor group row with exactly one
 * child. Border colour and thickness are read from the first label column's cell value after the
 * border converter has run on a RowData built for this row.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using DevExpress.Utils;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Printing;
using System.Reflection;
using BoardSharedStructures;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{
	public class DXFixedColumnsDelimiterDataContextConverter : DXUnbalancedHierarchiesConverter<DXFixedColumnsDelimiterDataContextConverter>
	{
		/// <summary>
		/// Both converters are static instances shared by every call.
		/// </summary>
		private static readonly DXLRBorderBrushConverter _borderBrushConverter = new DXLRBorderBrushConverter();
		private static readonly DXCellBackgroundConverter _backgroundConverter = new DXCellBackgroundConverter();

		public override object Convert(object[] values, Type targetType, object parameter,
			CultureInfo culture)
		{
			if (!(values[0] is int))
				return null;

			FixedColumnsDelimiterDataContext result = new FixedColumnsDelimiterDataContext();
			int rowHandle = (int)values[0];
			DXGridControl control = values[1] as DXGridControl;
			if (control != null && DXUtils.HasUnbalancedHierarchies(control))
			{
				GridControl grid = control.Grid;
				DataRowView row = grid.GetRow(rowHandle) as DataRowView;
				if (row != null)
				{
					object[] bv = new object[] { control.Grid.Columns[control.Table.FirstLabelColumnPosition], row, rowHandle };
					result.Background = _backgroundConverter.Convert(bv, typeof(Brush), null,
						              CultureInfo.CurrentCulture) as Brush;
					int currentRowHandle = grid.GetParentRowHandle(rowHandle);
					double offset = 0;
					// Walks up through the group-row ancestors and counts those with exactly one
					// child. For example, two such parents give a width of 24 * 2 + 1 = 49.
					for (; grid.IsValidRowHandle(currentRowHandle) && grid.IsGroupRowHandle(currentRowHandle);
						currentRowHandle = grid.GetParentRowHandle(currentRowHandle))
					{
						if (grid.IsValidRowHandle(currentRowHandle))
						{
							if (grid.GetChildRowCount(currentRowHandle) == 1)
								offset += 1;
						}
					}
					result.Width = 24 * offset + 1;
					RowData bdr = new RowData(new GridPrintingDataTreeBuilder(grid.View as TableView, 0, new ItemsGenerationSimpleStrategy(grid.View),
						null), false, true)
					{
						Row = row
					};

					// RowHandle is looked up by name and set through reflection after the object
					// is constructed.
					PropertyInfo rowHandleProperty = bdr.GetType().GetProperty("RowHandle");
					rowHandleProperty.SetValue(bdr, new RowHandle(rowHandle), null);
					_borderBrushConverter.Convert(new object[] { grid.Columns[control.Table.FirstLabelColumnPosition], bdr, rowHandle }, typeof(Brush), null,
						CultureInfo.CurrentCulture);
					var thebdv = (BoardDataViewValue)row[control.Table.FirstLabelColumnPosition];
					result.BorderBrush = thebdv.RightBorderColor;
					// The left side is 0, the top takes the bottom border's Top value, and the
					// right and bottom come from the cell's right and bottom thicknesses.
					result.BorderThickness = new Thickness(0, thebdv.BottomBorderThickness.Top, thebdv.RightBorderThickness.Right,
						thebdv.BottomBorderThickness.Bottom);
				}
			}
			return result;
		}
	}
}
