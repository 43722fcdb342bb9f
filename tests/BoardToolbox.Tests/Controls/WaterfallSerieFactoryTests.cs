/*
 * Checks WaterfallSerieFactory. Each row is fed as a category cell plus a value cell whose row
 * kind marks it as a change, a total or a grand total. After MappingCompleted, each series point
 * carries the bar's Low and High, its value and its colours. The tests cover cumulative mode,
 * delta mode and the colour rules, and always call MappingData for each row, then
 * MappingCompleted, then GetSerie.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardUtilities;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class WaterfallSerieFactoryTests
    {
        /// <summary>
        /// A test cell in which only doubles give a numeric value, so a string category cell reads
        /// as 0. The row kind comes from the constructor, and the column always reports a values
        /// column with an attribute.
        /// </summary>
        private class Cell : IBoardDataViewValue
        {
            private readonly object _value;
            private readonly LTVGenum _row;

            public Cell(object value, LTVGenum row)
            {
                _value = value;
                _row = row;
            }

            public object OriginalValue { get { return _value; } }
            public double GetNumericValue() { return _value is double ? (double)_value : 0; }
            public string GetFormattedValue() { return Convert.ToString(_value); }
            public Guid GetBlockID() { return Guid.Empty; }
            public int GetRowLTVGenum() { return (int)_row; }
            public int GetColumnLTVGenum() { return (int)LTVGenum.Value; }
            public int GetColumnTypeEnum() { return (int)ColumnType.Values; }
            public bool HasColumnAttribute() { return true; }
        }

        private static List<BoardCategoricalWaterfallDataPoint> Map(WaterfallSerieFactory factory, params Tuple<string, double, LTVGenum>[] rows)
        {
            foreach (var row in rows)
                factory.MappingData(new List<IBoardDataViewValue> { new Cell(row.Item1, LTVGenum.Value), new Cell(row.Item2, row.Item3) }, new List<IBoardDataViewValue>());
            factory.MappingCompleted();
            return factory.GetSerie().DataPoints.Cast<BoardCategoricalWaterfallDataPoint>().ToList();
        }

        private static Tuple<string, double, LTVGenum> Row(string category, double value, LTVGenum kind = LTVGenum.Value)
        {
            return Tuple.Create(category, value, kind);
        }

        private static WaterfallSerieFactory Factory(WaterfallModeType mode, SeriesAttributes attributes = null)
        {
            // When no attributes are passed, a fresh set is used. The single palette colour is the
            // one the last test finds stored as DefaultColor.
            return WaterfallSerieFactory.Create(0, 1, "Revenue", attributes ?? new SeriesAttributes(), mode, new ChartColorManager(new List<string> { "#FF123456" }));
        }

        [Fact]
        public void ChangesStackOnTheRunningSumTotalsStackOnEarlierTotalsAndTheGrandTotalStandsFromZero()
        {
            var points = Map(Factory(WaterfallModeType.Cumulative),
                Row("Jan", 10), Row("Feb", -4), Row("Q1", 6, LTVGenum.Total), Row("Apr", 3), Row("May", 2), Row("Q2", 5, LTVGenum.Total), Row("Year", 11, LTVGenum.GrandTotal));

            Assert.Equal(new[] { "Jan", "Feb", "Q1", "Apr", "May", "Q2", "Year" }, points.Select(p => p.Category));
            // Trace: Jan +10 spans 0..10. Feb -4 falls from 10 to 6. Total Q1 stands from 0 to 6.
            // Apr +3 rises 6..9 and May +2 rises 9..11. Total Q2 of 5 stacks on Q1 to give 6..11.
            // The grand total of 11 stands from 0.
            Assert.Equal(new[] { 0d, 6, 0, 6, 9, 6, 0 }, points.Select(p => p.Low));
            Assert.Equal(new[] { 10d, 10, 6, 9, 11, 11, 11 }, points.Select(p => p.High));
            Assert.Equal(new double?[] { 10, -4, 6, 3, 2, 5, 11 }, points.Select(p => p.Value));
            // Rises are green, falls red, totals blue, and the grand total has a colour of its
            // own. Changes get a transparent border, while totals get a black one.
            Assert.Equal(new[] { "#FF008800", "#FFFF0000", "#FF1E90FF", "#FF008800", "#FF008800", "#FF1E90FF", "#FFAABBCC" }, points.Select(p => p.Color));
            Assert.Equal(new[] { "#00000000", "#00000000", "#FF000000", "#00000000", "#00000000", "#FF000000", "#FF000000" }, points.Select(p => p.BorderBrush));
        }

        [Fact]
        public void InCumulativeModeAnOpeningTotalIsStackedOnByTheNextTotal()
        {
            var points = Map(Factory(WaterfallModeType.Cumulative),
                Row("Open", 6, LTVGenum.Total), Row("Jan", 2), Row("Q1", 5, LTVGenum.Total));

            // The opening total of 6 stands from 0 and Jan +2 rises 6..8. Q1's 5 stacks on the
            // earlier total 6, reaching 11, not on the running sum 8.
            Assert.Equal(new[] { 0d, 6, 6 }, points.Select(p => p.Low));
            Assert.Equal(new[] { 6d, 8, 11 }, points.Select(p => p.High));
        }

        [Fact]
        public void InDeltaModeEachRowIsALevelAndTheBarIsTheStepFromThePreviousLevel()
        {
            var points = Map(Factory(WaterfallModeType.Delta), Row("Jan", 10), Row("Feb", 7), Row("Mar", 12), Row("Q1", 12, LTVGenum.Total), Row("Apr", 5));

            // Trace: Jan level 10 spans 0..10. Feb level 7 is a step of -3, drawn 7..10 in red
            // with value 3. Mar level 12 is a step of +5, drawn 7..12 in green. Total Q1 spans
            // 0..12. Apr level 5, after the total, is drawn 0..5 with value 5.
            Assert.Equal(new[] { 0d, 7, 7, 0, 0 }, points.Select(p => p.Low));
            Assert.Equal(new[] { 10d, 10, 12, 12, 5 }, points.Select(p => p.High));
            Assert.Equal(new double?[] { 10, 3, 5, 12, 5 }, points.Select(p => p.Value));
            Assert.Equal(new[] { "#FF008800", "#FFFF0000", "#FF008800", "#FF1E90FF", "#FF008800" }, points.Select(p => p.Color));
        }

        [Fact]
        public void NegativeTotalsTakeTheNegativeTotalColourAndColoursTheUserSetAreKept()
        {
            var attributes = new SeriesAttributes();
            attributes.Colors["PositiveColor"] = "#FF0000FF";
            var points = Map(Factory(WaterfallModeType.Cumulative, attributes),
                Row("Jan", 5), Row("Feb", -8), Row("H1", -3, LTVGenum.Total), Row("Year", -3, LTVGenum.GrandTotal));

            // The user's PositiveColor replaces green for Jan, and Feb stays red. The negative
            // total H1 and the negative grand total each take a separate negative colour.
            Assert.Equal(new[] { "#FF0000FF", "#FFFF0000", "#FFAD409F", "#FFFF2020" }, points.Select(p => p.Color));
            // Jan spans 0..5 and Feb -8 falls from 5 to -3. Both negative totals hang from 0 down
            // to -3.
            Assert.Equal(new[] { 0d, -3, -3, -3 }, points.Select(p => p.Low));
            Assert.Equal(new[] { 5d, 5, 0, 0 }, points.Select(p => p.High));
            // The factory writes the palette colour into the caller's attributes under
            // DefaultColor, alongside the user's own PositiveColor.
            Assert.Equal("#FF123456", attributes.Colors["DefaultColor"]);
        }
    }
}
