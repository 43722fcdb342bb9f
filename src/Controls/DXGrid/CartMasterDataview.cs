using System.Data;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities;
using DevExpress.Xpf.Grid;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// The grid of a cart item that shows a chart of one of its rows beside it: choosing a cell
    /// charts its row, and clicking a point of the chart selects its cell. The layout comes from
    /// the control the item was made of, with its blocks locked.
    /// </summary>
    public class CartMasterDataview : DXGridControl, IMasterDataviewCellSelector
    {
        private readonly GridControl m_Grid;

        /// <summary>
        /// Creates the item's grid, sized by its slot on the pinboard.
        /// </summary>
        public CartMasterDataview() : base(false)
        {
            ConfigurationProperties = new DataViewConfigurationProperties();
            m_Grid = new GridControl { View = new TableView() };
            Content = m_Grid;
            Initialize(false);

            // The item sizes to the slot it is given on the pinboard.
            BindingOperations.ClearBinding(this, WidthProperty);
            BindingOperations.ClearBinding(this, HeightProperty);
        }

        /// <summary>
        /// The grid shown.
        /// </summary>
        public override GridControl Grid
        {
            get { return m_Grid; }
        }

        /// <summary>
        /// A cart item does not drill down: its rows chart instead.
        /// </summary>
        protected override void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// A cart item does not drill down: its rows chart instead.
        /// </summary>
        protected override void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// The cell chosen in the grid has its row charted beside the grid.
        /// </summary>
        protected override void TableView_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            base.TableView_SelectionChanged(sender, e);

            GridCell cell = ((TableView)Grid.View).GetSelectedCells().FirstOrDefault();
            var column = cell == null ? null : cell.Column as BoardGridColumn;
            var row = cell == null ? null : Grid.GetRow(cell.RowHandle) as DataRowView;
            if (column == null || row == null || column.PositionInDataTable < 0)
                return;

            var value = row[column.PositionInDataTable] as BoardDataViewValue;
            var container = BoardClientUtils.FindParent(this, typeof(CompositeContainerWithDataviewMaster)) as CompositeContainerWithDataviewMaster;
            if (value != null && container != null)
                container.SelectChart(value);
        }

        /// <summary>
        /// Selects the cell of the value a point of the chart stands for.
        /// </summary>
        public void SelectCell(object dataValue)
        {
            Grid.SelectCell(dataValue);
        }
    }
}
