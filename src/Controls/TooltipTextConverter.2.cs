/*
 * Turns a Telerik heatmap cell data point into tooltip text with three lines: the column heading
 * with its element description in brackets, then the row header, then the formatted value after
 * "Value:". Anything that is not a cell point on a BoardHeatMapRow, or that points past the row's
 * cells, yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using BoardSharedStructures;
using Telerik.Windows.Controls.HeatMap;

namespace BoardToolbox.Controls
{
public class TooltipTextConverter : Freezable, IValueConverter
{
public static readonly DependencyProperty BlocksProperty = DependencyProperty.Register("Blocks", typeof(IEnumerable<Block>), typeof(TooltipTextConverter), new PropertyMetadata(null));
public IEnumerable<Block> Blocks
{
get { return (IEnumerable<Block>)GetValue(BlocksProperty); }
set { SetValue(BlocksProperty, value); }
}
public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
{
	var p = value as HeatMapCellDataPoint;
	if (p == null)
	{
		return string.Empty;
	}

	var row = p.DataItem as BoardHeatMapRow;
	if (row == null)
	{
		return string.Empty;
	}

	// For example, column index 5 on a row with 5 cells is out of range and returns empty.
	if (p.ColumnIndex >= row.Cells.Count)
	{
		return string.Empty;
	}

	// The cell value is cast directly, so a value of any other type throws here instead of
	// returning empty.
	var attribute = ((BoardDataViewValue)row.Cells[p.ColumnIndex].Value).ColumnAttribute;
	string result = attribute.ColHeading + " [" + attribute.ElementDescription + "]\n";
	BoardHeatmapCell cell = row.Cells[p.ColumnIndex];
	return result + row.RowHeader + "\nValue: " + cell.Value.GetFormattedValue();
}

public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
{
	throw new NotSupportedException();
}
protected override Freezable CreateInstanceCore()
{
	return new TooltipTextConverter();
}
}

}
