// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BoardServer
{
    /// <summary>
    /// The result of a layout: the member crossing of each row and column, and for each row,
    /// column and block the value (a number; for a text cube the text when one cell falls there;
    /// for a file cube the list of the cells that fall there; null for a block with no cube).
    /// </summary>
    public class LayoutAnswer
    {
        private readonly object[,,] m_Values;

        /// <summary>
        /// Creates an answer.
        /// </summary>
        public LayoutAnswer(IList<int> rowEntities, IList<int[]> rows, IList<int> columnEntities, IList<int[]> columns, object[,,] values)
        {
            RowEntities = rowEntities.ToList().AsReadOnly();
            Rows = rows.ToList().AsReadOnly();
            ColumnEntities = columnEntities.ToList().AsReadOnly();
            Columns = columns.ToList().AsReadOnly();
            m_Values = values;
        }

        /// <summary>
        /// Gets the entities by row, outermost first.
        /// </summary>
        public IList<int> RowEntities { get; private set; }

        /// <summary>
        /// Gets the member index of each row entity, for each row.
        /// </summary>
        public IList<int[]> Rows { get; private set; }

        /// <summary>
        /// Gets the entities by column, outermost first.
        /// </summary>
        public IList<int> ColumnEntities { get; private set; }

        /// <summary>
        /// Gets the member index of each column entity, for each column.
        /// </summary>
        public IList<int[]> Columns { get; private set; }

        /// <summary>
        /// Gets the number of blocks.
        /// </summary>
        public int BlockCount
        {
            get { return m_Values.GetLength(2); }
        }

        /// <summary>
        /// Returns the value of a block at a row and a column.
        /// </summary>
        public object GetValue(int row, int column, int block)
        {
            return m_Values[row, column, block];
        }

        /// <summary>
        /// Returns this answer without the rows and/or columns that hold no value.
        /// </summary>
        public LayoutAnswer WithoutEmpty(bool rows, bool columns)
        {
            var keptRows = Enumerable.Range(0, Rows.Count)
                .Where(r => !rows || Enumerable.Range(0, Columns.Count).Any(c => HasValue(r, c))).ToList();
            var keptColumns = Enumerable.Range(0, Columns.Count)
                .Where(c => !columns || keptRows.Any(r => HasValue(r, c))).ToList();
            var values = new object[keptRows.Count, keptColumns.Count, BlockCount];
            for (int r = 0; r < keptRows.Count; r++)
            {
                for (int c = 0; c < keptColumns.Count; c++)
                {
                    for (int b = 0; b < BlockCount; b++)
                    {
                        values[r, c, b] = m_Values[keptRows[r], keptColumns[c], b];
                    }
                }
            }
            return new LayoutAnswer(RowEntities, keptRows.Select(r => Rows[r]).ToList(), ColumnEntities, keptColumns.Select(c => Columns[c]).ToList(), values);
        }

        private bool HasValue(int row, int column)
        {
            for (int b = 0; b < BlockCount; b++)
            {
                var value = m_Values[row, column, b];
                var text = value as string;
                var cells = value as System.Collections.ICollection;
                if (text != null ? text.Length > 0 : cells != null ? cells.Count > 0 : value != null && Convert.ToDouble(value) != 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
