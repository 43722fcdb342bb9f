/*
 * Turns a grid element into display text for a column, using the layout held by the grid control.
 */
using System;
using System.Globalization;
using BoardSharedStructures;
using BoardUtilities;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{
	public class DXElementToDisplayConverter : DXBaseMultiBindingConverter<DXElementToDisplayConverter>
    {
		/// <summary>
		/// Formats through DXUtils using only the column's BlockID from the column.
		/// </summary>
		public static string GetElementAsString(Layout layout, BoardGridColumn column, Element element)
		{
			return DXUtils.GetElementAsString(layout, column.BlockID, element, null);
		}

        public override object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Expects element, column and control at positions 0, 1 and 2. If any is missing or
            // the control has no layout, a string in values[0] passes through unchanged, and
            // anything else, including null, becomes an empty string.
            Element element = values[0] as Element;
            BoardGridColumn column = values[1] as BoardGridColumn;
			DXGridControl control = values[2] as DXGridControl;
			if (element != null && column != null && control != null && control.Layout != null)
                return GetElementAsString(control.Layout, column, element);
            return values[0] as string != null ? values[0] : string.Empty;
		}
	}
}
