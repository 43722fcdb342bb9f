/*
 * Supplies two grid-cell bindings. Both start from the BoardDataViewValue that
 * GetValueFromDataRowView extracts from the binding values, and both read block settings from the
 * owner's DataViewLayout. DXCellActionTooltip builds a tooltip by checking, in order, the block's
 * action, a thumbnail chart for value cells and a locked-total notice, and returns null when none
 * applies. DXCellHasActionConverter decides whether a cell offers any action, through a static
 * overload that takes the cell value directly.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using BoardClientLibrary.DataStructures;
using Procedures;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{

    public class DXCellActionTooltip : DXBaseMultiBindingConverter<DXCellActionTooltip>
    {
        public override object Convert(object[] values, Type targetType, object parameter,
			CultureInfo culture)
        {
            BoardDataViewValue value = GetValueFromDataRowView(values);
			if (value != null && value.ColumnAttribute != null)
			{
				var owner = value.Owner;
				// The layout is cast directly, so an owner whose Layout is not a DataViewLayout
				// throws here rather than yielding no tooltip.
				var layout = (DataViewLayout)owner.Layout;
				if (layout.BlocksActions.ContainsKey(value.ColumnAttribute.BlockID))
				{
					// Each action branch below also checks that its target exists. When that check
					// fails, control falls through to the thumbnail and locked-total tests instead
					// of returning.
					AbstractDrillDownAction adda = layout.BlocksActions[value.ColumnAttribute.BlockID];
					if (adda is ContinueDrillDownAction &&
						BoardBaseClasses.BoardContext.Current.GetDataDictionary(layout.CoreLayout.DatabaseName).Entities
						.ContainsKey(((ContinueDrillDownAction)adda).Entity))
					{
						return Localize.Me("Drill by ") +
							BoardBaseClasses.BoardContext.Current.GetDataDictionary(layout.CoreLayout.DatabaseName)
							.GetEntity(((ContinueDrillDownAction)adda).Entity);
					}

                    if (adda is GotoScreenDrillDownAction &&
                        BoardBaseClasses.BoardContext.Current.CurrentCapsule.ScreenList.ContainsKey(((GotoScreenDrillDownAction)adda).ScreenGuid))
                    {
                        return Localize.Me("Go to ") +
                            BoardBaseClasses.BoardContext.Current.CurrentCapsule.ScreenList[((GotoScreenDrillDownAction)adda).ScreenGuid];
                    }

					// Procedures are listed one per line. For example, procedures A and B give
					// "Run A", a line break, then "Run B". An empty list falls through to the
					// later checks.
					if (adda is ProcedureDrillDownAction && ((ProcedureDrillDownAction)adda).Procedures.Count > 0)
					{
						StringBuilder sb = new StringBuilder();
						bool first = true;
                        foreach (CoreProcedure cp in ((ProcedureDrillDownAction)adda).Procedures)
                        {
                            if (!first) sb.AppendLine();
                            sb.Append(Localize.Me("Run ") + cp.Description);
                            first = false;
                        }
                        return sb.ToString();
					}

					if (adda is DrillThroughDrillDownAction)
						return Localize.Me("Drill Through");
				}

				// Thumbnails apply only to Value columns whose row position maps to a data row,
				// and only when a thumbnail mode other than None is active.
				var mode = owner.ThumbnailMode;
			    if (value.ColumnAttribute.LTVGtype == LTVGenum.Value &&
			        owner.Table.RowPositionToDataRow.ContainsKey(value.RowPosition) && mode != ThumbnailMode.None)
			    {
			        // values[0] is taken to be the grid column. In Sparkline mode only sparkline
			        // columns qualify, while Bargraph mode accepts any column.
			        var gridColumn = (BoardGridColumn) (values[0]);
                    if ((mode == ThumbnailMode.Sparkline && gridColumn.IsSparkline)||
			            (mode == ThumbnailMode.Bargraph))
			        {
			            DataRow valueDataRow = ((DataTable)owner.Table).Rows[owner.Table.RowPositionToDataRow[value.RowPosition]];
                        // The thumbnail is generated at 400 by 150 from the owner's current result
                        // and the data row behind this cell.
                        var tooltip = DataViewUtils.GenerateThumbnailToolTip(layout, owner.Result, valueDataRow, 400, 150, false);
                        return tooltip;
                    }
			    }

				// The locked message needs both a locked-total row or column type and the cell's
				// IsLockedTotal flag. The type alone returns null.
				if ((value.RowAttribute != null && (value.RowAttribute.LTVGtype == LTVGenum.LockedTotalFromGrandTotal
					|| value.RowAttribute.LTVGtype == LTVGenum.LockedSubtotalFromGrandTotal))
					|| value.ColumnAttribute.LTVGtype == LTVGenum.LockedSubtotalFromGrandTotal
					|| value.ColumnAttribute.LTVGtype == LTVGenum.LockedTotalFromGrandTotal)
				{
					if (value.IsLockedTotal)
					{
						return Localize.Me("This total is locked");
					}
				}
			}
            return null;
        }
    }

	public class DXCellHasActionConverter : DXBaseMultiBindingConverter<DXCellHasActionConverter>
	{
		public override object Convert(object[] values, Type targetType, object parameter,
			CultureInfo culture)
		{
			var value = GetValueFromDataRowView(values);
			return Convert(value);
		}

		/// <summary>
		/// Locked cells count as actionable only in entity-relationship columns that hold a valid
		/// value. Unlocked cells need a block for their column. An entity-relationship cell then
		/// qualifies if it has a valid value or can be edited. Otherwise the row attribute must
		/// exist and must not be a locked subtotal, and the block must offer suggested values other
		/// than NoValues or Norm, have an entry in BlocksActions, or use the Keys appearance.
		/// </summary>
		public static bool Convert(BoardDataViewValue value)
		{
			if (value != null)
			{
				var layout = value.Owner.Layout as DataViewLayout;
				if (layout != null)
				{
					if (value.IsLocked)
					{
						return value.ColumnAttribute != null
						       && value.ColumnAttribute.ColumnType == ColumnTypeEnum.EntityRelationship
						       && value.HasValidValue();
					}
					else
					{
						var block = value.ColumnAttribute != null
						            	? layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID)
						            	: null;
						if (block == null)
							return false;
						if (value.ColumnAttribute != null &&
						    value.ColumnAttribute.ColumnType == ColumnTypeEnum.EntityRelationship)
						{
							if (value.HasValidValue()) return true;
							var tblock = value.Owner.Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
							// Editability depends on several inputs: whether data entry is allowed
							// on the block for this column type, the last layout analysis, the
							// table, and whether the block has locked totals.
							if (
								tblock != null &&
								DataViewUtils.CellIsEditable(value, value.Owner.Layout.CoreLayout,
								                             DataViewAbstractControl.CanDoDataEntryOnBlock(value.Owner.LastLayoutAnalysis,
								                                                                           value.Owner.Layout.CoreLayout,
								                                                                           tblock,
								                                                                           value.ColumnAttribute.
								                                                                           	ColumnType, false), false,
								                             value.Owner.LastLayoutAnalysis, value.Owner.Table, value.Owner.HasLockedTotals(tblock.ID), false)
								)
							{
								return true;
							}
						}

						var suggvalmode = block.SuggestedValues.GetSuggestedValuesType();
						if (value.RowAttribute != null && value.RowAttribute.LTVGtype != LTVGenum.LockedSubtotalFromGrandTotal)
						{
							if (suggvalmode != SuggestedValuesType.NoValues && suggvalmode != SuggestedValuesType.Norm ||
									layout.BlocksActions.ContainsKey(value.ColumnAttribute.BlockID) ||
								(layout.BlocksAppearance.ContainsKey(value.ColumnAttribute.BlockID)
								 && layout.BlocksAppearance[value.ColumnAttribute.BlockID] == BlockAppearance.Keys))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}
	}
}
