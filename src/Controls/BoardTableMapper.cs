/*
 * Feeds a table's cells to a set of item factories, either one column or one row at a time, and
 * then signals each factory that mapping is done. The table is read only through the IBoardTable
 * adapter. Each factory's MappingData is called once per mapped column or kept row, and
 * MappingCompleted is called once per factory after all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;

namespace BoardToolbox.Controls
{
    public class BoardTableMapper<T>
    {
        private readonly IEnumerable<IBoardItemsFactory<T>> _factories;
        private readonly IBoardTable<T> _adapter;
        private readonly Func<List<T>, bool> _rowsToSkip;

        public BoardTableMapper(IBoardTable<T> adapter, IEnumerable<IBoardItemsFactory<T>> factories, Func<List<T>,bool> rowsToSkip = null)
        {
            _factories = factories;
            _adapter = adapter;
            _rowsToSkip = rowsToSkip;

            // Without a filter no row is skipped, so MapVerticalItems can call _rowsToSkip without
            // a null check.
            if (rowsToSkip == null)
                _rowsToSkip = row => false;
        }

        /// <summary>
        /// Passed factories replace the ones given to the constructor for this call only.
        /// </summary>
        public void MapHorizontalItems(Func<string, T> dataviewValueFactory,IEnumerable<IBoardItemsFactory<T>> factories = null,List<int> cols = null)
        {
            IEnumerable<IBoardItemsFactory<T>> enumerable = factories ?? _factories;
            if (cols == null)
            {
                cols = new List<int>();
                // Column 0 is left out by default: with 4 columns, cols becomes 1, 2, 3; with 0 or
                // 1 column it stays empty.
                for (int i = 1; i < _adapter.Columns; i++)
                {
                    cols.Add(i);
                }
            }

            foreach (var i in cols)
            {
                var val =  _adapter.GetColumn(i);

                var list = val.ToList();
                // The column title, turned into a value by the passed factory, goes first, so each
                // factory gets the title followed by every cell of the column from top to bottom.
                list.Insert(0, dataviewValueFactory(_adapter.GetColumnTitle(i)));

                foreach (var boardItemsFactory in enumerable)
                {
                    // Horizontal mapping gives each factory a fresh empty groups list.
                    boardItemsFactory.MappingData(list, new List<T>());
                }
            }

            // Runs even when cols is empty, so factories are always told that mapping finished.
            foreach (var boardItemsFactory in enumerable)
            {
                boardItemsFactory.MappingCompleted();
            }
        }

        /// <summary>
        /// Feeds table rows to the factories, one row at a time: the row list holds the cells of
        /// cols in their order, and the groups the cells of groupCols. Rows that rowsToSkip takes
        /// are left out.
        /// </summary>
        public void MapVerticalItems(List<int> cols, List<int> groupCols = null)
        {
            for (int row = 0; row < _adapter.Rows; row++)
            {
                var list = cols.Select(col => _adapter.GetCell(row, col)).ToList();
                if (_rowsToSkip(list))
                    continue;
                // A null groupCols yields an empty groups list for each kept row.
                var groups = (groupCols ?? new List<int>()).Select(col => _adapter.GetCell(row, col)).ToList();
                foreach (var boardItemsFactory in _factories)
                {
                    boardItemsFactory.MappingData(list, groups);
                }
            }

            // Unlike MapHorizontalItems, this always uses the constructor's factories.
            foreach (var boardItemsFactory in _factories)
            {
                boardItemsFactory.MappingCompleted();
            }
        }
    }
}
