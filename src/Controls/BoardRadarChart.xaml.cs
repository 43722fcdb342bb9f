using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using BoardUtilities;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Charting;
using Radchart = Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for BoardRadarChart.xaml
    /// </summary>
    public partial class BoardRadarChart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoardRadarChart"/> class.
        /// </summary>
        public BoardRadarChart()
        {
            InitializeComponent();
        }

        private void Chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only a change of more than 10 units in width or in height re-applies the label
            // selector. For example, going from 400 to 405 wide does nothing, while going from 400
            // to 420 re-applies it, so small resizes don't rebuild the labels.
            if (10 < Math.Abs(e.NewSize.Width - e.PreviousSize.Width) || 10 < Math.Abs(e.NewSize.Height - e.PreviousSize.Height))
            {
                // The same selector instance is set to null and then put back, which makes the
                // axis pick its label templates again for the new size.
                var b = Chart.RadialAxis.LabelTemplateSelector;
                Chart.RadialAxis.LabelTemplateSelector = null;
                Chart.RadialAxis.LabelTemplateSelector = b;
            }
        }

        /// <summary>
        /// Gets the specific chart.
        /// </summary>
        public override RadChartBase SpecificChart
        {
            get { return Chart; }
        }

        /// <summary>
        /// Gets the series.0
        /// </summary>
        /// <value>
        /// The series.1
        /// </value>
        public override List<ChartSeries> Series
        {
            get
            {
                return Chart.Series.Select(item => (ChartSeries)item).ToList();
            }
        }

        /// <summary>
        /// Manages the grouping.
        /// </summary>
        public override void ManageGrouping()
        {
            // axis labels
            LabelTemplateSelector.IsLayoutGrouping = Grouping.Count > 0;
        }

        /// <summary>
        /// Soft force redraw.
        /// </summary>
        public override void SoftForceRedraw()
        {
            // Both axes are detached before either one is put back, so the chart lays out again
            // with no axes and then rebuilds both. The radial axis is restored first.
            var rAxis = Chart.RadialAxis;
            Chart.RadialAxis = null;
            var pAxis = Chart.PolarAxis;
            Chart.PolarAxis = null;
            Chart.RadialAxis = rAxis;
            Chart.PolarAxis = pAxis;
        }

        /// <summary>
        /// Hards the force redraw.
        /// </summary>
        public override void HardForceRedraw()
        {
            SoftForceRedraw();
        }

        /// <summary>
        /// Resets the custom templates.
        /// </summary>
        public override void ResetCustomTemplates()
        {
            // a refresh for the template
            var b = Chart.RadialAxis.LabelTemplateSelector;
            // The null-then-restore pair forces the label templates to be chosen again while the
            // selector instance stays the same.
            Chart.RadialAxis.LabelTemplateSelector = null;
            Chart.RadialAxis.LabelTemplateSelector = b;
        }

        /// <summary>
        /// Manages the alerts.
        /// </summary>
        public override void ManageAlerts()
        {
            // The bands are copied with ToList before removal, because the annotations collection
            // can't be changed while it is being enumerated.
            foreach (var item in Chart.Annotations.OfType<PolarAxisPlotBandAnnotation>().ToList())
            {
                Chart.Annotations.Remove(item);
            }
            if (Alerts != null && Alerts.Count > 0)
            {
                // in case of radar chart, the alert regions are circular sectors
                // this is managed by PolarAxisPlotBandAnnotation which we use

                // These annotations need the axis ranges, but on initialization,
                // the ranges are not known, and thus are replaced as - and + infinity.
                // These should not be used with plot band annotations.
                // Even after updating the ranges with the actual values, the axis
                // does not update the bands automatically, so we need to do it manually.
                // Refer to this discussion: http://www.telerik.com/forums/how-to-move-plotband-annotation-on-a-polar-chart
                var d = Chart.PolarAxis.Dispatcher;
                // The axis range is read only when this runs later through the dispatcher, after
                // layout has given ActualRange real values.
                Action act = () =>
                {
                    // changed to using variables to make it version-independent
                    double max, min;
                    var range = Chart.PolarAxis.ActualRange;
                    max = range.Maximum;
                    // min and max are read from the actual axis range when the action runs.
                    min = Chart.PolarAxis.ActualRange.Minimum;

                    // Checked again because Alerts can change between queuing the action and
                    // running it.
                    if (Alerts != null && Alerts.Count > 0)
                    {
                        // The first band always starts at the axis minimum and the last band
                        // always ends at the axis maximum. With a single alert both ends are set,
                        // so it spans the whole axis. The list entries are overwritten in place.
                        Alerts[0] = new Tuple<Brush, double, double>(Alerts[0].Item1, min, Alerts[0].Item3);
                        Alerts[Alerts.Count - 1] = new Tuple<Brush, double, double>(Alerts[Alerts.Count - 1].Item1, Alerts[Alerts.Count - 1].Item2, max);

                        // the annotations must be redone every time we need to update the range,
                        // there is no. way to update the range - even the radial axis is not susceptible
                        foreach (var item in Chart.Annotations.OfType<PolarAxisPlotBandAnnotation>().ToList())
                        {
                            // Bands queued by an earlier call are removed again so that only one
                            // set of bands is shown.
                            Chart.Annotations.Remove(item);
                        }

                        foreach (var item in Alerts)
                        {
                            // Each band is drawn at 35% opacity with ZIndex -1000 so that it stays
                            // behind the series.
                            var plotBandAnnotation2 = new PolarAxisPlotBandAnnotation
                            {
                                Opacity = 0.35,
                                From = item.Item2,
                                To = item.Item3,
                                Fill = item.Item1,
                                ZIndex = -1000
                            };

                            Chart.Annotations.Add(plotBandAnnotation2);
                        }
                    }
                };
                // This is queued at the default priority, so the bands are drawn after the range
                // is set and not right away.
                d.BeginInvoke(act);
            }
        }
    }
}
