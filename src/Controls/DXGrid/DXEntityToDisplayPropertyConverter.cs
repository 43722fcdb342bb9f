/*
 * Chooses which of "Code", "Description" or "CodeAndDesc" applies to the focused cell's column. A
 * column whose block is in the layout follows that entity block's display mode. A column without a
 * layout block follows the layout's RowShowCodeDesc setting. Where either is set to its default,
 * GetDefaultRepresentation reads the entity's own Display setting from the data dictionary. Null
 * is returned when no row is focused, the cell lacks a column attribute, the block is not an
 * entity block, or the mode matches no case.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using BoardBaseClasses;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using BoardSharedStructures;
using BoardUtilities;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{
    public class DXEntityToDisplayPropertyConverter : DXBaseMultiBindingConverter<DXEntityToDisplayPropertyConverter>
    {
        /// <summary>
        /// Returns an empty string when the entity index is not in the dictionary. Description and
        /// CodeAndDesc map to their names, and every other display value falls back to "Code".
        /// </summary>
        private string GetDefaultRepresentation(DXGridControl control, int eIdx)
        {
            DataDictionary dd = BoardContext.Current.GetDataDictionary(control.Layout.CoreLayout.DatabaseName);
            if (!dd.Entities.Contains(eIdx))
                return string.Empty;
            switch (dd.Entities[eIdx].CoreEntity.Display)
            {
                case DisplayEnum.Description:
                    return "Description";
                case DisplayEnum.CodeAndDesc:
                    return "CodeAndDesc";
                default:
                    return "Code";
            }
        }

        public override object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            // values[0] must carry the column and values[1] the grid control. The cell is read
            // from the focused row, not from a row being rendered, so the result follows focus.
            var control = values[1] as DXGridControl;
            var column = values[0] as BoardGridColumn;
            if (control != null && column != null)
            {
                var row = control.Grid.GetFocusedRow() as DataRowView;
                if (row == null)
                    return null;
                var value = (BoardDataViewValue)row[column.PositionInDataTable];
                if (value != null &&
                    control.Layout != null &&
                    value.ColumnAttribute != null
                    )
                {
                    if (control.Layout.CoreLayout.Blocks.ContainsKey(value.ColumnAttribute.BlockID))
                    {
                        EntityBlock eb = control.Layout.CoreLayout.Blocks[value.ColumnAttribute.BlockID] as EntityBlock;
                        if (eb == null)
                            return null;
                        switch (eb.DispMode)
                        {
                            case EntitiesRelationshipsModeEnum.Defaults:
                                return GetDefaultRepresentation(control, eb.EntityIdx);
                            case EntitiesRelationshipsModeEnum.Code:
                                return "Code";
                            case EntitiesRelationshipsModeEnum.Description:
                                return "Description";
                            case EntitiesRelationshipsModeEnum.CDesc:
                            	return "CodeAndDesc";
                        }
                    }
                    else
                    {
                        switch (control.Layout.CoreLayout.RowShowCodeDesc)
                        {
                            case CodeDesc.Default:
                                // Default uses the last row-by entity. With no row entities,
                                // LastOrDefault gives 0, which is then looked up like any other
                                // index.
                                return GetDefaultRepresentation(control,control.Layout.CoreLayout.ByRowIdx.LastOrDefault());
                            case CodeDesc.Code:
                                return "Code";
                            case CodeDesc.Description:
                                return "Description";
                            case CodeDesc.CodeAndDesc:
                            	return "CodeAndDesc";
                        }
                    }
                }
            }
            return null;
        }
    }
}
