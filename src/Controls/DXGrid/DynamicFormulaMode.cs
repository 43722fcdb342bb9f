/*
 * Defines the dynamic formula modes offered for point-and-click formulas. Each mode joins its
 * category and name into formula text, decides which grid cells to highlight relative to a
 * selected cell, and can tell the formula builder to drop the row or column offset.
 * GetDynamicFormulaModes discovers the concrete subclasses in this assembly by reflection,
 * instantiates them, and keeps those that accept the layout. The Range, Count and CountEX families
 * share the protected direction helpers for Whole, Up, Down, Left, Right, Vertical and Horizontal.
 * The Point modes each pick out one target cell, and the None mode highlights nothing and yields
 * an empty formula.
 */
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BoardToolbox.Controls.DXGrid
{
	/// <summary>
	/// Every concrete subclass needs a public parameterless constructor, because
	/// GetDynamicFormulaModes builds instances with Activator.CreateInstance, which throws
	/// otherwise.
	/// </summary>
	public abstract class DynamicFormulaMode
	{
		public abstract string Category { get; }
		public abstract string Name { get; }

		/// <summary>
		/// Tells whether value should be highlighted while selectedValue is the selected cell,
		/// judged by their grid row and column positions.
		/// </summary>
		public abstract bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value);

		public virtual string Formula
		{
			// For example, the Up mode of the Range family yields "Range.Up".
			// DXPointAndClickFormula appends this text to a single-cell reference when it is not
			// blank.
			get { return String.Format("{0}.{1}", Category, Name); }
		}

		public virtual string DisplayFormula
		{
			get { return Formula; }
		}

		/// <summary>
		/// Lets a mode hide itself for some layouts; hasGroups comes straight from
		/// GetDynamicFormulaModes.
		/// </summary>
		protected virtual bool UseWithThisLayout(bool hasGroups)
		{
			return true;
		}

		public static IEnumerable<DynamicFormulaMode> GetDynamicFormulaModes(bool hasGroups)
		{
			// The query is lazy, so each enumeration creates fresh instances. Their order follows
			// Assembly.GetTypes.
			return Assembly.GetAssembly(typeof(DynamicFormulaMode)).GetTypes()
					//get all classes, which extends DynamicFOrmulaMode
					.Where(t => t.IsSubclassOf(typeof(DynamicFormulaMode)) && !t.IsAbstract)
					//create instances
					.Select(Activator.CreateInstance).OfType<DynamicFormulaMode>().Where(x => x.UseWithThisLayout(hasGroups));
		}

		#region helper methods

		/// <summary>
		/// Checks the half-open range from the smaller position up to but not including the larger
		/// one. For selValPos 2 and pos 5, it checks indices 2, 3 and 4; equal positions check
		/// nothing and return true.
		/// </summary>
		private static bool CheckAttributes(
			  IList<ISpreadAttributeWithType> attrs
			, int selValPos
			, int pos)
		{
			for (int i = Math.Min(selValPos, pos), max = Math.Max(selValPos, pos); i < max; i++)
			{
				if (attrs[i].LTVGtype != LTVGenum.Value)
					return false;
			}
			return true;
		}

		/// <summary>
		/// A cell qualifies when it is a value cell, the selected cell is a value or total, both
		/// share a block, and every attribute between them on both axes is a Value.
		/// </summary>
		protected bool IsValueValid(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			if (!value.IsLTVGValue() || !selectedValue.IsLTVGValueOrTotal())
				return false;
			if (value.GetBlockID() != selectedValue.GetBlockID())
				return false;

			// Attributes are read from the value's own owner result, so both cells are assumed to
			// come from the same grid.
			if (!CheckAttributes(value.Owner.Result.SpreadColAttributes, selectedValue.ColumnPosition, value.ColumnPosition))
				return false;
			if (!CheckAttributes(value.Owner.Result.SpreadRowAttributes, selectedValue.RowPosition, value.RowPosition))
				return false;
			return true;
		}

		/// <summary>
		/// Whole highlights every qualifying cell in the block, with no direction constraint.
		/// </summary>
		protected bool IsWhole(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsValueValid(selectedValue, value);
		}

		/// <summary>
		/// Up means same column and a strictly smaller row, so the selected cell itself is never
		/// highlighted; the other direction helpers follow the same pattern.
		/// </summary>
		protected bool IsUp(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsValueValid(selectedValue, value) && value.ColumnPosition == selectedValue.ColumnPosition && value.RowPosition < selectedValue.RowPosition;
		}

		protected bool IsDown(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsValueValid(selectedValue, value) && value.ColumnPosition == selectedValue.ColumnPosition && value.RowPosition > selectedValue.RowPosition;
		}

		protected bool IsLeft(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsValueValid(selectedValue, value) && value.RowPosition == selectedValue.RowPosition && value.ColumnPosition < selectedValue.ColumnPosition;
		}

		protected bool IsRight(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsValueValid(selectedValue, value) && value.RowPosition == selectedValue.RowPosition && value.ColumnPosition > selectedValue.ColumnPosition;
		}

		/// <summary>
		/// Vertical and Horizontal include the selected cell itself when it passes IsValueValid.
		/// </summary>
		protected bool IsVertical(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsValueValid(selectedValue, value) && value.ColumnPosition == selectedValue.ColumnPosition;
		}

		protected bool IsHorizontal(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsValueValid(selectedValue, value) && value.RowPosition == selectedValue.RowPosition;
		}

		#endregion

		/// <summary>
		/// When true, GetPositionAsString leaves the column coordinate as "*" in both relative and
		/// absolute references.
		/// </summary>
		public virtual bool IgnoreColumn()
		{
			return false;
		}

		/// <summary>
		/// When true, the row coordinate is left as "*".
		/// </summary>
		public virtual bool IgnoreRow()
		{
			return false;
		}
	}

	/// <summary>
	/// This mode never highlights anything. Its empty Formula adds nothing to a single-cell
	/// reference, while its list text reads "None".
	/// </summary>
	public class NoneDynamicFormulaMode : DynamicFormulaMode
	{
		public override string Category { get { return "None"; } }
		public override string Name { get { return "None"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return false;
		}

		public override string Formula
		{
			get { return String.Empty; }
		}

		public override string DisplayFormula
		{
			get { return "None"; }
		}
	}

	#region range

	public abstract class RangeDynamicFormulaMode : DynamicFormulaMode
	{
		public override string Category { get { return "Range"; } }
	}

	/// <summary>
	/// Because both axes are ignored, the reference renders as "*;*" whatever cell is clicked.
	/// </summary>
	public class RangeWholeDynamicFormulaMode : RangeDynamicFormulaMode
	{
		public override string Name { get { return "Whole"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsWhole(selectedValue, value);
		}

		public override bool IgnoreColumn()
		{
			return true;
		}

		public override bool IgnoreRow()
		{
			return true;
		}
	}

	public class RangeUpDynamicFormulaMode : RangeDynamicFormulaMode
	{
		public override string Name { get { return "Up"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsUp(selectedValue, value);
		}
	}

	public class RangeDownDynamicFormulaMode : RangeDynamicFormulaMode
	{
		public override string Name { get { return "Down"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsDown(selectedValue, value);
		}
	}

	public class RangeLeftDynamicFormulaMode : RangeDynamicFormulaMode
	{
		public override string Name { get { return "Left"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsLeft(selectedValue, value);
		}
	}

	public class RangeRightDynamicFormulaMode : RangeDynamicFormulaMode
	{
		public override string Name { get { return "Right"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsRight(selectedValue, value);
		}
	}

	/// <summary>
	/// Highlighted cells share the selected column, so only the column offset is kept and the row
	/// offset is ignored.
	/// </summary>
	public class RangeVerticalDynamicFormulaMode : RangeDynamicFormulaMode
	{
		public override string Name { get { return "Vertical"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsVertical(selectedValue, value);
		}

		public override bool IgnoreRow()
		{
			return true;
		}
	}

	/// <summary>
	/// Highlighted cells share the selected row, so only the row offset is kept and the column
	/// offset is ignored.
	/// </summary>
	public class RangeHorizontalDynamicFormulaMode : RangeDynamicFormulaMode
	{
		public override string Name { get { return "Horizontal"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsHorizontal(selectedValue, value);
		}

		public override bool IgnoreColumn()
		{
			return true;
		}
	}

	#endregion

	#region count

	/// <summary>
	/// Uses the same highlight and ignore rules as the Range family and differs only in the
	/// Category text placed in the formula.
	/// </summary>
	public abstract class CountDynamicFormulaMode : DynamicFormulaMode
	{
		public override string Category { get { return "Count"; } }
	}

	public class CountWholeDynamicFormulaMode : CountDynamicFormulaMode
	{
		public override string Name { get { return "Whole"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsWhole(selectedValue, value);
		}

		public override bool IgnoreColumn()
		{
			return true;
		}

		public override bool IgnoreRow()
		{
			return true;
		}
	}

	public class CountUpDynamicFormulaMode : CountDynamicFormulaMode
	{
		public override string Name { get { return "Up"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsUp(selectedValue, value);
		}
	}

	public class CountDownDynamicFormulaMode : CountDynamicFormulaMode
	{
		public override string Name { get { return "Down"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsDown(selectedValue, value);
		}
	}

	public class CountLeftDynamicFormulaMode : CountDynamicFormulaMode
	{
		public override string Name { get { return "Left"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsLeft(selectedValue, value);
		}
	}

	public class CountRightDynamicFormulaMode : CountDynamicFormulaMode
	{
		public override string Name { get { return "Right"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsRight(selectedValue, value);
		}
	}

	public class CountVerticalDynamicFormulaMode : CountDynamicFormulaMode
	{
		public override string Name { get { return "Vertical"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsVertical(selectedValue, value);
		}

		public override bool IgnoreRow()
		{
			return true;
		}
	}

	public class CountHorizontalDynamicFormulaMode : CountDynamicFormulaMode
	{
		public override string Name { get { return "Horizontal"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsHorizontal(selectedValue, value);
		}

		public override bool IgnoreColumn()
		{
			return true;
		}
	}

	#endregion

	#region count_ex

	/// <summary>
	/// Uses the same highlight and ignore rules as the Range and Count families, with "CountEX" as
	/// the category.
	/// </summary>
	public abstract class CountEXDynamicFormulaMode : DynamicFormulaMode
	{
		public override string Category { get { return "CountEX"; } }
	}

	public class CountEXWholeDynamicFormulaMode : CountEXDynamicFormulaMode
	{
		public override string Name { get { return "Whole"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsWhole(selectedValue, value);
		}

		public override bool IgnoreColumn()
		{
			return true;
		}

		public override bool IgnoreRow()
		{
			return true;
		}
	}

	public class CountEXUpDynamicFormulaMode : CountEXDynamicFormulaMode
	{
		public override string Name { get { return "Up"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsUp(selectedValue, value);
		}
	}

	public class CountEXDownDynamicFormulaMode : CountEXDynamicFormulaMode
	{
		public override string Name { get { return "Down"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsDown(selectedValue, value);
		}
	}

	public class CountEXLeftDynamicFormulaMode : CountEXDynamicFormulaMode
	{
		public override string Name { get { return "Left"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsLeft(selectedValue, value);
		}
	}

	public class CountEXRightDynamicFormulaMode : CountEXDynamicFormulaMode
	{
		public override string Name { get { return "Right"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsRight(selectedValue, value);
		}
	}

	public class CountEXVerticalDynamicFormulaMode : CountEXDynamicFormulaMode
	{
		public override string Name { get { return "Vertical"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsVertical(selectedValue, value);
		}

		public override bool IgnoreRow()
		{
			return true;
		}
	}

	public class CountEXHorizontalDynamicFormulaMode : CountEXDynamicFormulaMode
	{
		public override string Name { get { return "Horizontal"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			return IsHorizontal(selectedValue, value);
		}

		public override bool IgnoreColumn()
		{
			return true;
		}
	}

	#endregion

	#region point

	/// <summary>
	/// Point modes highlight at most one cell, the far end of a run or the next total.
	/// </summary>
	public abstract class PointDynamicFormulaMode : DynamicFormulaMode
	{
		public override string Category { get { return "Point"; } }
	}

	public class PointLeftDynamicFormulaMode : PointDynamicFormulaMode
	{
		public override string Name { get { return "Left"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			// Only qualifying cells in the same row and strictly left of the selection can match.
			if (!IsValueValid(selectedValue, value) || selectedValue.RowPosition != value.RowPosition || value.ColumnPosition >= selectedValue.ColumnPosition)
				return false;

			var cols = selectedValue.Owner.Result.SpreadColAttributes;
			var pos = Int32.MinValue;
			// Walks left from the selected column down to index 2 and stops at the first non-Value
			// column, so pos ends on the left-most same-block column of that run. For example, if
			// the selection is at 6, columns 4 to 6 are Value and in the block, and column 3 is
			// not a Value, pos is 4.
			for (var i = selectedValue.ColumnPosition; i > 1; --i)
			{
				if (cols[i].LTVGtype != LTVGenum.Value)
					break;
				if (cols[i].BlockID == selectedValue.GetBlockID())
					pos = i;
			}

			// If pos is still Int32.MinValue or equals the selected column, no cell can match,
			// because value must lie strictly left.
			return value.ColumnPosition == pos;
		}
	}

	public class PointRightDynamicFormulaMode : PointDynamicFormulaMode
	{
		public override string Name { get { return "Right"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			if (!IsValueValid(selectedValue, value) || selectedValue.RowPosition != value.RowPosition || value.ColumnPosition <= selectedValue.ColumnPosition)
				return false;

			var cols = selectedValue.Owner.Result.SpreadColAttributes;
			var pos = Int32.MinValue;
			// This mirrors Left, walking right to the last column, so pos ends on the right-most
			// same-block Value column of the run.
			for (var i = selectedValue.ColumnPosition; i < cols.Length; ++i)
			{
				if (cols[i].LTVGtype != LTVGenum.Value)
					break;
				if (cols[i].BlockID == selectedValue.GetBlockID())
					pos = i;
			}

			return value.ColumnPosition == pos;
		}
	}

	public class PointTopDynamicFormulaMode : PointDynamicFormulaMode
	{
		public override string Name { get { return "Top"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			if (!IsValueValid(selectedValue, value) || selectedValue.ColumnPosition != value.ColumnPosition || value.RowPosition >= selectedValue.RowPosition)
				return false;

			var rows = selectedValue.Owner.Result.SpreadRowAttributes;
			var pos = Int32.MinValue;
			// Unlike the column walks, rows are not filtered by block, so pos is simply the
			// top-most row of the unbroken Value run, checked down to index 2.
			for (var i = selectedValue.RowPosition; i > 1; --i)
			{
				if (rows[i].LTVGtype != LTVGenum.Value)
					break;
				pos = i;
			}

			return value.RowPosition == pos;
		}
	}

	public class PointBottomDynamicFormulaMode : PointDynamicFormulaMode
	{
		public override string Name { get { return "Bottom"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			if (!IsValueValid(selectedValue, value) || selectedValue.ColumnPosition != value.ColumnPosition || value.RowPosition <= selectedValue.RowPosition)
				return false;

			var rows = selectedValue.Owner.Result.SpreadRowAttributes;
			var pos = Int32.MinValue;
			// Walks down to the last row, so pos is the bottom-most row of the unbroken Value run
			// below the selection.
			for (var i = selectedValue.RowPosition; i < rows.Length; ++i)
			{
				if (rows[i].LTVGtype != LTVGenum.Value)
					break;
				pos = i;
			}

			return value.RowPosition == pos;
		}
	}

	public class PointSubTotalDynamicFormulaMode : PointDynamicFormulaMode
	{
		public override string Name { get { return "SubTotal"; } }

		/// <summary>
		/// Offered only for layouts with groups; every other mode keeps the default and is always
		/// offered.
		/// </summary>
		protected override bool UseWithThisLayout(bool hasGroups)
		{
			return hasGroups;
		}

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			// Unlike the other modes, this skips IsValueValid and checks only that value is in the
			// same column and below the selection.
			if (selectedValue.ColumnPosition != value.ColumnPosition || value.RowPosition <= selectedValue.RowPosition)
				return false;

			var rows = selectedValue.Owner.Result.SpreadRowAttributes;
			var pos = Int32.MinValue;
			// The search starts at the selected row itself, so if that row is a SubTotal, pos
			// equals it and nothing below can match.
			for (var i = selectedValue.RowPosition; i < rows.Length; ++i)
			{
				if (rows[i].LTVGtype == LTVGenum.SubTotal)
				{
					pos = i;
					break;
				}
			}

			return value.RowPosition == pos;
		}
	}

	public class PointTotalDynamicFormulaMode : PointDynamicFormulaMode
	{
		public override string Name { get { return "Total"; } }

		public override bool IsHighlightedCell(BoardDataViewValue selectedValue, BoardDataViewValue value)
		{
			// Like SubTotal, this checks only the column and the below-the-selection constraint,
			// with no block or attribute validation.
			if (selectedValue.ColumnPosition != value.ColumnPosition || value.RowPosition <= selectedValue.RowPosition)
				return false;

			var rows = selectedValue.Owner.Result.SpreadRowAttributes;
			var pos = Int32.MinValue;
			// Takes the first Total row at or after the selected row, and the value matches only
			// when it sits on that row.
			for (var i = selectedValue.RowPosition; i < rows.Length; ++i)
			{
				if (rows[i].LTVGtype == LTVGenum.Total)
				{
					pos = i;
					break;
				}
			}

			return value.RowPosition == pos;
		}
	}

	#endregion
}
