/*
 * Picks the brushes, font settings and editability of data view cells, and builds the small charts
 * and tooltips shown for a row or cell. The GetBackground and GetForeground overloads resolve the
 * cell's block from its column attribute and pass it to one core method. That method checks
 * sources in a fixed order: header and total defaults, the vertical-layout block format, alerts,
 * edit state, and then row, group, default and block formatters. CellIsEditable and
 * ShowDataEntryBasedOn apply the block, lock, logic and security rules. AddSeriesToChart turns the
 * detail values of a row into RadChart series for the thumbnail and sparkline tooltips.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardSharedStructures.Security;
using BoardUtilities;
using DevExpress.Xpf.Grid;
using MoreLinq;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Charting;
using Thread = System.Threading.Thread;
using Block = BoardSharedStructures.Block;

namespace BoardToolbox.Controls
{
	public static class DataViewUtils
	{
		/// <summary>
		/// Shared converter that turns binary cell content into a bitmap for tooltips. It is
		/// created once in the static constructor and reused on every call.
		/// </summary>
		private static readonly BinaryImageConverter binaryImageConverter;

		/// <summary>
		/// Runs once before the class is first used. It builds the converter and the eight-brush
		/// chart palette, so both fields are set before any chart or tooltip method reads them.
		/// </summary>
		static DataViewUtils ()
		{
			binaryImageConverter = new BinaryImageConverter ();
			// The order of these brushes is the order in which chart series take their colours.
			// AddSeriesToChart turns palette repetition off, so only these eight colours are
			// cycled through.
			paletteColors = new BrushCollection ();
			paletteColors.Add (new SolidColorBrush ((Color)ColorConverter.ConvertFromString ("#FF2294D2"))); // blue
			paletteColors.Add (new SolidColorBrush ((Color)ColorConverter.ConvertFromString ("#FFF16B24"))); // orange
			paletteColors.Add (new SolidColorBrush ((Color)ColorConverter.ConvertFromString ("#FF2FA64A"))); // green
			paletteColors.Add (new SolidColorBrush ((Color)ColorConverter.ConvertFromString ("#FF214093"))); // darker blue
			paletteColors.Add (new SolidColorBrush ((Color)ColorConverter.ConvertFromString ("#FF309C8C"))); // teal
			paletteColors.Add (new SolidColorBrush ((Color)ColorConverter.ConvertFromString ("#FFFBD00F"))); // yellow
			paletteColors.Add (new SolidColorBrush ((Color)ColorConverter.ConvertFromString ("#FFAE1F25"))); // deep red 
			paletteColors.Add (new SolidColorBrush ((Color)ColorConverter.ConvertFromString ("#FF952168"))); // purple
		}

		/// <summary>
		/// Convenience overload with highlighting off. It looks up the cell's block from the column
		/// attribute's BlockID, or uses null when the value or its column attribute is missing.
		/// </summary>
		public static Brush GetBackground(IDataEntryEngineHostAppearance control, CoreLayout coreLayout, BoardSharedStructures.BoardDataViewValue value, bool fieldAllowsEditing, ref DataViewPropertiesStruct properties, RowFormatterSettings formatter, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, IBoardDataTable table)
		{
			Block block = value != null && value.ColumnAttribute != null ? coreLayout.GetBlockByID(value.ColumnAttribute.BlockID) : null;

			return GetBackground(control, coreLayout, value, false, fieldAllowsEditing, ref properties, formatter, lastLayoutAnalysis, table, block);
		}

		/// <summary>
		/// Same as the overload above but lets the caller ask for the highlighted background.
		/// </summary>
		public static Brush GetBackground(IDataEntryEngineHostAppearance control, CoreLayout coreLayout, BoardSharedStructures.BoardDataViewValue value, bool highlight,
			bool fieldAllowsEditing, ref DataViewPropertiesStruct properties, RowFormatterSettings formatter, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, IBoardDataTable table)
		{
			Block block = value != null && value.ColumnAttribute != null ? coreLayout.GetBlockByID(value.ColumnAttribute.BlockID) : null;
			
			return GetBackground(control, coreLayout, value, highlight, fieldAllowsEditing, ref properties, formatter, lastLayoutAnalysis, table, block);
		}

		/// <summary>
		/// Wraps the editability test in a delegate so CellIsEditable only runs if the core method
		/// reaches its editable branch. Because of the &amp;&amp; short-circuit, a field that
		/// disallows editing never calls CellIsEditable at all. The check passes isAddNewRecord and
		/// hasLockedTotals as false and checks the full lock flag, not just the layout lock.
		/// </summary>
		public static Brush GetBackground (IDataEntryEngineHostAppearance control, CoreLayout coreLayout, BoardSharedStructures.BoardDataViewValue value, bool highlight,
			bool fieldAllowsEditing, ref DataViewPropertiesStruct properties, RowFormatterSettings formatter, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, IBoardDataTable table, 
			Block block, DbSecuritySettings dbs = null, DataDictionary dd = null)
		{
			Func<bool> isEditable = () => fieldAllowsEditing && CellIsEditable (value, coreLayout, true, false, lastLayoutAnalysis, table, false, block, dbs: dbs, dd: dd);
			
			return GetBackground(control, coreLayout, value, highlight, ref properties, formatter, table, block, isEditable);
		}

		/// <summary>
		/// Core background resolver that every other overload ends in. The value must not be null,
		/// because its attributes are read straight away. Each branch returns on its first match,
		/// so the order of the checks below is the precedence order.
		/// </summary>
		public static Brush GetBackground(IDataEntryEngineHostAppearance control, CoreLayout coreLayout, BoardSharedStructures.BoardDataViewValue value, bool highlight,
			ref DataViewPropertiesStruct properties, RowFormatterSettings formatter, IBoardDataTable table, Block block, Func<bool> isEditable)
		{
			// With alternate-row highlighting on, the per-row highlight is ignored and the plain
			// backgrounds are used instead.
			if (highlight && properties.ALTERNATEROWHIGHLIGHTING)
			{
				highlight = false;
			}

			SpreadRowAttribute rAtt = value.RowAttribute;
			SpreadColAttribute cellColAtt = value.ColumnAttribute;
			// Placeholder cells of the add-new row always get the editable background, before any
			// attribute or formatter check.
			if (value is NewRowValue)
				return properties.EDITABLEBACKGROUND;
			// Cells missing a row or column attribute are handled here, and they never reach the
			// alert or editable logic below.
			if (rAtt == null || cellColAtt == null)
			{
				// Row position 0 is treated as the header. A non-transparent Label format on the
				// block wins over the configured header background.
				if (value.RowPosition == 0)
				{
					// header
					if (cellColAtt != null && coreLayout != null && block != null && block.BlockFormat != null)
					{
						Brush br = block.BlockFormat.GetBasedOnType (LTVGenum.Label).Background;
						if (!br.IsTransparent ())
							return br.ToBrush ();
					}

					return properties.HEADERBACKGROUND;
				}

				if (rAtt != null && rAtt.LTVGtype == LTVGenum.Total)
				{
					return properties.TOTALBACKGROUND;
				}

				if (rAtt != null && rAtt.LTVGtype == LTVGenum.GrandTotal)
				{
					return properties.GRANDTOTALBACKGROUND;
				}

				// Detail rows without a column attribute use the row formatters with Label as both
				// row and column type. When no formatter gives a colour, the normal or highlighted
				// cell background is used.
				if (rAtt != null && rAtt.LTVGtype == LTVGenum.Detail)
				{
					var back = GetRowAndBlockFormattedBackground (control, formatter, rAtt, LTVGenum.Label, LTVGenum.Label, null, value);

					if (back != null)
						return back;
				}

				if (!highlight)
					return properties.CELLBACKGROUND;

				return properties.HIGHLIGHTEDBACKGROUND;
			}
			else
			{
				LTVGenum colType = cellColAtt.LTVGtype;
				LTVGenum rowType = rAtt.LTVGtype;

				// In vertically aligned layouts, a non-transparent block format for the column
				// type overrides every rule below, including totals, alerts and editing.
				if (coreLayout.Align == AlignDirection.Vertically && block?.BlockFormat != null)
				{
					var background = block.BlockFormat.GetBasedOnType (colType).Background;

					if (background != null && !background.IsTransparent ())
						return background.ToBrush ();
				}

				// Rules that need both a detail column and a known block.
				if (colType == LTVGenum.Detail && block != null)
				{
					if (rowType == LTVGenum.GrandTotal)
					{
						return GetBlockOrColFormattedBackground(control, formatter, block, value, rowType) ?? properties.GRANDTOTALBACKGROUND;
					}

					// Total rows take this early exit only at an even RowPosition and only when
					// the alert type is not TotalAndNegative. Other total rows fall through to the
					// general total handling further down.
					if (block.AlertType != AlertTypeEnum.TotalAndNegative && rowType == LTVGenum.Total && value.RowPosition % 2 == 0)
					{
						return GetBlockOrColFormattedBackground(control, formatter, block, value, rowType) ?? properties.TOTALBACKGROUND;
					}

					if (rowType == LTVGenum.Detail)
					{
						// Alert colours apply in horizontal layouts, or in vertical ones when the
						// block has no AlertByBlockID. They are used only for Total or
						// TotalAndNegative alerts and only when GetAlertBrush reports a
						// non-transparent match. Otherwise the method carries on to the formatter
						// rules.
						if (coreLayout.Align == AlignDirection.Horizontally || block.AlertByBlockID == Guid.Empty)
						{
							if (block.AlertType == AlertTypeEnum.Total || block.AlertType == AlertTypeEnum.TotalAndNegative)
							{

								Brush col;
								if (block.GetAlertBrush (coreLayout, value, table, out col, properties.ENABLEALERTSDESATURATION) && !col.IsTransparent ())
								{
									return col;
								}
							}
						}
					}
				}
                
				// Grand total rows in any non-detail column get the column or block format, and
				// the grand total default when neither has a colour.
				if (rowType == LTVGenum.GrandTotal)
				{
					return GetBlockOrColFormattedBackground(control, formatter, block, value, rowType) ?? properties.GRANDTOTALBACKGROUND;
				}

				// When the total background is transparent, total cells skip this block. They also
				// skip the editable branch that follows, because it is an else-if, and they end at
				// the detail default or the plain cell background.
				if (colType == LTVGenum.Total || colType == LTVGenum.GrandTotal || rowType == LTVGenum.Total)
				{
					if (!properties.TOTALBACKGROUND.IsTransparent ())
					{
						if (rowType == LTVGenum.Detail)
						{
							// A detail row crossing a total column prefers a row formatter colour
							// before falling back to the column formatters.
							Brush fb = GetRowAndBlockFormattedBackground (control, formatter, rAtt, rowType, colType, block, value);

							if (fb != null)
								return fb;
						}

						return GetBlockOrColFormattedBackground(control, formatter, block, value, rowType) ?? properties.TOTALBACKGROUND;
					}
				}
				else if (isEditable.Invoke () && 
					rowType == LTVGenum.Detail && 
					!properties.EDITABLEBACKGROUND.IsTransparent()) // override when editable
				{
					// Editable detail cells reach this point only when no total rule matched and
					// the editable background is visible. For a BinaryHeader column that the host
					// reports as edited, the data-entry foreground brush is used as the
					// background, so edited binary cells are marked differently from unedited
					// ones.
					if (cellColAtt.ColumnType == ColumnTypeEnum.BinaryHeader)
					{
						if (control != null && control.CellHasBeenEdited (value))
						{
							return properties.DATAENTRYCELLFOREGROUND;
						}
					}
					
					return properties.EDITABLEBACKGROUND;
				}

				if (rowType == LTVGenum.Detail)//default
				{
					// Plain detail cells: row, group and default formatters are tried first, then
					// column formatters, then the block format.
					Brush back = GetRowAndBlockFormattedBackground (control, formatter, rAtt, rowType, colType, block, value);

					// Because && binds tighter than ||, total and grand-total columns are
					// highlighted only when the total background is transparent. Label and detail
					// columns are highlighted whenever no formatter colour was found.
					if (highlight && back == null && (colType == LTVGenum.Label || colType == LTVGenum.Detail ||
					    (colType == LTVGenum.GrandTotal || colType == LTVGenum.Total) && properties.TOTALBACKGROUND.IsTransparent ()))
						// only highlight if formatter background is null
						return properties.HIGHLIGHTEDBACKGROUND;

					return back ?? properties.CELLBACKGROUND;
				}

				// Non-detail rows that matched nothing above, such as odd-position total rows in a
				// detail column whose total background is transparent, get the plain cell
				// background.
				return properties.CELLBACKGROUND;
			}
		}

		#region Foreground Methods

		/// <summary>
		/// Decides the foreground color to be used, aware of formatter. It does not consider the old conditionals of holding down ALT or CTRL (this was only useful 
		/// for the old conditional formatter).
		/// </summary>
		public static Brush GetForeground(CoreLayout coreLayout, BoardSharedStructures.BoardDataViewValue value, bool fieldAllowsEdit, ref DataViewPropertiesStruct properties, RowFormatterSettings rowFormatter, 
			Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, IBoardDataTable table)
		{
			// Resolves the block from the column attribute's BlockID, or null, and passes it on
			// without a host control.
			Block block = value != null && value.ColumnAttribute != null ? coreLayout.GetBlockByID(value.ColumnAttribute.BlockID) : null;

			return GetForeground(coreLayout, value, fieldAllowsEdit, ref properties, rowFormatter, lastLayoutAnalysis, table, block);
		}

		/// <summary>
		/// Without a host control, the checks for edited cells and host overrides are skipped in
		/// the core method.
		/// </summary>
		public static Brush GetForeground(CoreLayout coreLayout, BoardSharedStructures.BoardDataViewValue value, bool fieldAllowsEdit, ref DataViewPropertiesStruct properties, RowFormatterSettings rowFormatter, 
			Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, IBoardDataTable table, Block block)
		{
			return GetForeground(null, coreLayout, value, fieldAllowsEdit, ref properties, rowFormatter, lastLayoutAnalysis, table, block);
		}

		/// <summary>
		/// Decides the foreground color to be used, aware of formatter. It does not consider the old conditionals of holding down ALT or CTRL (this was only useful 
		/// for the old conditional formatter).
		/// </summary>
		public static Brush GetForeground (IDataEntryEngineHostAppearance dataview, CoreLayout coreLayout, BoardSharedStructures.BoardDataViewValue value, bool fieldAllowsEdit, ref DataViewPropertiesStruct properties, RowFormatterSettings rowFormatter, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, IBoardDataTable table)
		{
			// Same as the first overload but keeps the host, so edited-cell brushes and host
			// overrides can apply.
			Block block = value != null && value.ColumnAttribute != null ? coreLayout.GetBlockByID(value.ColumnAttribute.BlockID) : null;

			return GetForeground(dataview, coreLayout, value, fieldAllowsEdit, ref properties, rowFormatter, lastLayoutAnalysis, table, block);
		}

		/// <summary>
		/// Core foreground resolver, laid out like the background one: the first matching rule
		/// returns. The value must not be null. Besides the other overloads, GetForeground is also
		/// called from inside itself for TotalAndNegative total rows, which is why it calls back
		/// into GetBackground there.
		/// </summary>
		public static Brush GetForeground(IDataEntryEngineHostAppearance dataview, CoreLayout coreLayout, BoardSharedStructures.BoardDataViewValue value, bool fieldAllowsEdit, 
			ref DataViewPropertiesStruct properties, RowFormatterSettings rowFormatter, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, IBoardDataTable table, Block block)
		{
			// Cells missing an attribute use header, total or grand total defaults. Detail rows
			// among them may be coloured by a row formatter.
			if (value.RowAttribute == null || value.ColumnAttribute == null)
			{
				// header
				if (value.RowPosition == 0)
					return properties.HEADERFOREGROUND;

				if (value.RowAttribute != null && value.RowAttribute.LTVGtype == LTVGenum.Total)
				{
					return properties.TOTALFOREGROUND;
				}

				if (value.RowAttribute != null && value.RowAttribute.LTVGtype == LTVGenum.GrandTotal)
				{
					return properties.GRANDTOTALFOREGROUND;
				}

				if (value.RowAttribute != null && value.RowAttribute.LTVGtype == LTVGenum.Detail)
				{
					Brush f = GetFormattedForeground(dataview, rowFormatter, null, value, LTVGenum.Label, LTVGenum.Label);

					if (f != null)
						return f;
				}

				return properties.FOREGROUND;
			}

			// In vertically aligned layouts, a visible block format foreground for the column type
			// beats every alert and formatter rule.
			if (coreLayout.Align == AlignDirection.Vertically && block?.BlockFormat != null)
			{
				var foreground = block.BlockFormat.GetBasedOnType (value.ColumnAttribute.LTVGtype).Foreground;

				if (foreground != null && !foreground.IsTransparent ())
					return foreground.ToBrush ();
			}
			
			if (block != null)
			{
				if (coreLayout.Align == AlignDirection.Horizontally || block.AlertByBlockID == Guid.Empty)
				{
					// This branch is taken for Numeric alerts on any cell, and for Total or
					// TotalAndNegative alerts on cells that are not detail-by-detail. It shows the
					// alert brush itself as the text colour. The two else branches are therefore
					// reached only by detail-by-detail cells.
					if (block.AlertType == AlertTypeEnum.Numeric || (
						value.RowAttribute.LTVGtype != LTVGenum.Detail ||
						value.ColumnAttribute.LTVGtype != LTVGenum.Detail) &&
						(block.AlertType == AlertTypeEnum.Total || block.AlertType == AlertTypeEnum.TotalAndNegative))
					{
						Brush col;
						if (block.GetAlertBrush (coreLayout, value, table, out col, properties.ENABLEALERTSDESATURATION) && !col.IsTransparent ())
						{
							return col;
						}
					}
					else if (block.AlertType == AlertTypeEnum.Total)
					{
						// For Total alerts on detail cells, the alert colour goes to the
						// background (see GetBackground), and the text is forced to black so it
						// stays readable on it.
						Brush col;
						//make sure we only render alerts on details cells, excluding the block label cells
						if (block.GetAlertBrush (coreLayout, value, table, out col, properties.ENABLEALERTSDESATURATION) && !col.IsTransparent ())
						{
							return Brushes.Black.ToBrush ();
						}
					}
					else if (block.AlertType == AlertTypeEnum.TotalAndNegative)
					{
						//make foreground transparent, the highlight background shows up the alert
						return Brushes.Transparent.ToBrush ();
					}
				}
			}

			// Row type of the cell, used by every remaining rule.
			var crowType = value.RowAttribute.LTVGtype;

			// Detail columns: host edit markers come first, then the total and grand total rules.
			// Detail rows that match nothing here fall through to the formatter lookup at the end.
			if (value.ColumnAttribute.LTVGtype == LTVGenum.Detail)
			{
				if (dataview != null && dataview.CellHasBeenEdited (value) && crowType == LTVGenum.Detail)
				{
					return properties.DATAENTRYCELLFOREGROUND;
				}

				if (block != null)
				{
					if (crowType == LTVGenum.GrandTotal)
					{
						// Totals changed through data entry get their own brush, checked before
						// alerts and formatters.
						if (dataview != null && dataview.CellTotalHasBeenEdited (value))
						{
							return properties.DATAENTRYGRANDTOTALFOREGROUND;
						}

						// TotalAndNegative blocks hide grand total text with a transparent brush.
						if (block.AlertType == AlertTypeEnum.TotalAndNegative)
						{
							return Brushes.Transparent.ToBrush ();
						}

						return GetBlockOrColFormattedForeground(dataview, rowFormatter, block, value, crowType) ?? properties.GRANDTOTALFOREGROUND;
					}
					else if (crowType == LTVGenum.Total)
					{
						if (dataview != null && dataview.CellTotalHasBeenEdited (value))
						{
							return properties.DATAENTRYTOTALFOREGROUND;
						}

						if (block.AlertType == AlertTypeEnum.TotalAndNegative)
						{
							// TotalAndNegative total rows use the cell's own background brush as
							// the text colour, so the number does not stand out against the cell.
							// This calls the non-highlighted GetBackground overload.
							return GetBackground(dataview, coreLayout, value, fieldAllowsEdit, ref properties, rowFormatter, lastLayoutAnalysis, table);
						}

						return GetBlockOrColFormattedForeground(dataview, rowFormatter, block, value, crowType) ?? properties.TOTALFOREGROUND;
					}
				}
			}
			else
			{
				// Columns that are not detail columns, such as labels and totals.
				if (crowType == LTVGenum.GrandTotal)
				{
					if (dataview != null && dataview.CellTotalHasBeenEdited (value))
					{
						return properties.DATAENTRYGRANDTOTALFOREGROUND;
					}

					if (block != null)
					{
						return GetBlockOrColFormattedForeground(dataview, rowFormatter, block, value, crowType) ?? properties.GRANDTOTALFOREGROUND;
					}

					return properties.GRANDTOTALFOREGROUND;
				}

				// Total columns, grand total columns and total rows: a data-entry marker first,
				// then a row formatter for detail rows, then column or block formats, then the
				// total default.
				if (value.ColumnAttribute.LTVGtype == LTVGenum.GrandTotal || value.ColumnAttribute.LTVGtype == LTVGenum.Total ||
				    crowType == LTVGenum.Total)
				{
					if (dataview != null && dataview.CellTotalHasBeenEdited (value))
					{
						return properties.DATAENTRYTOTALFOREGROUND;
					}

					if (crowType == LTVGenum.Detail)
					{
						Brush f = GetFormattedForeground(dataview, rowFormatter, block, value, crowType, value.ColumnAttribute.LTVGtype);

						if (f != null)
							return f;
					}

					if (block != null)
					{
						return GetBlockOrColFormattedForeground(dataview, rowFormatter, block, value, crowType) ?? properties.TOTALFOREGROUND;
					}

					return properties.TOTALFOREGROUND;
				}
			}
			
			// Remaining detail rows go through row, group, default, column and block formatters in
			// that order.
			if (crowType == LTVGenum.Detail)
			{
				Brush f = GetFormattedForeground(dataview, rowFormatter, block, value, crowType, value.ColumnAttribute.LTVGtype);

				if (f != null)
					return f;
			}

			// Nothing matched, or the cell is in a non-detail row that no rule covers: the default
			// text colour is used.
			return properties.FOREGROUND;
		}

		#endregion Foreground Methods

		/// <summary>
		/// Defines if a cell is editable or not.
		/// </summary>
		public static bool CellIsEditable(BoardSharedStructures.BoardDataViewValue value, CoreLayout coreLayout, bool fieldAllowsEdit, bool isAddNewRecord,
			Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, IBoardDataTable table, bool hasLockedTotals, bool checkOnlyLayoutLock = false)
		{
			// Resolves the block and sets notAllowedSecurity when the licence is below
			// LicenseType.LitePlus. That flag is passed on only to the CanDoDataEntryOnBlock check
			// in the reverse-algorithm branch.
			Block block = value != null && value.ColumnAttribute != null ? coreLayout.GetBlockByID(value.ColumnAttribute.BlockID) : null;

			return CellIsEditable(value, coreLayout, fieldAllowsEdit, isAddNewRecord, lastLayoutAnalysis, table, hasLockedTotals, block, 
				checkOnlyLayoutLock, !LicenseUtils.IsAtLeast(LicenseType.LitePlus));
		}

		/// <summary>
		/// Defines if a cell is editable or not. 
		/// Lastly, if everything else has passed, we go check the cell's lock flag.
		/// </summary>
		public static bool CellIsEditable (BoardSharedStructures.BoardDataViewValue value, CoreLayout coreLayout, bool fieldAllowsEdit, bool isAddNewRecord, 
			Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, IBoardDataTable table, bool hasLockedTotals, Block block, bool checkOnlyLayoutLock = false, bool notAllowedSecurity = false,
			DbSecuritySettings dbs = null, DataDictionary dd = null)
		{
			// Rules are applied in order and the first one that decides returns. Without a column
			// attribute, permission or block, the cell is read-only.
			if (value == null || value.ColumnAttribute == null || !fieldAllowsEdit) // no column att!
				return false;

			if (block == null)
				return false;

			// totals of non actual columns cant be edited
			if (value.ColumnAttribute.ColumnType != ColumnTypeEnum.Actual)
			{
				if (value.ColumnAttribute.LTVGtype == LTVGenum.Total || value.ColumnAttribute.LTVGtype == LTVGenum.GrandTotal)
				{
					return false;
				}

				if (value.RowAttribute != null) // double check in case either row/col att is null
				{
					if (value.RowAttribute.LTVGtype == LTVGenum.Total || value.RowAttribute.LTVGtype == LTVGenum.GrandTotal)
					{
						return false;
					}
				}
			}

			// Entity blocks accept edits only on detail rows. A missing row attribute skips this
			// rule.
			if (block.IsEntityBlock && value.RowAttribute != null && value.RowAttribute.LTVGtype != LTVGenum.Detail)
				return false;

			// In a logic block without a DataEntryBasedOnCube (index -1), existing Actual cells
			// are read-only when empty, so only cells that already hold a non-zero value can
			// change. Add-new records are exempt.
			if (lastLayoutAnalysis != null && 
			    table != null && 
			    lastLayoutAnalysis.ContainsKey (block.ID) && 
			    lastLayoutAnalysis[block.ID] != null && 
			    lastLayoutAnalysis[block.ID].Logic &&
				!isAddNewRecord &&
			    block.DataEntryBasedOnCubeIdx == -1 &&
			    value.ColumnAttribute.ColumnType == ColumnTypeEnum.Actual)
			{
				// Both 0d and 0 are compared because a boxed double never equals a boxed int, and
				// the original value may have either type.
				if (value.OriginalValue == null ||
					value.OriginalValue.Equals (0d) ||
					value.OriginalValue.Equals (0) ||
					value.OriginalValue.ToString () == string.Empty)
				{
					return false;
				}
			}

			// A block with a reverse algorithm that allows changes passes the decision to another
			// block's cell. After the lock check, the result depends on that target cell.
			var alb = block as AlgorithmBlock;

			if (alb != null && !string.IsNullOrEmpty (alb.ReverseAlgorithm) && block.AllowChanges) // reverse functional script !
			{
				// A locked cell stays read-only even if the target block could accept the value.
				// With checkOnlyLayoutLock, only the layout lock counts.
				if (checkOnlyLayoutLock && value.IsLockedByLayout ||
					!checkOnlyLayoutLock && value.IsLocked)
				{
					return false;
				}

				// The text before the first '=' is taken as the target block letter; for example
				// "B=A*2" gives "B". When no '=' is found, or it is the first character, this step
				// is skipped and the usual rules below apply.
				int idx = alb.ReverseAlgorithm.IndexOf ('=');

				if (idx > 0) // shouldnt be 0 or less
				{
					string blockLetter = alb.ReverseAlgorithm.Substring (0, idx);

					Block algB = coreLayout.GetBlockByLetter (blockLetter);

					if (algB != null)
					{
						// Finds the cell in the same position that belongs to the target block.
						BoardSharedStructures.BoardDataViewValue algVal = table.FindCellBasedOnBlockID (value, algB.ID);

						if (algVal?.ColumnAttribute != null)
						{
							// The target's own data-entry permission becomes fieldAllowsEdit for
							// the recursive call. That call checks the full lock flag of the
							// target cell.
							bool canDataEntry = DataViewAbstractControl.CanDoDataEntryOnBlock (() => { }, lastLayoutAnalysis, coreLayout, algB, 
								algVal.ColumnAttribute.ColumnType, false, notAllowedSecurity, dbs, dd);

							return CellIsEditable (algVal, coreLayout, canDataEntry, isAddNewRecord, lastLayoutAnalysis, table, hasLockedTotals, algB, 
								false, notAllowedSecurity, dbs, dd);
						}
					}
				}
			}

			// With locked totals, a total cell is editable only in the cases below, and each case
			// still requires the cell to be unlocked. Detail-by-detail cells skip this block.
			if (hasLockedTotals && value.RowAttribute != null)
			{
				if (value.ColumnAttribute.LTVGtype != LTVGenum.Detail || value.RowAttribute.LTVGtype != LTVGenum.Detail)
				{
					// With fewer than two row entities, a grand total row cell is editable unless
					// it is also in a grand total column.
					if (coreLayout.ByRowIdx.Count < 2 && value.RowAttribute.LTVGtype == LTVGenum.GrandTotal &&
					    value.ColumnAttribute.LTVGtype != LTVGenum.GrandTotal)
					{
						return checkOnlyLayoutLock && !value.IsLockedByLayout ||
						       !checkOnlyLayoutLock && !value.IsLocked;
					}
					// The same rule with rows and columns swapped.
					if (coreLayout.ByColIdx.Count < 2 && value.ColumnAttribute.LTVGtype == LTVGenum.GrandTotal &&
					    value.RowAttribute.LTVGtype != LTVGenum.GrandTotal)
					{
						return checkOnlyLayoutLock && !value.IsLockedByLayout ||
						       !checkOnlyLayoutLock && !value.IsLocked;
					}

					// With nested row entities, only the subtotal rows of the second-to-last row
					// entity are editable. For example, if ByRowIdx is [3, 7], a total row whose
					// EntityIdx is 3 qualifies.
					if (coreLayout.ByRowIdx.Count > 1 && value.RowAttribute.LTVGtype == LTVGenum.Total &&
						value.ColumnAttribute.LTVGtype == LTVGenum.Detail &&
						value.RowAttribute.EntityIdx == coreLayout.ByRowIdx[coreLayout.ByRowIdx.Count - 2])
					{
						return checkOnlyLayoutLock && !value.IsLockedByLayout ||
						       !checkOnlyLayoutLock && !value.IsLocked;
					}

					// The column counterpart of the rule above. Any other total cell is read-only
					// while totals are locked.
					return coreLayout.ByColIdx.Count > 1 && value.ColumnAttribute.LTVGtype == LTVGenum.Total &&
						value.RowAttribute.LTVGtype == LTVGenum.Detail &&
						value.ColumnAttribute.EntityIdx == coreLayout.ByColIdx[coreLayout.ByColIdx.Count - 2] &&
						(checkOnlyLayoutLock && !value.IsLockedByLayout ||
						 !checkOnlyLayoutLock && !value.IsLocked);
				}
			}

			// Final rule: the cell is editable exactly when it is not locked. Only the layout lock
			// is checked when checkOnlyLayoutLock is set.
			return checkOnlyLayoutLock && !value.IsLockedByLayout ||
			       !checkOnlyLayoutLock && !value.IsLocked;
		}

		/// <summary>
		/// Decides if the current BoardDataViewValue meets the conditions for "DataEntryBasedOn" to kick. These conditions include :-
		/// * being at least lite Plus license.
		/// * using an infocube block
		/// * the underlying block allowing changes
		/// * if the block's algorithm is of the logic variety
		/// * not being locked
		/// </summary>
		public static bool ShowDataEntryBasedOn(BoardSharedStructures.BoardDataViewValue val, bool isAtLeastLitePlus, DataDictionary dd, DbSecuritySettings dbs)
		{
			// Gets the layout, the last analysis and the disable flag from the value's owner, and
			// returns false when the owner or its layout is missing.
			if (val == null || val.Owner == null || val.Owner.Layout == null)
				return false;

			return ShowDataEntryBasedOn(val, isAtLeastLitePlus, dd, dbs, val.Owner.Layout, val.Owner.LastLayoutAnalysis, val.Owner.DataViewProperties.DisableInCellDataEntryBasedOn);
		}

		/// <summary>
		/// Decides if the current BoardDataViewValue meets the conditions for "DataEntryBasedOn" to kick. These conditions include :-
		/// * being at least lite Plus license.
		/// * using an infocube block
		/// * the underlying block allowing changes
		/// * if the block's algorithm is of the logic variety
		/// * not being locked
		/// </summary>
		public static bool ShowDataEntryBasedOn (BoardSharedStructures.BoardDataViewValue val, bool isAtLeastLitePlus, DataDictionary dd, DbSecuritySettings dbs, Layout layout, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, bool disableInCellDataEntryBasedOn)
		{
			// Every condition must hold to return true. It applies only to LTVG values, and the
			// per-view disable flag turns it off completely.
			if (val == null) return false;
			if (!val.IsLTVGValue ()) return false;
			if (disableInCellDataEntryBasedOn) return false;

			// Only infocube blocks that point to a data-entry cube (index above -1) and allow
			// changes qualify.
			if (layout.CoreLayout.GetBlockByID (val.ColumnAttribute.BlockID) is InfocubeBlock blk)
			{
				// can only datentry if the underlying cube blok canDataEntry = true
				if (blk.DataEntryBasedOnCubeIdx > -1 && blk.AllowChanges)
				{
					if (isAtLeastLitePlus && dd != null)
					{
						// Only unlocked Actual cells of blocks that the last analysis marks as
						// logic qualify. lastLayoutAnalysis is used here without a null check, so
						// callers must pass a dictionary.
						if (val.ColumnAttribute.ColumnType == ColumnTypeEnum.Actual &&
							!val.IsLocked &&
							lastLayoutAnalysis.ContainsKey (blk.ID) &&
							lastLayoutAnalysis[blk.ID] != null &&
							lastLayoutAnalysis[blk.ID].Logic)
						{
							Cube cube = dd.GetCube (blk.DataEntryBasedOnCubeIdx);

							// The target cube must exist in the data dictionary and pass the
							// cube-level data-entry check against the security settings.
							if (cube != null && DataViewAbstractControl.CanDoDataEntryOnCube (cube, dbs))
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}
		
		/// <summary>
		/// Determines header background color, if there is no formatting. None means transparent.
		/// </summary>
		public static Brush GetHeaderBackground(Layout layout, Brush headerBackground, IBoardDataTable table, 
			RowFormatterSettings rowFormatterSettings, int columnPositionInDataTable)
		{
			// Only a non-transparent formatter or block background replaces the given header
			// background.
			Brush h = GetValueFromFormatters (layout, table, rowFormatterSettings, columnPositionInDataTable, (format) => !format.Background.IsTransparent (),
				(format) => format.Background);
			if (h != null)
				return h.ToBrush ();

			return headerBackground;
		}

		/// <summary>
		/// Determines header fontsize, if there is no formatter being used.
		/// </summary>
		public static double GetHeaderFontSize(Layout layout, double fontSize, IBoardDataTable table, RowFormatterSettings rowFormatterSettings, int columnPositionInDataTable)
		{
			// default(double) is 0 when no format matches, and NaN fails every comparison, so both
			// fall back to the given size. The !(r > 0.0) form also rejects negative sizes.
			double r = GetValueFromFormatters (layout, table, rowFormatterSettings, columnPositionInDataTable, (format) => !double.IsNaN (format.FontSize),
				(format) => format.FontSize);

			if (!(r > 0.0))
				return fontSize;

			return r;
		}

		/// <summary>
		/// Determines if header is italic or not (defaults to false).
		/// </summary>
		public static bool HeaderIsItalic(Layout layout, bool italic, IBoardDataTable table, RowFormatterSettings rowFormatterSettings, int columnPositionInDataTable)
		{
			// A matching format can only turn italic on. A caller passing true always gets true.
			bool r = GetValueFromFormatters (layout, table, rowFormatterSettings, columnPositionInDataTable, (format) => format.IsItalic, (format) => true);

			return italic || r;
		}

		/// <summary>
		/// Determines if header is bold or not (defaults to false).
		/// </summary>
		public static bool HeaderIsBold(Layout layout, bool bold, IBoardDataTable table, RowFormatterSettings rowFormatterSettings, int columnPositionInDataTable)
		{
			// Works like HeaderIsItalic: formats can add bold but never remove it.
			bool r = GetValueFromFormatters (layout, table, rowFormatterSettings, columnPositionInDataTable, (format) => format.IsBold, (format) => true);

			return bold || r;
		}

		/// <summary>
		/// Determines the fontfamily used in the header.
		/// </summary>
		public static FontFamily GetHeaderFontFamily(Layout layout, FontFamily fontFamily, IBoardDataTable table, RowFormatterSettings rowFormatterSettings, int columnPositionInDataTable)
		{
			// A null result means no format sets a font family, so the caller's family is kept.
			FontFamily ff = GetValueFromFormatters (layout, table, rowFormatterSettings, columnPositionInDataTable, (format) => format.FontFamily != null,
				(format) => format.FontFamily);

			return ff ?? fontFamily;
		}

		/// <summary>
		/// Determines the foreground color for the header.
		/// </summary>
		public static Brush GetHeaderForeground(Layout layout, Brush headerForeground, IBoardDataTable table, RowFormatterSettings rowFormatterSettings, int columnPositionInDataTable)
		{
			// Uses the same lookup as GetHeaderBackground, applied to the foreground brush.
			Brush h = GetValueFromFormatters (layout, table, rowFormatterSettings, columnPositionInDataTable, (format) => !format.Foreground.IsTransparent (),
				(format) => format.Foreground);
			if (h != null)
				return h.ToBrush ();

			return headerForeground;
		}
		
		/// <summary>
		/// Row-oriented foreground lookup. A page RowFormatter is keyed by the row's ElementIdx and
		/// applies only when the entity matches; a group formatter is keyed by RowPosition. Only
		/// the formatter for the current mode is tried, before DefaultRowFormat. Formats are picked
		/// by colType, while the block and column fallback below uses rowType.
		/// </summary>
		private static Brush GetFormattedForeground (IDataEntryEngineHostAppearance control, RowFormatterSettings rowFormatterSettings, Block block, BoardSharedStructures.BoardDataViewValue value, LTVGenum rowType, LTVGenum colType)
		{
			if (rowFormatterSettings != null)
			{
				int pos = value.RowPosition;
				SpreadRowAttribute rAtt = value.RowAttribute;

				/*If the Page has any IRowFormatter, we use it instead of the global IRowFormatter. Page RowFormatter can only be used if the cell is from same block they are made for. */
				if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.ByRowsWithStandardInterleaf &&
					rowFormatterSettings.RowFormatter != null && 
					rowFormatterSettings.RowFormatter.ContainsKey (rAtt.ElementIdx) &&
					rowFormatterSettings.EntityIdx == rAtt.EntityIdx)
				{
					Brush fore = rowFormatterSettings.RowFormatter[rAtt.ElementIdx].GetBasedOnType (colType).Foreground;
					if (!fore.IsTransparent ())
						return fore.ToBrush ();
				}
				else if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.ByGroups &&
					rowFormatterSettings.GroupByRowFormatter != null && 
					rowFormatterSettings.GroupByRowFormatter.ContainsKey (pos))
				{
					Brush fore = rowFormatterSettings.GroupByRowFormatter[pos].GetBasedOnType (colType).Foreground;
					if (!fore.IsTransparent ())
						return fore.ToBrush ();
				}

				//If group and page RowFormatter dont exist or the values are none, we use the Default IRowFormatter;
				if (rowFormatterSettings.DefaultRowFormat != null)
				{
					Brush fore = rowFormatterSettings.DefaultRowFormat.GetBasedOnType (colType).Foreground;

					if (!fore.IsTransparent ())
						return fore.ToBrush ();
				}
				
			}

			// The block fallback reads BlockFormat, so it is skipped when there is no block and
			// the caller gets null.
			if (block == null)
				return null;

			return GetBlockOrColFormattedForeground(control, rowFormatterSettings, block, value, rowType);
		}

		/// <summary>
		/// Gets any type of value (string, alignment, Brush etc) from the layouts and formatters whose type is T and that also satisfy the 2nd parameter's criterium. 
		/// It ranges from the formatters to the layout
		/// </summary>
		public static T GetValueFromFormatters<T> (Layout layout, IBoardDataTable table, RowFormatterSettings rowFormatterSettings, int columnPositionInDataTable, Func<CellFormat, bool> canUseThisCellFormat, Func<CellFormat, T> getValueFromCellFormat)
		{
			// Header values come from the cell in row 0 of the given column. An empty table or an
			// out-of-range column gives default(T): null for brushes and fonts, 0 for sizes, false
			// for flags.
			if (table.RowsCount == 0 || columnPositionInDataTable > table.ColumnsCount - 1) //There is no Row and the col doesn't exist.
				return default(T);

			BoardSharedStructures.BoardDataViewValue value = table.GetCell(0, columnPositionInDataTable);

			// get formatter if it exists
			if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.ByColsWithInterleafOff)
			{
				//If the Page has any IRowFormatter, we use it instead of the global IRowFormatter. Page RowFormatter can only be used if the cell is from same block they are made for.
				if (rowFormatterSettings.RowFormatter != null && value.ColumnAttribute != null && rowFormatterSettings.RowFormatter.ContainsKey (value.ColumnAttribute.ElementIdx) &&
					rowFormatterSettings.EntityIdx == value.ColumnAttribute.EntityIdx)
				{
					CellFormat cellFormat = rowFormatterSettings.RowFormatter[value.ColumnAttribute.ElementIdx].GetBasedOnType (LTVGenum.Label);

					if (canUseThisCellFormat (cellFormat))
						return getValueFromCellFormat(cellFormat);
				}
			}
			else if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.ByColGroups &&
					 rowFormatterSettings.GroupByRowFormatter != null && rowFormatterSettings.GroupByRowFormatter.ContainsKey(value.ColumnPosition))
			{
				CellFormat cellFormat = rowFormatterSettings.GroupByRowFormatter[value.ColumnPosition].GetBasedOnType (LTVGenum.Label);

				if (canUseThisCellFormat(cellFormat))
					return getValueFromCellFormat(cellFormat);
			}

			// get block formatter
			if (value.ColumnAttribute != null)
			{
				// The last resort is the block's Label format, which is looked up again to get the
				// value once the predicate has accepted it.
				Block block = layout.CoreLayout.GetBlockByID (value.ColumnAttribute.BlockID);

				if (block != null && block.BlockFormat != null && canUseThisCellFormat (block.BlockFormat.GetBasedOnType (LTVGenum.Label)))
					return getValueFromCellFormat (block.BlockFormat.GetBasedOnType (LTVGenum.Label));
			}

			return default(T);
		}

		#region Private methods

	
		/// <summary>
		/// Column-oriented foreground lookup, using rowType to pick the format. A host override
		/// wins first, then a column formatter (by ElementIdx, or by ColumnPosition in group mode),
		/// then the block format. The block must not be null. The callers in this class either
		/// check it or pass one they have checked.
		/// </summary>
		public static Brush GetBlockOrColFormattedForeground(IDataEntryEngineHostAppearance control, RowFormatterSettings rowFormatterSettings, Block block, BoardSharedStructures.BoardDataViewValue value, LTVGenum rowType)
		{
			if (control != null)
			{
				var c = control.GetOverriedForeground (value);
				
				if (c != null)
					return c.ToBrush ();
			}

			if (rowFormatterSettings != null)
			{
				SpreadColAttribute cAtt = value.ColumnAttribute;
				int pos = value.ColumnPosition;

				/*If the Page has any IRowFormatter, we use it instead of the global IRowFormatter. Page RowFormatter can only be used if the cell is from same block they are made for. */
				if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.ByColsWithInterleafOff && 
					rowFormatterSettings.RowFormatter != null && 
					rowFormatterSettings.RowFormatter.ContainsKey (cAtt.ElementIdx) &&
					rowFormatterSettings.EntityIdx == cAtt.EntityIdx)
				{
					Brush fore = rowFormatterSettings.RowFormatter[cAtt.ElementIdx].GetBasedOnType (rowType).Foreground;
					if (!fore.IsTransparent ())
						return fore.ToBrush ();
				}
				else if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.ByColGroups &&
					rowFormatterSettings.GroupByRowFormatter != null && 
					rowFormatterSettings.GroupByRowFormatter.ContainsKey (pos))
				{
					Brush fore = rowFormatterSettings.GroupByRowFormatter[pos].GetBasedOnType (rowType).Foreground;

					if (!fore.IsTransparent ())
						return fore.ToBrush ();
				}
			}

			if (block.BlockFormat != null)
			{
				var s = block.BlockFormat.GetBasedOnType(rowType).Foreground;

				if (!s.IsTransparent ())
					return s.ToBrush ();
			}

			return null;
		}

		

		/// <summary>
		/// Row-oriented background lookup that mirrors GetFormattedForeground. It tries the row or
		/// group formatter, then DefaultRowFormat, then the column and block lookup. rAtt must not
		/// be null when a formatter is given.
		/// </summary>
		private static Brush GetRowAndBlockFormattedBackground (IDataEntryEngineHostAppearance control, RowFormatterSettings frmtSettings, SpreadRowAttribute rAtt, LTVGenum rowType, LTVGenum colType, Block block, BoardSharedStructures.BoardDataViewValue value)
		{
			if (frmtSettings != null)
			{
				int pos = value.RowPosition;

				if (frmtSettings.RowFormatterMode == RowFormatterMode.ByRowsWithStandardInterleaf && 
					frmtSettings.RowFormatter != null && 
					frmtSettings.RowFormatter.ContainsKey (rAtt.ElementIdx) &&
					frmtSettings.EntityIdx == rAtt.EntityIdx)
				{
					Brush back = frmtSettings.RowFormatter[rAtt.ElementIdx].GetBasedOnType (colType).Background;
					if (!back.IsTransparent ())
						return back.ToBrush ();
				}
				else if (frmtSettings.RowFormatterMode == RowFormatterMode.ByGroups && 
					frmtSettings.GroupByRowFormatter != null && 
					frmtSettings.GroupByRowFormatter.ContainsKey (pos))
				{
					Brush back = frmtSettings.GroupByRowFormatter[pos].GetBasedOnType (colType).Background;
					if (!back.IsTransparent ())
						return back.ToBrush ();
				}

				if (frmtSettings.DefaultRowFormat != null)
				{
					Brush d = frmtSettings.DefaultRowFormat.GetBasedOnType (colType).Background;
					if (!d.IsTransparent ())
						return d.ToBrush ();
				}
			}

			// This fallback tolerates a null block, so detail rows without a column attribute
			// still reach the host override.
			return GetBlockOrColFormattedBackground (control, frmtSettings, block, value, rowType);
		}

		/// <summary>
		/// Column-oriented background lookup. The order is host override, column formatter and then
		/// block format. It returns null so callers can use their own default through ??.
		/// </summary>
		private static Brush GetBlockOrColFormattedBackground(IDataEntryEngineHostAppearance control, RowFormatterSettings frmtSettings,
			Block block, BoardSharedStructures.BoardDataViewValue value, LTVGenum rowType)
		{
			if (control != null)
			{
				var c = control.GetOverriedBackground (value);

				if (c != null)
					return c.ToBrush ();
			}

			if (frmtSettings != null)
			{
				SpreadColAttribute cAtt = value.ColumnAttribute;
				int pos = value.ColumnPosition;

				/*If the Page has any IRowFormatter, we use it instead of the global IRowFormatter. Page RowFormatter can only be used if the cell is from same block they are made for. */
				if (frmtSettings.RowFormatterMode == RowFormatterMode.ByColsWithInterleafOff && 
					frmtSettings.RowFormatter != null && 
					frmtSettings.RowFormatter.ContainsKey (cAtt.ElementIdx) &&
					frmtSettings.EntityIdx == cAtt.EntityIdx)
				{
					Brush back = frmtSettings.RowFormatter[cAtt.ElementIdx].GetBasedOnType (rowType).Background;
					if (!back.IsTransparent ())
						return back.ToBrush ();
				}
				else if (frmtSettings.RowFormatterMode == RowFormatterMode.ByColGroups && 
					frmtSettings.GroupByRowFormatter != null && 
					frmtSettings.GroupByRowFormatter.ContainsKey (pos))
				{
					Brush back = frmtSettings.GroupByRowFormatter[pos].GetBasedOnType (rowType).Background;
					if (!back.IsTransparent ())
						return back.ToBrush ();
				}
			}

			if (block != null && block.BlockFormat != null)
			{
				var back = block.BlockFormat.GetBasedOnType(rowType).Background;

				if (!back.IsTransparent ())
					return back.ToBrush ();
			}

			return null;
		}
		#endregion Private methods

		/// <summary>
		/// The eight palette brushes filled in by the static constructor.
		/// </summary>
		private static readonly BrushCollection paletteColors;

		/// <summary>
		/// Builds one series per block listed in BlocksIDRequiredForThumbnails from the detail
		/// values in dr. A series is added to the chart only if at least one of its values parses
		/// as a number.
		/// </summary>
		public static void AddSeriesToChart(BoardSharedStructures.CoreLayout CoreLayout, IEnumerable<BoardSharedStructures.IBoardDataViewValue> dr, IDictionary<Guid, Block> blocks, List<Guid> BlocksIDRequiredForThumbnails, RadChart chart, bool showPointMarks, bool autoRange, bool showLabels, Brush background)
		{

			// Adds the shared palette to the chart's brushes. Both callers pass a new chart, so
			// the palette is never added twice to the same chart.
			chart.PaletteBrushes.AddRange(paletteColors);
			chart.PaletteBrushesUseSolidColors = true;
			chart.PaletteBrushesRepeat = false;

			List<Guid> BlockIDs = BlocksIDRequiredForThumbnails;
			Dictionary<Guid, DataSeries> dataSeriesByBlock = new Dictionary<Guid, DataSeries>();

			var decDig = 0;

			foreach (Guid b in blocks.Keys)
			{
				if (BlockIDs.Contains(b))
				{
					DataSeries sd = new DataSeries { LegendLabel = blocks[b].Label };

					// Bars are used when there are no column entities or when the last ByColIdx
					// entry is above 10; otherwise a line is drawn.
					if (CoreLayout.ByColIdx.Count == 0 || CoreLayout.ByColIdx[CoreLayout.ByColIdx.Count - 1] > 10)
						sd.Definition = new BarSeriesDefinition();
					else
						sd.Definition = new LineSeriesDefinition { ShowPointMarks = showPointMarks };

					sd.Definition.InteractivitySettings = new InteractivitySettings
					{
						SelectionMode = ChartSelectionMode.None,
						SelectionScope = InteractivityScope.Item
					};

					sd.Definition.ShowItemLabels = showLabels;
					// Labels and tooltips use .NET "N" numeric formatting with the block's decimal
					// digits, for example "N2" for two digits.
					sd.Definition.ItemLabelFormat = "N" + blocks[b].DecDigits;
					sd.Definition.ShowItemToolTips = true;
					sd.Definition.ItemToolTipFormat = "N" + blocks[b].DecDigits;

					dataSeriesByBlock.Add(b, sd);

					// The Y axis uses the largest decimal count among the series. For example,
					// blocks with 0 and 2 digits give "N2".
					if (decDig < blocks[b].DecDigits)
						decDig = blocks[b].DecDigits;
				}
			}

			chart.DefaultView.ChartArea.AxisY.DefaultLabelFormat = "N" + decDig;

			// The legend is hidden when only one block is charted.
			chart.DefaultView.ChartLegend.Visibility = BlockIDs.Count == 1 ? Visibility.Collapsed : Visibility.Visible;
			chart.DefaultView.ChartLegend.Header = "";
			chart.DefaultView.ChartLegend.Background = background;
			chart.DefaultView.ChartLegend.BorderThickness = new Thickness(0);

			// These start at the opposite extremes so the first parsed value sets both. If nothing
			// parses they stay there, and neither range branch below applies.
			double minVal = Double.MaxValue;
			double maxVal = Double.MinValue;

			Dictionary<Guid, List<DataPoint>> detVal = new Dictionary<Guid, List<DataPoint>>();

			// Values are walked in reverse and each point is inserted at the front, which keeps
			// the original order. This lets trailing zeros of line series be dropped.
			foreach (var value in dr.Reverse())
			{
				// Only detail columns that are not dates are charted. Total and grand total
				// columns and cells without a column type are left out.
				if (value.GetColumnLTVGenum() != -1 &&
					value.GetColumnLTVGenum() == (int)LTVGenum.Detail && // allows to remove the /{GTV} and /{TOT} potential values
					value.GetColumnTypeEnum() != (int)ColumnTypeEnum.Date)
				{
					Guid blockID = value.GetBlockID();

					if (!detVal.ContainsKey(blockID) && BlockIDs.Contains(blockID))
						detVal.Add(blockID, new List<DataPoint>());

					if (BlockIDs.Contains(blockID))
					{
						// A blank formatted value counts as 0. Text that does not parse with the
						// current culture is skipped.
						string val = value.GetFormattedValue().Trim().Trim() == "" ? "0" : value.GetFormattedValue().Trim();

						double d;
						if (double.TryParse(val, out d))
						{
							// While a line series has no points yet, zeros are skipped, so zeros
							// at the end of the row are left out. For example, [5, 0, 3, 0, 0]
							// plots as [5, 0, 3], because the zero between 5 and 3 is kept.
							if (detVal[blockID].Count == 0 && d == 0 && dataSeriesByBlock[blockID].Definition is LineSeriesDefinition)
								continue;

							maxVal = Math.Max(d, maxVal);
							minVal = Math.Min(d, minVal);

							DataPoint dp = new DataPoint
							{
								YValue = d,
								DataItem = value
							};

							detVal[blockID].Insert(0, dp);
						}
					}
				}
			}

			foreach (Guid blockid in detVal.Keys)
			{
				// Blocks with no parsed value have no entry in detVal, so their series is never
				// added to the chart.
				dataSeriesByBlock[blockid].AddRange(detVal[blockid]);

				// A single point cannot draw a line, so that series is replaced by a bar without
				// labels. The tooltip format is kept.
				if (dataSeriesByBlock[blockid].Count == 1)
				{
					var s = dataSeriesByBlock[blockid].Definition;
					dataSeriesByBlock[blockid].Definition = new BarSeriesDefinition { ShowItemLabels = false, ShowItemToolTips = true, ItemToolTipFormat = s.ItemToolTipFormat };
				}

				chart.DefaultView.ChartArea.DataSeries.Add(dataSeriesByBlock[blockid]);
			}


			// Manual Y range, used by the sparkline. The extremes become the axis ends with four
			// steps; for example, min 10 and max 50 give a step of 10.
			if (!autoRange)
			{
				chart.DefaultView.ChartArea.AxisY.AutoRange = false;

				if (minVal < maxVal)
				{
					chart.DefaultView.ChartArea.AxisY.MinValue = minVal;
					chart.DefaultView.ChartArea.AxisY.MaxValue = maxVal;
					chart.DefaultView.ChartArea.AxisY.Step = (maxVal - minVal) / 4;
					return;
				}

				// When every value is zero, the range is widened to -1..1 so the axis is not
				// empty. Any other equal minimum and maximum leave the range unset.
				if (minVal == 0 && maxVal == 0)
				{
					chart.DefaultView.ChartArea.AxisY.MinValue = -1;
					chart.DefaultView.ChartArea.AxisY.MaxValue = 1;
					chart.DefaultView.ChartArea.AxisY.Step = 1;
				}
			}
		}

		//Thumb
		public static RadChart GenerateThumbnailToolTip(DataViewLayout layout, LayoutResponse result, DataRow dr, double width, double height, bool showLabels)
		{
			// Returns null when the row or layout cannot be charted.
			if (!CheckLayoutConsistency (layout, result, dr))
				return null;

			RadChart chart = new RadChart { Width = width, Height = height, BorderThickness = new Thickness(0.0), Background = Brushes.White };
			StyleManager.SetTheme(chart, new TransparentTheme());

			// The tooltip chart shows grid lines and Y labels but hides X labels. Auto-range is
			// kept and point marks are shown.
			chart.DefaultView.ChartArea.AxisX = new AxisX { MajorGridLinesVisibility = Visibility.Visible, MajorTicksVisibility = Visibility.Visible, AxisLabelsVisibility = Visibility.Collapsed };
			chart.DefaultView.ChartArea.AxisY = new AxisY { MajorGridLinesVisibility = Visibility.Visible, MajorTicksVisibility = Visibility.Visible, AxisLabelsVisibility = Visibility.Visible };
				
			AddSeriesToChart(layout.CoreLayout, dr.ItemArray.Cast<BoardSharedStructures.IBoardDataViewValue>(), layout.CoreLayout.Blocks, layout.BlocksIDRequiredForThumbnails, chart, true, true, showLabels, Brushes.Transparent);

			return chart;
		}

		public static RadChart GenerateThumbnailToolTipForSparkLine(DataViewLayout layout, LayoutResponse result, DataRow dr)
		{
			if (!CheckLayoutConsistency (layout, result, dr))
				return null;

			// NaN width and height let WPF size the chart to its container.
			RadChart chart = new RadChart{Width = Double.NaN, Height = Double.NaN, BorderThickness = new Thickness(0.0), Background = Brushes.White};
			StyleManager.SetTheme(chart, new TransparentTheme());

			chart.DefaultView.ChartArea.AxisX = new AxisX { StripLinesVisibility = Visibility.Collapsed, MajorGridLinesVisibility = Visibility.Collapsed, MajorTicksVisibility = Visibility.Collapsed, AxisLabelsVisibility = Visibility.Collapsed };
			chart.DefaultView.ChartArea.AxisY = new AxisY { StripLinesVisibility = Visibility.Collapsed, MajorGridLinesVisibility = Visibility.Collapsed, MajorTicksVisibility = Visibility.Collapsed, AxisLabelsVisibility = Visibility.Collapsed };

			// The sparkline uses a manual Y range fitted to the data, with no marks or labels.
			AddSeriesToChart(layout.CoreLayout, dr.ItemArray.Cast<BoardSharedStructures.IBoardDataViewValue>(), layout.CoreLayout.Blocks, layout.BlocksIDRequiredForThumbnails, chart, false, false, false, Brushes.Transparent);

			// Set after AddSeriesToChart because that method makes the legend visible when there
			// are several blocks.
			chart.DefaultView.ChartLegend.Visibility = Visibility.Collapsed;

			chart.DefaultView.ChartArea.EnableAnimations = false;
			chart.DefaultView.ChartArea.EnableTransitionAnimations = false;

			chart.MaxHeight = 30;

			return chart;
		}

		/// <summary>
		/// Chartable rows need a value in their first cell, at least one required block, and a row
		/// position inside the layout response's row attributes.
		/// </summary>
		static bool CheckLayoutConsistency (DataViewLayout layout, LayoutResponse result, DataRow dr)
		{
			if (dr == null ||layout == null || result == null || !(dr[0] is BoardSharedStructures.BoardDataViewValue) || layout.BlocksIDRequiredForThumbnails.Count == 0)
				return false;
			
			int dataRow = ((BoardSharedStructures.BoardDataViewValue)dr[0]).RowPosition;

			if (dataRow >= result.SpreadRowAttributes.Length)
				return false;

			return true;
		}

		/// <summary>
		/// Builds tooltip content for a cell. BinaryHeader columns of infocube blocks show rich
		/// text or an image, and every other column shows its formatted text. null means there is
		/// no tooltip.
		/// </summary>
		public static System.Windows.FrameworkElement GetFrameworkElementForToolTip(this BoardSharedStructures.BoardDataViewValue toolTipValue, Layout layout, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis)
		{
			if (toolTipValue.ColumnAttribute != null && toolTipValue.ColumnAttribute.ColumnType == ColumnTypeEnum.BinaryHeader)
			{
				InfocubeBlock blk = layout.CoreLayout.GetBlockByID(toolTipValue.ColumnAttribute.BlockID) as InfocubeBlock;

				if (blk != null)
				{
					// Fetches the binary content first, so UnformattedValue can be checked just
					// after.
					BoardClientUtils.DownloadBLOBIfNeeded (toolTipValue, layout, blk, true);

					if (toolTipValue.UnformattedValue != null)
					{
						// check if block us logic...
						if (lastLayoutAnalysis.ContainsKey(blk.ID) &&
							lastLayoutAnalysis[blk.ID] != null &&
							lastLayoutAnalysis[blk.ID].Logic)
						{
							return null;// we dont support logic BLOBs
						}

						if (toolTipValue.UnformattedValue is FlowDocument)
						{
							// In WPF a FlowDocument can have only one parent, so a copy of the
							// document is shown and the cell keeps its own.
							BoardRichTextBox richTextBox = new BoardRichTextBox (Cloner.XamlClone ((FlowDocument)toolTipValue.UnformattedValue))
							{
								Width = 350, 
								Height = 300, 
								IsReadOnly = true
							};

							richTextBox.SetValue (ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
							richTextBox.SetValue (ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
							richTextBox.SetValue (ScrollViewer.CanContentScrollProperty, true);

							return richTextBox;
						}
						else if (blk.Cube != null)
						{
							// IMAGES
							if (blk.Cube.DataType == DataTypeEnum.BinaryImageUri && toolTipValue.UnformattedValue is Uri)
							{
								Uri img = (Uri)toolTipValue.UnformattedValue;

								BitmapImage bmi = new BitmapImage ();
								bmi.BeginInit ();
								// OnLoad reads the whole image into memory when EndInit runs, so
								// the image no longer depends on its source once it has loaded.
								bmi.CacheOption = BitmapCacheOption.OnLoad;
								bmi.UriSource = img;
								bmi.EndInit ();

								return new Image
								{
									Source = bmi,
									MaxWidth = 150,
									Stretch = Stretch.Uniform
								};
							}
							else if (blk.Cube.IsBinary ())
							{
								// Other binary cube types are rendered through the shared
								// converter, which gets the value and the layout. The result is
								// null if the converter does not return a BitmapSource.
								BitmapSource bmiSource =
									binaryImageConverter.Convert(new object[] {toolTipValue, layout}, null, null,
										System.Threading.Thread.CurrentThread.CurrentCulture) as BitmapSource;

								return new Image {Source = bmiSource};
							}
						}
					}
				}
			}
			else
			{
				// Cells without a column attribute also land here and show their formatted text.
				return new System.Windows.Controls.TextBlock { Text = toolTipValue.FormattedValue };
			}

			// This is reached by BinaryHeader cells whose block is not an infocube, whose content
			// is empty, whose cube is missing, or whose data type matches neither image case.
			return null;
		}
	}
}
