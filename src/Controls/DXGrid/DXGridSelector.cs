/*
 * Finds and selects the grid cell that holds a given value, for DevExpress grids bound to
 * DataRowView rows. SelectCell asks GetRowAndColumnForValue for a row and column, then focuses,
 * scrolls to and selects that one cell. The row search first gathers data row handles from visible
 * rows, going into collapsed groups through GetDataRowHandlesInGroup. GetGroupRowHandles
 * separately walks the group tree to collect every group row handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;
using System.Data;

namespace BoardToolbox.Controls.DXGrid
{
    public static class DXGridSelector
    {
        public static void SelectCell(this GridControl grid, object dataValue)
        {
            Tuple< int,GridColumn> cellRef = GetRowAndColumnForValue(grid, dataValue);
            if (cellRef == null) return; //Cant find cell
            // The explicit cast throws InvalidCastException if the grid uses any view other than a
            // TableView.
            TableView view = (TableView)grid.View;
            view.FocusedColumn=cellRef.Item2;
            view.ScrollIntoView(cellRef.Item1);
            // Clearing first leaves the target as the only selected cell.
            view.ClearSelection();
            view.SelectCell(cellRef.Item1, cellRef.Item2); 
        }

        public static Tuple<int,GridColumn> GetRowAndColumnForValue(this GridControl grid, object dataValue)
        {

            //Step1 - Get the row by finding the row whose column value==dataValue. Note - this may involve exploring into collapse groups
            List<int> dataRowHandles = GetDataRowHandles(grid);
            // The number of gathered handles sets how many rows are scanned, but GetRow receives
            // the loop index rather than a handle from the list.
            for (int row = 0; row < dataRowHandles.Count; row++)
            {
                // Every scanned row must be a DataRowView, or this cast throws.
                DataRowView rowView = (DataRowView)grid.GetRow(row);
                for (int i = 0; i < rowView.Row.ItemArray.Length; i++)
                {
                    // On object operands == compares references, so only the same instance
                    // matches, not an equal boxed copy.
                    if (rowView[i] == dataValue)
                    {
                        // This assumes grid.Columns lists columns in the same order as the
                        // DataRow's ItemArray.
                        return new Tuple<int, GridColumn>(row, grid.Columns[i]);
                    }
                }
            } //Finished looking for matching row

            return null; //We did not find a matching cell
        }

        /// <summary>
        /// Visible rows are the starting point when no handles are passed in. Each group row is
        /// added, then its children are searched recursively. The HashSet drops duplicates.
        /// </summary>
        public static void GetGroupRowHandles(this GridControl grid, HashSet<int> groupRowHandles, List<int> currentHandles = null)
        {
            if (currentHandles == null)
                currentHandles = Enumerable.Range(0, grid.VisibleRowCount).Select(grid.GetRowHandleByVisibleIndex).ToList();
            foreach (int currentHandle in currentHandles)
            {
                if (grid.IsGroupRowHandle(currentHandle))
                {
                    groupRowHandles.Add(currentHandle);
                    grid.GetGroupRowHandles(groupRowHandles, Enumerable.Range(0, grid.GetChildRowCount(currentHandle)).Select(x => grid.GetChildRowHandle(currentHandle, x)).ToList());
                }            
            }
        }

        private static List<int> GetDataRowHandles(GridControl grid)
        {
            List<int> result = new List<int>();

            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                int rowHandle = grid.GetRowHandleByVisibleIndex(i);

                if (grid.IsGroupRowHandle(rowHandle))
                {
                    // Expanded groups are skipped because their children already appear as visible
                    // rows in this loop.
                    if (!grid.IsGroupRowExpanded(rowHandle))
                    {
                        result.AddRange(GetDataRowHandlesInGroup(grid, rowHandle));
                    }
                }
                else
                {
                    result.Add(rowHandle);
                }
            }

            return result;
        }

        private static IEnumerable<int> GetDataRowHandlesInGroup(GridControl grid, int groupRowHandle)
        {
            List<int> result = new List<int>();

            for (int i = 0; i < grid.GetChildRowCount(groupRowHandle); i++)
            {
                int rowHandle = grid.GetChildRowHandle(groupRowHandle, i);

                if (grid.IsGroupRowHandle(rowHandle))
                {
                    // Nested groups are walked recursively, so data rows at any depth are reached.
                    result.AddRange(GetDataRowHandlesInGroup(grid, rowHandle));
                }
                else
                {
                    result.Add(rowHandle);
                }
            }

            return result;
        }
    }
}
