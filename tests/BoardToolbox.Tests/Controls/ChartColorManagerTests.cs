/*
 * Checks that the chart colour pool first gives out the palette entries that no given series uses,
 * in palette order, and then cycles through the whole palette from its start. It also checks that
 * colours outside the palette, a series with a null colour map and a series with no colours all
 * leave the pool unchanged.
 */
using System.Collections.Generic;
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class ChartColorManagerTests
    {
        /// <summary>
        /// Builds a series with one colour entry per argument, keyed "point0", "point1" and so on,
        /// so a test can mark any set of colours as used.
        /// </summary>
        private static BoardSeries SeriesColoured(params string[] colors)
        {
            var series = BoardSeries.Create("series", null);
            for (var i = 0; i < colors.Length; i++)
            {
                series.Attributes.Colors.Add("point" + i, colors[i]);
            }
            return series;
        }

        [Fact]
        public void HandsOutTheColoursNoSeriesUsesThenCyclesThroughTheWholePalette()
        {
            var manager = new ChartColorManager(new List<string> { "#FF0000FF", "#FFFF0000", "#FF00FF00" });
            manager.ExcludeUsedColors(new[] { SeriesColoured("#FFFF0000") });

            // The palette has three entries and the second is used, so the first two calls give
            // entries one and three. The pool is then spent, and later calls run over all three
            // entries in order, the used one included.
            Assert.Equal("#FF0000FF", manager.GetNewDefaultColor());
            Assert.Equal("#FF00FF00", manager.GetNewDefaultColor());
            Assert.Equal("#FF0000FF", manager.GetNewDefaultColor());
            Assert.Equal("#FFFF0000", manager.GetNewDefaultColor());
            Assert.Equal("#FF00FF00", manager.GetNewDefaultColor());
            Assert.Equal("#FF0000FF", manager.GetNewDefaultColor());
        }

        [Fact]
        public void ColoursOutsideThePaletteAndSeriesWithoutColoursLeaveThePoolAsItIs()
        {
            var manager = new ChartColorManager(new List<string> { "#FF0000FF", "#FFFF0000" });
            var uncoloured = BoardSeries.Create("no colours", null);
            uncoloured.Attributes.Colors = null;
            manager.ExcludeUsedColors(new[] { SeriesColoured("#FF123456"), uncoloured, BoardSeries.Create("empty", null) });

            Assert.Equal("#FF0000FF", manager.GetNewDefaultColor());
            Assert.Equal("#FFFF0000", manager.GetNewDefaultColor());
        }
    }
}
