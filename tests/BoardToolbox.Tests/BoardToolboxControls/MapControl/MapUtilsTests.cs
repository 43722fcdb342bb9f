/*
 * Checks two MapUtils helpers: the divisor that sizes bubbles to the view, and the bounding box
 * around points, where X is latitude and Y is longitude.
 */
using System;
using System.Windows;
using BoardToolbox.BoardToolboxControls.MapControl;
using Xunit;

namespace BoardToolbox.Tests.BoardToolboxControls.MapControl
{
    public class MapUtilsTests
    {
        [Fact]
        public void TheLargestBubbleIsScaledToFivePercentOfTheViewsDiameter()
        {
            // The diameter of a circle with the area of a 300 x 200 view.
            double diameter = 2 * Math.Sqrt(300 * 200 / Math.PI);

            // 80 / divisor must equal 5% of the diameter: 2 * sqrt(60000 / π) ≈ 276.4, so about
            // 13.8 for a 300 x 200 view.
            double divisor = MapUtils.CalculateNormalizationParam(3, 80, 300, 200);

            Assert.Equal(0.05 * diameter, 80 / divisor, 9);
        }

        [Fact]
        public void TheMapBoxSpansAllPointsWithXAsLatitude()
        {
            var box = MapUtils.CalculateMapCenter(new[] { new Point(45, 9), new Point(41, 12), new Point(44, 7) });

            Assert.Equal(41, box.LatMin);
            Assert.Equal(45, box.LatMax);
            Assert.Equal(7, box.LngMin);
            Assert.Equal(12, box.LngMax);
        }

        [Fact]
        public void ASinglePointIsPaddedAndNoPointGivesNoBox()
        {
            // One point gives a box of zero size, so it is widened by 1 degree of latitude and 0.5
            // of longitude on each side.
            var box = MapUtils.CalculateMapCenter(new[] { new Point(45, 9) });

            Assert.Equal(44, box.LatMin);
            Assert.Equal(46, box.LatMax);
            Assert.Equal(8.5, box.LngMin);
            Assert.Equal(9.5, box.LngMax);

            // With no points, every bound is NaN.
            var none = MapUtils.CalculateMapCenter(new Point[0]);

            Assert.True(double.IsNaN(none.LatMin) && double.IsNaN(none.LatMax) && double.IsNaN(none.LngMin) && double.IsNaN(none.LngMax));
        }
    }
}
