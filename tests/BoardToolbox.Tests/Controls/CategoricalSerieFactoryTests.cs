/*
 * Checks CategoricalSerieFactory, which turns layout rows into the data points of one chart
 * series. Each row goes in through MappingData, MappingCompleted ends the build, and GetSerie
 * returns the series. The tests cover categories, values and labels, colours from the palette or
 * set per category, zeros hidden as gaps, and pie slices that keep their colour across two builds
 * with the same attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class CategoricalSerieFactoryTests
    {
        /// <summary>
        /// A cell of a layout result: its text and its number.
        /// </summary>
        private sealed class Cell : IBoardDataViewValue
        {
            private readonly string _text;
            private readonly double _number;

            public Cell(string text, double number = 0)
            {
                _text = text;
                _number = number;
            }

            public object OriginalValue { get { return _number; } }
            public double GetNumericValue() { return _number; }
            public string GetFormattedValue() { return _text; }
            public Guid GetBlockID() { return Guid.Empty; }
            public int GetRowLTVGenum() { return 0; }
            public int GetColumnLTVGenum() { return 0; }
            public int GetColumnTypeEnum() { return 0; }
            public bool HasColumnAttribute() { return true; }
        }

        /// <summary>
        /// The group list passed for rows that are mapped without groups.
        /// </summary>
        private static readonly List<IBoardDataViewValue> NoGroups = new List<IBoardDataViewValue>();

        private static CategoricalSerieFactory Factory(SeriesAttributes attributes, params string[] palette)
        {
            // 0 and 1 match the positions where Map puts the category cell and the value cell.
            // Each point is named after its category, and the palette feeds the colour manager.
            return CategoricalSerieFactory.Create(0, 1, "Sales", attributes, point => point.Category, new ChartColorManager(palette.ToList()));
        }

        private static void Map(CategoricalSerieFactory factory, string category, double value, List<IBoardDataViewValue> groups = null)
        {
            // A row is two cells: the category text, then the value as whole-number text with its
            // number. That text is what the point's label shows, so 10 gives "10".
            factory.MappingData(new List<IBoardDataViewValue> { new Cell(category), new Cell(value.ToString("0"), value) }, groups ?? NoGroups);
        }

        [Fact]
        public void EachRowBecomesAPointOfItsCategoryInTheSeriesColourOrItsOwn()
        {
            var attributes = new SeriesAttributes { Type = SeriesTypes.Bar };
            // A colour set for a category replaces the series colour only for that category's
            // point.
            attributes.Colors["East"] = "#FF123456";
            var factory = Factory(attributes, "#FF0000FF", "#FFFF0000");
            Map(factory, "North", 10);
            Map(factory, "South", 0);
            Map(factory, "East", 5);
            factory.MappingCompleted();

            var points = factory.GetSerie().DataPoints.Cast<BoardCategoricalDataPoint>().ToList();
            Assert.Equal(new[] { "North", "South", "East" }, points.Select(p => p.Category));
            Assert.Equal(new double?[] { 10, 0, 5 }, points.Select(p => p.Value));
            Assert.Equal("10", points[0].Label);
            // North and South take the first palette colour, which is the series colour; East
            // takes the colour set for it.
            Assert.Equal(new[] { "#FF0000FF", "#FF0000FF", "#FF123456" }, points.Select(p => p.Color));
            // The series colour is also stored under MarkerColor.
            Assert.Equal("#FF0000FF", factory.GetSerie().Attributes.Colors[CategoricalSerieFactory.MarkerColor]);
        }

        [Fact]
        public void HiddenZerosBecomeGaps()
        {
            // With HideZeros on, a zero row still gives a point, but one with no value, which
            // leaves a gap in the line.
            var factory = Factory(new SeriesAttributes { Type = SeriesTypes.Line, HideZeros = true }, "#FF0000FF");
            Map(factory, "North", 10);
            Map(factory, "South", 0);
            factory.MappingCompleted();

            Assert.Equal(new double?[] { 10, null }, factory.GetSerie().DataPoints.Cast<BoardCategoricalDataPoint>().Select(p => p.Value));
        }

        [Fact]
        public void PieSlicesGetAColourEachAndKeepItOnTheNextBuild()
        {
            // Both builds below are given this same attributes object.
            var attributes = new SeriesAttributes { Type = SeriesTypes.PieType };
            var first = Factory(attributes, "#FF0000FF", "#FFFF0000", "#FF00FF00");
            Map(first, "North", 10);
            Map(first, "South", 20);
            first.MappingCompleted();

            // Slices skip the first palette colour: North gets the second and South the third.
            Assert.Equal(new[] { "#FFFF0000", "#FF00FF00" }, first.GetSerie().DataPoints.Cast<BoardCategoricalDataPoint>().Select(p => p.Color));

            var second = Factory(attributes, "#FF0000FF", "#FFFF0000", "#FF00FF00");
            Map(second, "South", 5);
            second.MappingCompleted();

            // South, now the only slice, keeps the third colour it had in the first build, not
            // #FFFF0000, which it would get if slice colours were handed out afresh.
            Assert.Equal("#FF00FF00", second.GetSerie().DataPoints.Cast<BoardCategoricalDataPoint>().Single().Color);
        }
    }
}
