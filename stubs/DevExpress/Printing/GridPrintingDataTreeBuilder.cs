// Stand-in for DevExpress's WPF grid: builds the row data a grid prints.
using System.Collections.Generic;

namespace DevExpress.Xpf.Grid.Printing
{
    /// <summary>
    /// Builds the row data of a view for printing: the rows it builds belong to the view and
    /// start at the given group level.
    /// </summary>
    public class GridPrintingDataTreeBuilder
    {
        /// <summary>
        /// Makes a builder for <paramref name="view"/>'s rows from <paramref name="level"/> on.
        /// The stand-in reads neither <paramref name="strategy"/> nor <paramref name="printColumns"/>.
        /// </summary>
        public GridPrintingDataTreeBuilder(TableView view, int level, ItemsGenerationSimpleStrategy strategy, IList<GridColumn> printColumns)
        {
            View = view;
            Level = level;
        }

        internal TableView View { get; private set; }

        internal int Level { get; private set; }
    }
}
