/*
 * Returns a height for a group-row header: 0 to hide it, or NaN to leave the height unset. Headers
 * are hidden in three cases: nested locked subtotals, group rows with a single child when
 * hierarchies are unbalanced, and rows whose parent group's first cell text contains "total". Each
 * hidden header goes through HideRow, which also expands the group if it is collapsed.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows;
using DevExpress.Xpf.Grid;
using BoardSharedStructures;
using System.Windows.Threading;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{
    public class DXGroupByHeaderHeightConverter : DXUnbalancedHierarchiesConverter<DXGroupByHeaderHeightConverter>
    {
        /// <summary>
        /// The expansion is queued on the dispatcher at Background priority, so it runs after this
        /// conversion returns rather than during it. The returned 0 is the hidden height.
        /// </summary>
        private static object HideRow(GridControl grid, int rowHandle)
        {
            if (!grid.IsGroupRowExpanded(rowHandle))
            {
                grid.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate
                {
                    grid.ExpandGroupRow(rowHandle, false);
                    return null;
                }), null);
            }
            return 0d;
        }

        public override object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            // values[0] must be a boxed int row handle, since it is cast directly.
            var rowHandle = (int)values[0];
            var control = values[1] as DXGridControl;
            if (control != null)
            {
                var grid = control.Grid;
                var row = grid.GetRow(rowHandle) as DataRowView;    
                if (row != null) 
                {
                    BoardDataViewValue v0 = row[0] as BoardDataViewValue;
                    if ((v0 != null) && (v0.RowAttribute != null))
                    {
                        // Level 0 is the top, so a locked subtotal at the top level keeps its
                        // header.
                        if (v0.RowAttribute.LTVGtype == LTVGenum.LockedSubtotalFromGrandTotal
                            && grid.GetRowLevelByRowHandle(rowHandle) > 0)
                        {
                            return HideRow(grid, rowHandle);
                        }
                        if (DXUtils.HasUnbalancedHierarchies(control)
                            && grid.GetChildRowCount(rowHandle) == 1)
                        {
                            return HideRow(grid, rowHandle);
                        }
                    }
                    int parentHandle = grid.GetParentRowHandle(rowHandle);
                    if (grid.IsGroupRowHandle(parentHandle))
                    {
                        var parentRow = (DataRowView) grid.GetRow(parentHandle);
                        BoardDataViewValue parentValue = parentRow[0] as BoardDataViewValue;
                        // The match goes through ToLower, so "Total", "Subtotal" and "TOTALS" all
                        // qualify.
                        if (parentValue != null && parentValue.FormattedValue.ToLower().Contains("total"))
                        {
                            return HideRow(grid, rowHandle);
                        }
                    }
                }
            }
            return double.NaN;
        }
    }
}
