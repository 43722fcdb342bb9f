using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// The table a grid shows: one <see cref="BoardDataViewValue"/> per cell, with the way back
    /// from the layout result's rows to the table's rows and the value range of each result
    /// column.
    /// </summary>
    [Serializable]
    public class BoardDataTable : DataTable, IBoardDataTable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public BoardDataTable()
        {
            RowPositionToDataRow = new Dictionary<int, int>();
            ColumnMinValue = new Dictionary<int, double>();
            ColumnMaxValue = new Dictionary<int, double>();
        }

        /// <summary>
        /// The first column holding row labels.
        /// </summary>
        public int FirstLabelColumnPosition { get; set; }

        /// <summary>
        /// The table row of each row of the layout result.
        /// </summary>
        public Dictionary<int, int> RowPositionToDataRow { get; set; }

        /// <summary>
        /// The smallest value of each result column.
        /// </summary>
        public Dictionary<int, double> ColumnMinValue { get; set; }

        /// <summary>
        /// The largest value of each result column.
        /// </summary>
        public Dictionary<int, double> ColumnMaxValue { get; set; }

        /// <summary>
        /// The table got an empty row so that its columns show although the result has no rows.
        /// </summary>
        public bool CreatedPhantomRow { get; set; }

        /// <summary>
        /// Number of rows.
        /// </summary>
        public int RowsCount
        {
            get { return Rows.Count; }
        }

        /// <summary>
        /// Number of columns.
        /// </summary>
        public int ColumnsCount
        {
            get { return Columns.Count; }
        }

        /// <summary>
        /// The names of the columns, in order.
        /// </summary>
        public List<string> GetColumnNames()
        {
            return Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
        }

        /// <summary>
        /// The cell at a row and column of the table; null when there is none.
        /// </summary>
        public BoardDataViewValue GetCell(int row, int column)
        {
            if (row < 0 || row >= Rows.Count || column < 0 || column >= Columns.Count)
            {
                return null;
            }
            return Rows[row][column] as BoardDataViewValue;
        }

        /// <summary>
        /// The table row showing a row of the layout result; null when none does.
        /// </summary>
        public DataRow GetDataRowFromCoordinates(int rowPosition)
        {
            int index;
            if (RowPositionToDataRow != null && RowPositionToDataRow.TryGetValue(rowPosition, out index) && index >= 0 && index < Rows.Count)
            {
                return Rows[index];
            }
            foreach (DataRow row in Rows)
            {
                var first = row.ItemArray.OfType<BoardDataViewValue>().FirstOrDefault();
                if (first != null && first.RowPosition == rowPosition)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// The cell showing a row and column of the layout result; null when none does.
        /// </summary>
        public BoardDataViewValue GetBoardValueFromCoordinates(int rowPosition, int columnPosition)
        {
            var row = GetDataRowFromCoordinates(rowPosition);
            if (row == null)
            {
                return null;
            }
            return row.ItemArray.OfType<BoardDataViewValue>().FirstOrDefault(v => v.ColumnPosition == columnPosition);
        }

        /// <summary>
        /// The block of each column, found from the first row's cells; null where a column has
        /// no block or the layout has no such block.
        /// </summary>
        public Block[] GetBlocks(CoreLayout coreLayout)
        {
            var blocks = new Block[Columns.Count];
            if (Rows.Count == 0 || coreLayout == null)
            {
                return blocks;
            }
            for (int i = 0; i < Columns.Count; i++)
            {
                var cell = Rows[0][i] as BoardDataViewValue;
                if (cell != null && cell.ColumnAttribute != null)
                {
                    blocks[i] = coreLayout.GetBlockByID(cell.ColumnAttribute.BlockID);
                }
            }
            return blocks;
        }

        /// <summary>
        /// The cell of another block that corresponds to the given cell: in the same row, the cell
        /// of that block on the same column member (or, failing that, its first cell of the same
        /// column kind); otherwise, in the same column, the cell of that block on the same row
        /// member. Null when there is none.
        /// </summary>
        public BoardDataViewValue FindCellBasedOnBlockID(BoardDataViewValue value, Guid blockId)
        {
            if (value == null)
            {
                return null;
            }
            DataRow row = FindRowOf(value);
            if (row == null)
            {
                return null;
            }
            var rowCells = row.ItemArray.OfType<BoardDataViewValue>()
                .Where(v => v.ColumnAttribute != null && v.ColumnAttribute.BlockID == blockId)
                .ToList();
            if (rowCells.Count > 0)
            {
                if (value.ColumnAttribute == null)
                {
                    return rowCells[0];
                }
                return rowCells.FirstOrDefault(v => SameMember(v.ColumnAttribute, value.ColumnAttribute))
                    ?? rowCells.FirstOrDefault(v => v.ColumnAttribute.LTVGtype == value.ColumnAttribute.LTVGtype)
                    ?? rowCells[0];
            }
            int column = Array.IndexOf(row.ItemArray, value);
            if (column < 0 || value.RowAttribute == null)
            {
                return null;
            }
            foreach (DataRow other in Rows)
            {
                var cell = other[column] as BoardDataViewValue;
                if (cell != null && cell.ColumnAttribute != null && cell.ColumnAttribute.BlockID == blockId
                    && cell.RowAttribute != null && SameMember(cell.RowAttribute, value.RowAttribute))
                {
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// The smallest value of a result column; 0 when none was recorded.
        /// </summary>
        public double GetColumnMinValue(int column)
        {
            double value;
            return ColumnMinValue != null && ColumnMinValue.TryGetValue(column, out value) ? value : 0;
        }

        /// <summary>
        /// The largest value of a result column; 0 when none was recorded.
        /// </summary>
        public double GetColumnMaxValue(int column)
        {
            double value;
            return ColumnMaxValue != null && ColumnMaxValue.TryGetValue(column, out value) ? value : 0;
        }

        private DataRow FindRowOf(BoardDataViewValue value)
        {
            var byPosition = GetDataRowFromCoordinates(value.RowPosition);
            if (byPosition != null && Array.IndexOf(byPosition.ItemArray, value) >= 0)
            {
                return byPosition;
            }
            foreach (DataRow row in Rows)
            {
                if (Array.IndexOf(row.ItemArray, value) >= 0)
                {
                    return row;
                }
            }
            return byPosition;
        }

        private static bool SameMember(ISpreadAttributeWithType a, ISpreadAttributeWithType b)
        {
            return a.EntityIdx == b.EntityIdx && a.ElementIdx == b.ElementIdx && a.LTVGtype == b.LTVGtype;
        }
    }
}
