/*
 * Checks CalculateHeaders, which writes one "title: value" line per cell of a data view into a
 * buffer, taking each title from the column of a BoardDataTable at the cell's index. A fake view
 * hands out the cells, a fixed block list supplies headings and hidden flags, and Headers wires
 * them together and returns the text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardToolbox.Controls;
using BoardUtilities;
using Xunit;

namespace BoardToolbox.Tests.BoardSilverlightSharedStructures
{
    public class IBoardTableExtensionTests
    {
        /// <summary>
        /// New IDs are made on each run, and the tests refer to blocks only through these fields.
        /// </summary>
        private static readonly Guid Revenue = Guid.NewGuid();
        private static readonly Guid Margin = Guid.NewGuid();
        private static readonly Guid Cost = Guid.NewGuid();

        /// <summary>
        /// The blocks that cells are looked up in by ID; Cost is hidden, so its cells must be left
        /// out.
        /// </summary>
        private readonly List<Block> _blocks = new List<Block>
        {
            new DummyBlock { ID = Revenue, Heading = "Revenue" },
            new DummyBlock { ID = Margin, Heading = "Margin" },
            new DummyBlock { ID = Cost, Heading = "Cost", Hidden = true },
        };

        [Fact]
        public void WritesOneLabelledLinePerCell()
        {
            var text = Headers(new[] { "Sales", "Profit" },
                new Cell(Revenue, "10"),
                new Cell(Margin, "20"));

            // Each line ends in CRLF, and the ", " separator passed in shows up in neither
            // expected text.
            Assert.Equal("Sales: 10\r\nProfit: 20\r\n", text);
        }

        [Fact]
        public void AnUntitledColumnTakesTheBlockLabelAndHiddenOrUnattributedCellsAreLeftOut()
        {
            // Column 0 has no title, so the Margin cell is labelled "Margin" from its block's
            // heading. Cost is hidden, the Revenue cell reports no column attribute, and
            // Guid.Empty matches no block, so one line is left.
            var text = Headers(new[] { "", "Costs", "Sales", "Other" },
                new Cell(Margin, "20"),
                new Cell(Cost, "5"),
                new Cell(Revenue, "10") { HasAttribute = false },
                new Cell(Guid.Empty, "7"));

            Assert.Equal("Margin: 20\r\n", text);
        }

        private string Headers(string[] titles, params Cell[] cells)
        {
            var data = new BoardDataTable();
            foreach (var title in titles)
            {
                data.Columns.Add(new DataColumn { Caption = title });
            }
            var buffer = new StringBuilder();

            // Cells are given in column order, so cell i is paired with the title of column i.
            new DataViewTable(cells).CalculateHeaders(", ", buffer, new Dictionary<int, string>(), new BoardDataTableAdapter(data), _blocks);

            return buffer.ToString();
        }

        private sealed class DataViewTable : IBoardDataViewTable
        {
            private readonly Cell[] _cells;

            public DataViewTable(Cell[] cells)
            {
                _cells = cells;
            }

            /// <summary>
            /// Hands out column indexes only, one per cell, with no value.
            /// </summary>
            public void IterateOverColumnTitles(Action<IBoardDataViewValue, int> action)
            {
                for (int i = 0; i < _cells.Length; i++)
                {
                    action(null, i);
                }
            }

            /// <summary>
            /// Stops at the first cell for which the action returns false.
            /// </summary>
            public void IterateOverCells(Func<IBoardDataViewValue, int, bool> action)
            {
                for (int i = 0; i < _cells.Length && action(_cells[i], i); i++)
                {
                }
            }
        }

        private sealed class Cell : IBoardDataViewValue
        {
            private readonly Guid _block;
            private readonly string _text;

            public Cell(Guid block, string text)
            {
                _block = block;
                _text = text;
                // A cell counts as having a column attribute unless a test turns that off.
                HasAttribute = true;
            }

            public bool HasAttribute { get; set; }

            public object OriginalValue { get { return _text; } }
            public double GetNumericValue() { return double.Parse(_text); }
            public string GetFormattedValue() { return _text; }
            public Guid GetBlockID() { return _block; }
            public int GetRowLTVGenum() { return 0; }
            public int GetColumnLTVGenum() { return 0; }
            public int GetColumnTypeEnum() { return 0; }
            public bool HasColumnAttribute() { return HasAttribute; }
        }
    }
}
