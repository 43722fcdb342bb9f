/*
 * Builds a point-and-click formula string from grid cells the user selected, with positions taken
 * relative to a target cell. GetFormula keeps only the selected values whose block is in the
 * layout and takes the block of the left-most one. Within that block it finds a top-left and a
 * bottom-right corner and renders each one through GetPositionAsString as a "row;column" pair. A
 * lone corner can carry the dynamic mode's formula text, while two corners become a Range. The
 * result may then be wrapped in an aggregation and suffixed with a writeback cube name. Absolute
 * references resolve element codes through the board server service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUtilities;
using MoreLinq;

namespace BoardToolbox.Controls.DXGrid {
	public static class DXPointAndClickFormula
	{
		public static string GetFormula(CoreLayout coreLayout, LayoutResponse result, BoardDataViewValue targetValue, IList<BoardDataViewValue> selectedValues, PaCFormulaReferenceMode reference, DynamicFormulaMode dynamicFormulaMode, PaCFormulaAggregation formulaAggregation, Cube writebackCube)
		{
			// Selections from blocks the layout doesn't know are dropped, and if none remain the
			// formula is an empty string.
			var validSelectedValues = selectedValues.Where(x => coreLayout.Blocks.ContainsKey(x.GetBlockID())).ToList();
			if (!validSelectedValues.Any())
				return String.Empty;
			// MoreLinq's MinBy yields every value tied for the smallest column, and First keeps
			// the earliest of them in selection order.
			var leftMostValue = validSelectedValues.MinBy(x => x.ColumnPosition).First();
			BoardDataViewValue left = null;
			BoardDataViewValue right = null;
			// A corner moves only when a cell beats it on both row and column. For example, with
			// cells at (row 2, col 5) and then (row 3, col 4), neither beats the other, so both
			// corners stay on the first cell.
			foreach (var s in validSelectedValues.Where(x => x.GetBlockID() == leftMostValue.GetBlockID()))
			{
				if (left == null)
					left = s;
				if (right == null)
					right = s;
				if (s.RowPosition <= left.RowPosition && s.ColumnPosition <= left.ColumnPosition)
					left = s;
				if (s.RowPosition >= right.RowPosition && s.ColumnPosition >= right.ColumnPosition)
					right = s;
			}
			var leftPos = GetPositionAsString(coreLayout, result, targetValue, left, dynamicFormulaMode, reference);
			var blockLetter = coreLayout.Blocks[left.GetBlockID()].Letter;
			string formula = String.Empty;
			// This is a reference comparison, so the single-cell branch is taken only when both
			// corners are the same selected object.
			if (right != left)
			{
				var rightPos = GetPositionAsString(coreLayout, result, targetValue, right, dynamicFormulaMode, reference);
				formula = $"[@{blockLetter};Range({leftPos}:{rightPos})]";
			}
			else
			{
				// A single cell gets the mode's formula appended, as in "[@A;+1;*;Range.Up]". The
				// None mode's empty Formula adds nothing.
				formula =
					$"[@{blockLetter};{leftPos}{(!String.IsNullOrWhiteSpace(dynamicFormulaMode.Formula) ? ";" + dynamicFormulaMode.Formula : "")}]";
			}
			if (formulaAggregation != PaCFormulaAggregation.None)
			{
				// The enum's description text becomes the function name, as in "Desc( [@A;...] )".
				formula =
					$"{EnumUtils.GetDescription(formulaAggregation)}( {formula} )";
			}
			// The cube suffix is added only when the target row is not a Value row and a writeback
			// cube was given.
			if (targetValue.RowAttribute.LTVGtype != LTVGenum.Value && writebackCube != null)
			{
				formula = $"{formula} ! {writebackCube.Name}";
			}

			return formula;
		}
		private static object GetPositionAsString(CoreLayout coreLayout, LayoutResponse result, BoardDataViewValue targetValue, BoardDataViewValue value, DynamicFormulaMode dynamicFormulaMode, PaCFormulaReferenceMode reference)
		{
			// A "*" stays in any coordinate that is ignored, equal to the target, or unresolved.
			var rowPos = "*";
			var colPos = "*";
			if (reference == PaCFormulaReferenceMode.Relative)
			{
				if (!dynamicFormulaMode.IgnoreRow())
				{
					var p = value.RowPosition - targetValue.RowPosition;
					// The format "+#;-#" gives a signed offset such as "+2" or "-1", and a zero
					// offset becomes "*".
					rowPos = p != 0 ? p.ToString("+#;-#") : "*";
				}
				if (!dynamicFormulaMode.IgnoreColumn())
				{
					// Only columns of the same block are counted, from just after the lower
					// position up to and including the higher one. For example, with the value at
					// column 2, the target at 5, and columns 3, 4 and 5 in blocks B, X and B, p is
					// 2, and it becomes "-2" because the value is left of the target.
					var p = 0;
					var bid = value.GetBlockID();
					for (int i = Math.Min(value.ColumnPosition, targetValue.ColumnPosition) + 1; i <= Math.Max(value.ColumnPosition, targetValue.ColumnPosition); i++)
					{
						if (result.SpreadColAttributes[i].BlockID == bid)
							p++;
					}
					if (value.ColumnPosition < targetValue.ColumnPosition)
						p *= -1;
					colPos = p != 0 ? p.ToString("+#;-#") : "*";
				}
			}
			else
			{
				// In absolute mode, a coordinate becomes an element code only when it differs from
				// the target and its EntityIdx is positive.
				if (!dynamicFormulaMode.IgnoreRow() && value.RowPosition != targetValue.RowPosition && value.RowAttribute.EntityIdx > 0)
					rowPos = GetElementCodeFromAttribute(coreLayout, value.RowAttribute);
				if (!dynamicFormulaMode.IgnoreColumn() && value.ColumnPosition != targetValue.ColumnPosition && value.ColumnAttribute.EntityIdx > 0)
					colPos = GetElementCodeFromAttribute(coreLayout, value.ColumnAttribute);
			}
			return String.Format("{0};{1}", rowPos, colPos);
		}

		private static string GetElementCodeFromAttribute(CoreLayout coreLayout, ISpreadAttribute attribute)
		{
			// The element is looked up on the server by database name, entity index and element
			// index, and its Code is used.
			var rowElem = ServiceLocator.BoardServerService.GetElementByIdx(coreLayout.DatabaseName, attribute.EntityIdx, attribute.ElementIdx);
			return rowElem.Code;
		}
	}
}
