/*
 * Groups TriPoints into one area bubble: Add links each point back to the area and refreshes the
 * mean position, Size sums member sizes, and ScaleSize maps that sum to a display size once and
 * caches it. HideAndShowRealBubbles and ShowAndHideRealBubbles switch drawing between the bubble
 * and its members through the MustBeDrawn flags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace BoardToolbox.Controls
{
    public class AreaTriPoint : AbstractPoint
    {

        private List<TriPoint> areaPoints = new List<TriPoint>();

        /// <summary>
        /// Double.MinValue marks the scaled size as not yet computed; any value that is not
        /// positive is treated the same way.
        /// </summary>
        private double rescaledSize = Double.MinValue;

        private double meanX = 0;
        private double meanY = 0;

        private bool allPointsDrawn = false;

        public AreaTriPoint(double _x, double _y)
        {
            x = _x;
            y = _y;
            name = "Area Bubble";
        }

        public void Add(TriPoint p)
        {
            areaPoints.Add(p);
            p.AssignedArea = this;
            // The mean is recomputed over every member on each Add; points (0,0) and (4,2) give a
            // mean of (2,1).
            double totalx = 0.0;
            double totaly = 0.0;
            foreach (TriPoint tmpp in areaPoints)
            {
                totalx += tmpp.X;
                totaly += tmpp.Y;
            }

            meanX = totalx / areaPoints.Count;
            meanY = totaly / areaPoints.Count;
        }

        private double calculateSize()
        {
            double tmpsize = 0;
            foreach (TriPoint tmpp in this.Points)
            {
                tmpsize += tmpp.Size;
            }
            return tmpsize;
        }

        private double rescale(double value, double maxValue, double desiredMax)
        {
            double right = value / maxValue;
            // Maps value proportionally onto desiredMax and adds 5, so value 30, max 60 and
            // desiredMax 40 give 0.5 * 40 + 5 = 25.
            return right * desiredMax + 5;
        }

        public double ScaleSize(double maxSize, double desiredMax)
        {
            // Only the first positive result is kept; later calls return it even if maxSize or
            // desiredMax differ.
            if (!(rescaledSize > 0))
            {
                return rescaledSize = rescale(this.Size, maxSize, desiredMax);
            }
            else
            {
                return rescaledSize;
            }
        }

        public double Size
        {
            get
            {
                return calculateSize();
            }
        }

        public double MeanX
        {
            get
            {
                // With no members the mean falls back to the bubble's own coordinates.
                if (areaPoints.Count == 0)
                {
                    return x;
                }
                return meanX;
            }
        }
        public double MeanY
        {
            get
            {
                if (areaPoints.Count == 0)
                {                    
                    return y;
                }
                return meanY;
            }
        }

        public List<TriPoint> Points
        {
            get
            {
                return areaPoints;
            }
        }

        public bool AllPointsDrawn
        {
            get
            {
                return allPointsDrawn;
            }
            set
            {
                allPointsDrawn = value;
            }
        }

        public string PointText
        {
            get
            {
                double tmpsize = 0;
                foreach (TriPoint tmpp in this.Points)
                {
                    tmpsize += tmpp.Size;
                }
                // Same sum as Size, formatted with two decimals in the current culture.
                return "Double click to expand the bubble.\r\nBubbles contained: " + Points.Count + ".\r\nTotal Value: " + tmpsize.ToString("N2");
            }
        }

        public void HideAndShowRealBubbles()
        {
            // Expanding: members become drawable and the bubble itself is hidden.
            foreach (TriPoint tp in Points)
            {
                tp.MustBeDrawn = true;
            }
            MustBeDrawn = false;
            allPointsDrawn = true;
        }

        public void ShowAndHideRealBubbles()
        {
            foreach (TriPoint tp in Points)
            {
                tp.MustBeDrawn = false;
                tp.IsHighlited = false;
            }
            MustBeDrawn = true;
            allPointsDrawn = false;
        }
    }
}
