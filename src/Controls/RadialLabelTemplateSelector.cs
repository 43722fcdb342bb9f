/*
 * Always returns the same template, but as a side effect positions each label of a polar chart's
 * categorical radial axis. The label's angle comes from its index among the first series' data
 * points, the label interval and the chart's start angle. A point on a circle around the chart
 * centre is found at that angle, and the label box is placed beside it, on the side away from the
 * centre. When grouping is on, the label text is also shortened first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    public class RadialLabelTemplateSelector : DataTemplateSelector
    {
        public bool IsLayoutGrouping { get; set; }
        public DataTemplate Template { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The item must be an AxisLabelModel and the container a CategoricalRadialAxis on a
            // RadPolarChart whose first series is a RadarPointSeries, or these casts throw.
            var node = (AxisLabelModel)item;

            var axis = (CategoricalRadialAxis)container;
            var radChart = (RadPolarChart)axis.Chart;
            var count = ((RadarPointSeries)radChart.Series[0]).DataPoints.Count;
            if (count == 0)
            {
                return Template;
            }


            if (node == null)
            {
                return Template;
            }

            // The radius is half the width of the parent's layout slot.
            var radiusFactor = (node.Parent.LayoutSlot.Right - node.Parent.LayoutSlot.X) / 2;
            // Example: the label at index 2 of 8 points with a label interval of 1 gets 360 * 2 /
            // 8 * 1 = 90 degrees.
            var itemCount = 360 * node.CollectionIndex / count * radChart.RadialAxis.LabelInterval;



            // With a start angle of 30, the 90 above becomes 120; a negative sum leaves a negative
            // remainder, which matches none of the angle branches, so the label is arranged in an
            // empty RadRect.
            var itemAngle = (itemCount + radChart.StartAngle) % 360;
            var center = new RadPoint(axis.Chart.ActualWidth / 2, axis.Chart.ActualHeight / 2);


            var tX = node.LayoutSlot.Width;
            var tY = node.LayoutSlot.Height;

            if (IsLayoutGrouping)
            {
                // Drops the first eight characters of the content; content shorter than that
                // throws ArgumentOutOfRangeException.
                node.Content = node.Content.ToString().Substring(8);
            }

            RadRect r = new RadRect();


            // Screen y grows downward, so counterclockwise angles are negated: 90 degrees then
            // lies above the centre and its label sits 6 units above the point, while in the
            // clockwise branch 90 lies below and its label sits 6 units below. Labels on the right
            // half start 3 units right of the point, labels on the left half end 3 units left of
            // it, and both are centred vertically.
            if (axis.SweepDirection == SweepDirection.Counterclockwise)
            {
                var p = GetArcPoint(-itemAngle, center, radiusFactor);
                if (itemAngle == 0)
                    r = new RadRect(p.X + 3, p.Y - tY / 2, tX, tY);
                else if (itemAngle > 0 && itemAngle < 90)
                    r = new RadRect(p.X + 3, p.Y - tY / 2, tX, tY);
                else if (itemAngle == 90)
                    r = new RadRect(p.X - tX / 2, p.Y - 6 - tY, tX, tY);
                else if (itemAngle > 90 && itemAngle < 180)
                    r = new RadRect(p.X - 3 - tX, p.Y - tY / 2, tX, tY);
                else if (itemAngle == 180)
                    r = new RadRect(p.X - 3 - tX, p.Y - tY / 2, tX, tY);
                else if (itemAngle > 180 && itemAngle < 270)
                    r = new RadRect(p.X - 3 - tX, p.Y - tY / 2, tX, tY);
                else if (itemAngle == 270)
                    r = new RadRect(p.X - tX / 2, p.Y + 6, tX, tY);
                else if (itemAngle > 270 && itemAngle < 360)
                    r = new RadRect(p.X + 3, p.Y - tY / 2, tX, tY);
            }
            else if (axis.SweepDirection == SweepDirection.Clockwise)
            {
                var p = GetArcPoint(itemAngle, center, radiusFactor);
                if (itemAngle == 0)
                    r = new RadRect(p.X + 3, p.Y - tY / 2, tX, tY);
                else if (itemAngle > 0 && itemAngle < 90)
                    r = new RadRect(p.X + 3, p.Y - tY / 2, tX, tY);
                else if (itemAngle == 90)
                    r = new RadRect(p.X - tX / 2, p.Y + 6, tX, tY);
                else if (itemAngle > 90 && itemAngle < 180)
                    r = new RadRect(p.X - 3 - tX, p.Y - tY / 2, tX, tY);
                else if (itemAngle == 180)
                    r = new RadRect(p.X - 3 - tX, p.Y - tY / 2, tX, tY);
                else if (itemAngle > 180 && itemAngle < 270)
                    r = new RadRect(p.X - 3 - tX, p.Y - tY / 2, tX, tY);
                else if (itemAngle == 270)
                    r = new RadRect(p.X - tX / 2, p.Y - 6 - tY, tX, tY);
                else if (itemAngle > 270 && itemAngle < 360)
                    r = new RadRect(p.X + 3, p.Y - tY / 2, tX, tY);
            }

            node.Arrange(r, true);
            return Template;
        }

        /// <summary>
        /// Converts degrees to radians and offsets the centre by cos and sin times the radius;
        /// angle 90 with centre (100,100) and radius 50 gives about (100,150).
        /// </summary>
        public static RadPoint GetArcPoint(double angle, RadPoint center, double radius)
        {
            var angleInRad = angle * (Math.PI / 180.0);
            var tX = center.X + Math.Cos(angleInRad) * radius;
            var tY = center.Y + Math.Sin(angleInRad) * radius;
            return new RadPoint(tX, tY);
        }


    }
}
