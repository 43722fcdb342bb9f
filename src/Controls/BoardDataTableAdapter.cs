/*
 * Presents a BoardDataTable as an IBoardTable of data view values, so a table mapper can read it
 * by cell, row range or column. Values are taken from the row item arrays. GetCell casts with as,
 * so a cell that is not an IBoardDataViewValue comes back as null. GetRowsPortion filters with
 * OfType, so such cells are dropped and a row there can be shorter than Columns.
 */
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public class BoardDataTableAdapter : IBoardTable<IBoardDataViewValue>
    {
        private readonly BoardDataTable _table;

        public BoardDataTableAdapter(BoardDataTable table)
        {
            _table = table;
        }

        public int Rows
        {
            get
            {
                return _table.Rows.Count;
            }
        }

        public int Columns
        {
            get 
            {
                return _table.Columns.Count; 
            }
        }

        public IBoardDataViewValue GetCell(int row, int col)
        {
            return _table.Rows[row][col] as IBoardDataViewValue;
        }

        /// <summary>
        /// Both bounds are inclusive: from 2 to 4 yields rows 2, 3 and 4.
        /// </summary>
        public IEnumerable<IEnumerable<IBoardDataViewValue>> GetRowsPortion(int @from, int to)
        {
            for (int i = from; i <= to; i++)
            {
                yield return _table.Rows[i].ItemArray.OfType<IBoardDataViewValue>();
            }
        }

        public string GetColumnTitle(int column)
        {
            return _table.Columns[column].Caption;
        }

        public IEnumerable<IBoardDataViewValue> GetColumn(int columnIndex)
        {
            for (int i = 0; i < Rows; i++)
            {
                yield return GetCell(i, columnIndex);
            }
        }

        /// <summary>
        /// Only row 0 is checked: a column counts as a group column when its first cell is a
        /// GroupByValue, and a table with no rows gives an empty list.
        /// </summary>
        public List<int> ExtractGroupIndex()
        {
            var result = new List<int>();
            if (Rows > 0)
            {
                for (int i = 0; i < Columns; i++)
                {
                    var cell = _table.Rows[0][i] as GroupByValue;
                    if (cell != null)
                        result.Add(i);
                }
            }
            return result;
        }

        /// <summary>
        /// A table with rows but no columns, or columns but no rows, is empty too.
        /// </summary>
        public bool IsEmpty()
        {
            return Rows == 0 || Columns == 0;
        }
    }
}
