using System;
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardToolbox.Controls;
using BoardUtilities;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    /// <summary>
    /// Checks the order in which BoardTableMapper hands table data to its factories, and which
    /// columns and factories it uses.
    /// </summary>
    public class BoardTableMapperTests
    {
        // Three columns: the labels, then two value columns.
        private static readonly StringTable Table = new StringTable(
            new[] { "Region", "Sales", "Costs" },
            new[] { new[] { "North", "South" }, new[] { "10", "20" }, new[] { "7", "9" } });

        /// <summary>
        /// With no columns given, every column after the first is mapped, because column 0 holds
        /// the labels. Each column goes to all factories before the next column starts.
        /// MappingCompleted follows only after all data, once per factory.
        /// </summary>
        [Fact]
        public void FeedsEachValueColumnWithItsTitleFirstToEveryFactoryThenCompletesEachOnce()
        {
            var log = new List<string>();
            var first = new RecordingFactory("a", log);
            var second = new RecordingFactory("b", log);
            var mapper = new BoardTableMapper<string>(Table, new[] { first, second });

            // The title selector's result comes first in the list passed to MappingData, ahead of
            // the column's cells, giving "[Sales] 10 20".
            mapper.MapHorizontalItems(title => "[" + title + "]");

            Assert.Equal(new[] { "[Sales] 10 20", "[Costs] 7 9" }, first.Columns);
            Assert.Equal(new[] { "[Sales] 10 20", "[Costs] 7 9" }, second.Columns);
            Assert.Equal(new[]
            {
                "a data", "b data", "a data", "b data", "a completed", "b completed"
            }, log);
        }

        [Fact]
        public void GivenColumnsAndFactoriesReplaceTheDefaults()
        {
            var log = new List<string>();
            var own = new RecordingFactory("own", log);
            var given = new RecordingFactory("given", log);
            var mapper = new BoardTableMapper<string>(Table, new[] { own });

            // The factories and columns passed here replace the ones given to the constructor.
            // Columns are mapped in list order, so 2 comes before 0. Column 0 is mapped like any
            // other column when it is asked for.
            mapper.MapHorizontalItems(title => title, new[] { given }, new List<int> { 2, 0 });

            Assert.Equal(new[] { "Costs 7 9", "Region North South" }, given.Columns);
            // The constructor's factory gets neither data nor MappingCompleted.
            Assert.Empty(own.Columns);
            Assert.DoesNotContain("own completed", log);
        }

        [Fact]
        public void EachChartedValueColumnBecomesASeriesWhosePointsAreTheRows()
        {
            // Only the second value column is charted, so its value sits at place 1 of each row.
            var table = new CellTable(new[] { "Region", "Sales", "Costs" }, new[] { new[] { "North", "South" }, new[] { "10", "20" }, new[] { "7", "9" } });
            // Column 0 supplies the categories, and only column 2 is charted.
            var cols = new List<int> { 0, 2 };
            // For columns { 0, 2 } this yields exactly one factory, as the Single call below
            // requires.
            var factories = SeriesFactoriesCreation.CreateCategoricalFactories(cols, table, (row, col) => new SeriesAttributes { Type = SeriesTypes.Waterfall },
                WaterfallModeType.Cumulative, false, new ChartColorManager(new List<string> { "#FF0000FF" }));

            // MapVerticalItems walks rows instead of columns: each row gives one point, with its
            // category from column 0 and its value from column 2.
            new BoardTableMapper<IBoardDataViewValue>(table, factories).MapVerticalItems(cols);

            var serie = factories.Single().GetSerie();
            Assert.Equal("Costs", serie.Title);
            var points = serie.DataPoints.Cast<BoardCategoricalDataPoint>().ToList();
            Assert.Equal(new[] { "North", "South" }, points.Select(point => point.Category));
            Assert.Equal(new double?[] { 7, 9 }, points.Select(point => point.Value));
        }

        private sealed class Cell : IBoardDataViewValue
        {
            private readonly string _text;

            public Cell(string text)
            {
                _text = text;
            }

            public object OriginalValue { get { return _text; } }
            /// <summary>
            /// double.Parse uses the current culture and throws on text such as "North", so only
            /// numeric cells may have their number read.
            /// </summary>
            public double GetNumericValue() { return double.Parse(_text); }
            public string GetFormattedValue() { return _text; }
            public Guid GetBlockID() { return Guid.Empty; }
            public int GetRowLTVGenum() { return (int)LTVGenum.Value; }
            public int GetColumnLTVGenum() { return (int)LTVGenum.Value; }
            public int GetColumnTypeEnum() { return (int)ColumnType.Values; }
            public bool HasColumnAttribute() { return true; }
        }

        private sealed class CellTable : IBoardTable<IBoardDataViewValue>
        {
            private readonly StringTable _table;

            public CellTable(string[] titles, string[][] columns)
            {
                _table = new StringTable(titles, columns);
            }

            public int Rows
            {
                get { return _table.Rows; }
            }

            public int Columns
            {
                get { return _table.Columns; }
            }

            public IBoardDataViewValue GetCell(int row, int col)
            {
                return new Cell(_table.GetCell(row, col));
            }

            public string GetColumnTitle(int column)
            {
                return _table.GetColumnTitle(column);
            }

            public IEnumerable<IBoardDataViewValue> GetColumn(int columnIndex)
            {
                return _table.GetColumn(columnIndex).Select(text => (IBoardDataViewValue)new Cell(text));
            }
        }

        /// <summary>
        /// The table is stored column by column. Rows is the length of the first column, so at
        /// least one column must exist and all columns must have the same length.
        /// </summary>
        private sealed class StringTable : IBoardTable<string>
        {
            private readonly string[] _titles;
            private readonly string[][] _columns;

            public StringTable(string[] titles, string[][] columns)
            {
                _titles = titles;
                _columns = columns;
            }

            public int Rows
            {
                get { return _columns[0].Length; }
            }

            public int Columns
            {
                get { return _columns.Length; }
            }

            public string GetCell(int row, int col)
            {
                return _columns[col][row];
            }

            public string GetColumnTitle(int column)
            {
                return _titles[column];
            }

            public IEnumerable<string> GetColumn(int columnIndex)
            {
                return _columns[columnIndex];
            }
        }

        /// <summary>
        /// Each column is recorded as one space-joined string. Every call goes to a log shared by
        /// all factories, so the order across factories can be asserted.
        /// </summary>
        private sealed class RecordingFactory : IBoardItemsFactory<string>
        {
            private readonly string _name;
            private readonly List<string> _log;

            public RecordingFactory(string name, List<string> log)
            {
                _name = name;
                _log = log;
                Columns = new List<string>();
            }

            public List<string> Columns { get; private set; }

            public void MappingData(List<string> list, List<string> groups)
            {
                Columns.Add(string.Join(" ", list));
                _log.Add(_name + " data");
            }

            public void MappingCompleted()
            {
                _log.Add(_name + " completed");
            }
        }
    }
}
