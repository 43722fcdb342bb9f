/*
 * Checks how the categorical series factory folds each point's group value into its category and
 * records runs of consecutive points that share a group. It also checks that a series with a saved
 * default colour takes none from the palette. Each test builds a factory over a one-colour
 * palette, feeds points through MapGroups, calls AddLastGroup to close the open run, then reads
 * the categories and Groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class BaseCategoricalSerieFactoryTests
    {
        [Fact]
        public void RecordsEachRunOfAGroupFromItsFirstToItsLastPointAndPrefixesTheGroupOrder()
        {
            var factory = new BaseCategoricalSerieFactory<BoardCategoricalDataPoint>(
                0, 1, BoardSeries.Create("Sales", null), new ChartColorManager(new List<string> { "#FF000001" }));
            var a = Point("Jan");
            var b = Point("Feb");
            var c = Point("Jan");
            var d = Point("Mar");

            // The group "00000001North" begins with an eight-character code. The assertions show
            // that code becoming the prefix of the point's category, so "Jan" turns into
            // "00000001Jan".
            factory.MapGroups(a, Group("00000001North"));
            factory.MapGroups(b, Group("00000001North"));
            // Switching to South closes the North run that began at a, so the first entry in
            // Groups spans a to b.
            factory.MapGroups(c, Group("00000002South"));
            // North returning after South starts a new run instead of extending the first one,
            // giving three entries rather than two.
            factory.MapGroups(d, Group("00000001North"));
            // AddLastGroup closes the run still open at d; without it Groups would hold only the
            // first two entries.
            factory.AddLastGroup();

            Assert.Equal(new[] { "00000001Jan", "00000001Feb", "00000002Jan", "00000001Mar" }, new[] { a, b, c, d }.Select(p => p.Category));
            Assert.Equal(3, factory.Groups.Count);
            Assert.Equal(Tuple.Create("00000001North", a, b), factory.Groups[0]);
            // A run of one point records the same point as both its first and its last.
            Assert.Equal(Tuple.Create("00000002South", c, c), factory.Groups[1]);
            Assert.Equal(Tuple.Create("00000001North", d, d), factory.Groups[2]);
        }

        [Fact]
        public void WithoutGroupsTheCategoriesStayAndNoGroupIsRecorded()
        {
            var factory = new BaseCategoricalSerieFactory<BoardCategoricalDataPoint>(
                0, 1, BoardSeries.Create("Sales", null), new ChartColorManager(new List<string> { "#FF000001" }));
            var point = Point("Jan");

            // With an empty group list, the category is left as it was and nothing is recorded,
            // even after AddLastGroup.
            factory.MapGroups(point, new List<IBoardDataViewValue>());
            factory.AddLastGroup();

            Assert.Equal("Jan", point.Category);
            Assert.Empty(factory.Groups);
        }

        [Fact]
        public void AShortOrEmptyGroupIsPaddedToTheGroupCodeLength()
        {
            var factory = new BaseCategoricalSerieFactory<BoardCategoricalDataPoint>(
                0, 1, BoardSeries.Create("Sales", null), new ChartColorManager(new List<string> { "#FF000001" }));
            var a = Point("Jan");
            var b = Point("Feb");

            factory.MapGroups(a, Group("North"));
            factory.MapGroups(b, Group(""));

            // Groups shorter than the eight-character code are padded with spaces: "North" has
            // five characters, so three spaces follow it, and an empty group becomes eight spaces.
            Assert.Equal("North   Jan", a.Category);
            Assert.Equal("        Feb", b.Category);
        }

        [Fact]
        public void ASeriesKeepsItsSavedDefaultColourAndTakesNoneFromThePalette()
        {
            var palette = new ChartColorManager(new List<string> { "#FF000001", "#FF000002" });
            var saved = new SeriesAttributes();
            // Presets the default colour in the saved attributes before the factory sees the
            // series.
            saved.Colors[BaseCategoricalSerieFactory<BoardCategoricalDataPoint>.DefaultColor] = "#FF00FF00";
            var savedSeries = BoardSeries.Create("Saved", saved);

            new BaseCategoricalSerieFactory<BoardCategoricalDataPoint>(0, 1, savedSeries, palette);

            Assert.Equal("#FF00FF00", savedSeries.Attributes.Colors[BaseCategoricalSerieFactory<BoardCategoricalDataPoint>.DefaultColor]);
            // The palette still hands out its first colour, which shows the constructor drew
            // nothing from it.
            Assert.Equal("#FF000001", palette.GetNewDefaultColor());
        }

        private static BoardCategoricalDataPoint Point(string category)
        {
            return new BoardCategoricalDataPoint(null) { Category = category };
        }

        private static List<IBoardDataViewValue> Group(string formattedValue)
        {
            return new List<IBoardDataViewValue> { new GroupValue(formattedValue) };
        }

        /// <summary>
        /// A minimal group value in which only the formatted value varies; every other member
        /// returns a fixed zero, empty or false result.
        /// </summary>
        private sealed class GroupValue : IBoardDataViewValue
        {
            private readonly string _formattedValue;

            public GroupValue(string formattedValue)
            {
                _formattedValue = formattedValue;
            }

            public object OriginalValue
            {
                get { return _formattedValue; }
            }

            public double GetNumericValue()
            {
                return 0;
            }

            public string GetFormattedValue()
            {
                return _formattedValue;
            }

            public Guid GetBlockID()
            {
                return Guid.Empty;
            }

            public int GetRowLTVGenum()
            {
                return 0;
            }

            public int GetColumnLTVGenum()
            {
                return 0;
            }

            public int GetColumnTypeEnum()
            {
                return 0;
            }

            public bool HasColumnAttribute()
            {
                return false;
            }
        }
    }
}
