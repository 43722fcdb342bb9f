/*
 * Supplies a Telerik chart with axes chosen from the parent chart's configuration: orientation,
 * autorange and logarithmic flags pick a BoardAxisType. The name of that type is the resource key
 * of a CartesianAxis in the chart. Each fetched axis gets a label template and an element brush
 * bound to the configuration's foreground and visibility through AxisVisibilityToBrushConverter.
 * The secondary axis is cached in a static field shared by every instance, so ResetSecondaryAxis
 * must run before a new configuration can produce a different one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    public class AxesLoader
    {
        /// <summary>
        /// Static, so it outlives any single loader or chart until ResetSecondaryAxis clears it.
        /// </summary>
        private static CartesianAxis _secondayAxis;

        private readonly RadChartBase _radCartesianChart;
        private readonly NewChartControl _chartControl;
        private readonly Dictionary<string, DataTemplate> _labelTemplates;


        /// <summary>
        /// labelTemplates must yield at least three templates, in the order primary X, primary Y,
        /// secondary Y; fewer throws IndexOutOfRangeException, and extras are ignored.
        /// </summary>
        public AxesLoader(NewBoardBaseInnerChart boardCartesianChart, IEnumerable<DataTemplate> labelTemplates)
        {
            _radCartesianChart = boardCartesianChart.SpecificChart;
            _chartControl = boardCartesianChart.ParentChart;
            var templates = labelTemplates.ToArray();
            _labelTemplates = new Dictionary<string, DataTemplate>
            {
                {"PrimaryXAxis", templates[0]},
                {"PrimaryYAxis", templates[1]},
                {"SecondaryYAxis", templates[2]}
            };
        }

        private CartesianAxis GetAxis(BoardAxisType type, string axisName)
        {
            // The key is the enum member name, e.g. PrimaryLinearAxis; a missing resource, or one
            // that is not a CartesianAxis, throws.
            var key = type.ToString();
            var axis = _radCartesianChart.Resources[key] as CartesianAxis;
            if (axis == null)
            {
                throw new Exception("Axis with key " + key + " not found");
            }
            // The resource instance itself is modified, so any later lookup of the same key
            // returns the axis with this template and these bindings.
            axis.LabelTemplate = _labelTemplates[axisName];
            AddElementBrushAndVisibilityBinding(axis, axisName);
            return axis;
        }

        private void AddElementBrushAndVisibilityBinding(DependencyObject axis, string axisName)
        {
            // A new converter is made per call. Its IsAxisVisibile follows Is{axisName}Visible,
            // e.g. IsPrimaryXAxisVisible. The axis ElementBrush reads {axisName}Foreground through
            // it, which turns the brush transparent while the axis is hidden.
            var converter = new AxisVisibilityToBrushConverter();
            BindingOperations.SetBinding(converter, AxisVisibilityToBrushConverter.IsAxisVisibileProperty, new Binding("NewChartConfigurationProperties.Is" + axisName + "Visible") { Source = _chartControl });
            BindingOperations.SetBinding(converter, AxisVisibilityToBrushConverter.ElementBrushProperty, new Binding("NewChartConfigurationProperties." + axisName + "Foreground") { Source = _chartControl, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(axis, Axis.ElementBrushProperty, new Binding("NewChartConfigurationProperties." + axisName + "Foreground") { Source = _chartControl, Converter = converter });
        }

        public CartesianAxis GetAxis(BoardAxisLocationType boardAxisLocationType)
        {
            // Any location other than Horizontal or Vertical gets the secondary axis.
            if (boardAxisLocationType == BoardAxisLocationType.Horizontal)
            {
                var axisType = GetHorizontalTypeAndName();
                return GetAxis(axisType.Item1, axisType.Item2);
            }
            if (boardAxisLocationType == BoardAxisLocationType.Vertical)
            {
                var axisType = GetVerticalTypeAndName();
                return GetAxis(axisType.Item1, axisType.Item2);
            }
            return GetSecondaryAxis();
        }

        private CartesianAxis GetSecondaryAxis()
        {
            if (_secondayAxis != null)
            {
                return _secondayAxis;
            }
            // Built once from the current secondary flags; later calls return this cached axis
            // even if those flags change.
            _secondayAxis = GetAxis(GetSecondaryAxisType(), "SecondaryYAxis");
            // The secondary axis sits at the top and right of the plot.
            _secondayAxis.VerticalLocation = Telerik.Charting.AxisVerticalLocation.Top;
            _secondayAxis.HorizontalLocation = Telerik.Charting.AxisHorizontalLocation.Right;
            AddElementBrushAndVisibilityBinding(_secondayAxis, "SecondaryYAxis");
            return _secondayAxis;
        }

        public void AssignSeriesToSecondaryAxis(BoardSeriesViewModel series)
        {
            // Makes sure the cached axis exists before it is assigned.
            if (_secondayAxis == null)
            {
                GetSecondaryAxis();
            }
            // In a horizontal chart the values run along the horizontal axis, so the secondary
            // axis replaces that one; the other axis of the series is set to null.
            if (_chartControl.NewChartConfigurationProperties.IsHorizontal)
            {
                series.VerticalAxis = null;
                series.HorizontalAxis = _secondayAxis;
            }
            else
            {
                series.HorizontalAxis = null;
                series.VerticalAxis = _secondayAxis;
            }
        }

        public static void ResetSecondaryAxisLabelTemplate()
        {
            if (_secondayAxis == null)
            {
                return;
            }
            // A dependency property ignores a set to an equal value, so it is cleared first;
            // restoring the same template then registers as a real change.
            var currentLabelTemplate = _secondayAxis.LabelTemplate;
            _secondayAxis.LabelTemplate = null;
            _secondayAxis.LabelTemplate = currentLabelTemplate;
        }

        public static void ResetSecondaryAxis()
        {
            // The next GetSecondaryAxis call rebuilds the axis from resources using the
            // configuration at that time.
            _secondayAxis = null;
        }

        private Tuple<BoardAxisType, string> GetHorizontalTypeAndName()
        {
            // Orientation swaps the roles. When not horizontal, this slot is the categorical
            // primary X axis. When horizontal, it holds the value axis named PrimaryYAxis; e.g.
            // with autorange off and logarithmic on, it returns (PrimaryLogarithmicAxis,
            // "PrimaryYAxis").
            var axisName = _chartControl.NewChartConfigurationProperties.IsHorizontal ? "PrimaryYAxis" : "PrimaryXAxis";
            if (!_chartControl.NewChartConfigurationProperties.IsHorizontal)
            {
                return new Tuple<BoardAxisType, string>(BoardAxisType.CategoricalAxis, axisName);
            }
            if (_chartControl.NewChartConfigurationProperties.IsPrimaryYAxisAutorangeEnabled)
            {
                return _chartControl.NewChartConfigurationProperties.IsPrimaryYAxisLogarithmic
                    ? new Tuple<BoardAxisType, string>(BoardAxisType.PrimaryLogarithmicAxisAutoranged, axisName)
                    : new Tuple<BoardAxisType, string>(BoardAxisType.PrimaryLinearAxisAutoranged, axisName); ;
            }
            return _chartControl.NewChartConfigurationProperties.IsPrimaryYAxisLogarithmic
                    ? new Tuple<BoardAxisType, string>(BoardAxisType.PrimaryLogarithmicAxis, axisName)
                    : new Tuple<BoardAxisType, string>(BoardAxisType.PrimaryLinearAxis, axisName); ;
        }

        private Tuple<BoardAxisType, string> GetVerticalTypeAndName()
        {
            // Mirrors GetHorizontalTypeAndName: the categorical axis goes here only for horizontal
            // charts; otherwise the primary Y flags choose one of four value axis types.
            var axisName = _chartControl.NewChartConfigurationProperties.IsHorizontal ? "PrimaryXAxis" : "PrimaryYAxis";
            if (_chartControl.NewChartConfigurationProperties.IsHorizontal)
            {
                return new Tuple<BoardAxisType, string>(BoardAxisType.CategoricalAxis, axisName);
            }
            if (_chartControl.NewChartConfigurationProperties.IsPrimaryYAxisAutorangeEnabled)
            {
                return _chartControl.NewChartConfigurationProperties.IsPrimaryYAxisLogarithmic
                    ? new Tuple<BoardAxisType, string>(BoardAxisType.PrimaryLogarithmicAxisAutoranged, axisName)
                    : new Tuple<BoardAxisType, string>(BoardAxisType.PrimaryLinearAxisAutoranged, axisName); ;
            }
            return _chartControl.NewChartConfigurationProperties.IsPrimaryYAxisLogarithmic
                    ? new Tuple<BoardAxisType, string>(BoardAxisType.PrimaryLogarithmicAxis, axisName)
                    : new Tuple<BoardAxisType, string>(BoardAxisType.PrimaryLinearAxis, axisName); ;
        }

        private BoardAxisType GetSecondaryAxisType()
        {
            // Only the secondary autorange and logarithmic flags matter here, giving one of four
            // types; orientation does not.
            if (_chartControl.NewChartConfigurationProperties.IsSecondaryYAxisAutorangeEnabled)
            {
                return _chartControl.NewChartConfigurationProperties.IsSecondaryYAxisLogarithmic
                        ? BoardAxisType.SecondaryLogarithmicAxisAutoranged
                        : BoardAxisType.SecondaryLinearAxisAutoranged; ;
            }
            return _chartControl.NewChartConfigurationProperties.IsSecondaryYAxisLogarithmic
                    ? BoardAxisType.SecondaryLogarithmicAxis
                    : BoardAxisType.SecondaryLinearAxis; ;
        }
    }
}
