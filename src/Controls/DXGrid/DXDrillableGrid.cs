using System.Data;
using System.Windows;
using System.Windows.Input;

using BoardSharedStructures;
using DevExpress.Xpf.Grid;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// A grid of the screen whose rows drill down: a row runs the first drill-down level of the
    /// layout (another layout, another screen, the detail records or a procedure), or opens the
    /// drill-down configuration when the layout has none yet.
    /// </summary>
    public abstract class DXDrillableGrid : DXGridControl
    {
        /// <summary>
        /// Drills down on the row of the command: with a first level, it runs; without one, the
        /// configuration opens. A procedure as parameter runs the procedure level on the focused
        /// row.
        /// </summary>
        protected override void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (DrillDownHelper.DrillDownIsDisabledOnDataView(this))
                return;

            var row = e.Parameter as RowData;
            if (row != null)
            {
                SpreadRowAttribute selectedRow = GetRowAttribute(row.Row);
                if (selectedRow == null)
                    return;

                if (Layout.DrillDownActions.ContainsKey(0))
                    OpenDrillDownWindow(Layout.DrillDownActions[0], selectedRow);
                else
                    OnConfigureDrillDownCommand(sender, e);
            }

            var procedure = e.Parameter as Procedures.CoreProcedure;
            if (procedure != null)
            {
                var procedureAction = NextLevelDrillDownAction as ProcedureDrillDownAction;
                SpreadRowAttribute focusedRow = GetRowAttribute(Grid.View.FocusedRow);
                if (procedureAction != null && focusedRow != null)
                {
                    DrillDownHelper.ExecuteProcedure(Layout, Layout.DrillDownActions, 0, procedureAction, procedure, CurrentScreenFilters,
                        Layout.CoreLayout.DatabaseName, null, focusedRow, Result, false);
                }
            }
        }

        /// <summary>
        /// Opens the drill-down configuration for the row of the command.
        /// </summary>
        protected override void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (DrillDownHelper.DrillDownIsDisabledOnDataView(this))
                return;

            var row = e.Parameter as RowData;
            SpreadRowAttribute selectedRow = row == null ? null : GetRowAttribute(row.Row);
            if (selectedRow == null)
                return;

            ConfigureDrillDown(selectedRow);
            e.Handled = true;
        }

        /// <summary>
        /// The add-to-cart button of the grid's toolbar.
        /// </summary>
        protected void AddToCartClicked(object sender, RoutedEventArgs e)
        {
            if (AddToCartCommand.CanExecute(null))
                AddToCartCommand.Execute(null);
        }

        /// <summary>
        /// The row attribute of a grid row, read from its first cell.
        /// </summary>
        private static SpreadRowAttribute GetRowAttribute(object row)
        {
            var rowView = row as DataRowView;
            if (rowView == null)
                return null;
            var value = rowView[0] as BoardDataViewValue;
            return value == null ? null : value.RowAttribute;
        }
    }
}
