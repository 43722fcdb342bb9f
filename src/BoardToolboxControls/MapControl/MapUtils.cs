/*
 * Helpers for map bubble sizing and map bounds, with X read as latitude and Y as longitude.
 * CalculateNormalizationParam divides max by 5% of the diameter of a circle whose area equals
 * width times height. CalculateMapCenter returns the bounding box of the points, padding a lone
 * point so the box has size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BoardToolbox.BoardToolboxControls.MapControl
{
    public static class MapUtils
    {
        #region constants
        public const double NORMFACTPARAM = 0.05;
        public const double DEFAULTBUBBLESIZE = 1.0;
        public const double BUBBLESIZENORMALIZEDVALUE = 20;
        #endregion constants

        #region Public static

        #region Public interface


        public static double CalculateNormalizationParam(double min, double max, double width, double height)
        {
            // Example: width 100 and height 100 give sqrt(10000/π) ≈ 56.42, doubled to 112.84,
            // then times 0.05 ≈ 5.64; with max 20 the result is ≈ 3.55.
            double area = Math.Sqrt((width * height) / Math.PI) * 2;
            area = area * NORMFACTPARAM;
            double val = max / area;

            return val;
        }

        public static CENTER CalculateMapCenter(IEnumerable<Point> items)
        {
            
            CENTER res;
            // NaN marks "no point seen yet", so an empty sequence returns all four bounds as NaN.
            res.LatMin = Double.NaN;
            res.LatMax = Double.NaN;
            res.LngMin = Double.NaN;
            res.LngMax = Double.NaN;
            

            //in case there is one point - add padding
            if (items.Count() == 1)
            {
                Point spot = items.First();
                res.LatMax = spot.X + 1;
                res.LatMin = spot.X - 1;
                res.LngMax = spot.Y + 0.5;
                res.LngMin = spot.Y - 0.5;

                return res;
            }

            foreach (Point spot in items)
            {
                // The first point seeds all four bounds; later points only widen them.
                if (Double.IsNaN(res.LatMax))
                {
                    //points are coordinates
                    res.LatMax = spot.X;
                    res.LatMin = spot.X;
                    res.LngMax = spot.Y;
                    res.LngMin = spot.Y;

                    continue;

                }

                res.LatMax = Math.Max(spot.X, res.LatMax);
                res.LatMin = Math.Min(spot.X, res.LatMin);
                res.LngMax = Math.Max(spot.Y, res.LngMax);
                res.LngMin = Math.Min(spot.Y, res.LngMin);
            }

            return res;
        }


        #endregion Public static
        #endregion Public interface
        # region public

        /// <summary>
        /// Holds a min/max box of latitude and longitude, not a single center point.
        /// </summary>
        public struct CENTER
        {
            public double LatMin;
            public double LatMax;
            public double LngMin;
            public double LngMax;
        }
        #endregion public

    }
}
