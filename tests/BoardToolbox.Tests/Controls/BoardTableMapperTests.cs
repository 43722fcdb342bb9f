using System.Collections.Generic;
using System.Linq;
using BoardSilverlightSharedStructures;
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class BoardTableMapperTests
    {
        // Three columns: the labels, then two value columns.
        private static readonly StringTable Table = new StringTable(
            new[] { "Region", "Sales", "Costs" },
            new[] { new[] { "North", "South" }, new[] { "10", "20" }, new[] { "7", "9" } });

        [Fact]
        public void FeedsEachValueColumnWithItsTitleFirstToEveryFactoryThenCompletesEachOnce()
        {
            var log = new List<string>();
            var first = new RecordingFactory("a", log);
            var second = new RecordingFactory("b", log);
            var mapper = new BoardTableMapper<string>(Table, new[] { first, second });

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

            mapper.MapHorizontalItems(title => title, new[] { given }, new List<int> { 2, 0 });

            Assert.Equal(new[] { "Costs 7 9", "Region North South" }, given.Columns);
            Assert.Empty(own.Columns);
            Assert.DoesNotContain("own completed", log);
        }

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
