/*
 * Provides attached properties that can be set from markup on Telerik chart elements and passed
 * through to the matching real setting of those elements: polar grid line visibility, radar line
 * closure, series label templates, the visibility of an axis's last label, and the display mode of
 * pie labels. Each change callback casts the target to its expected type and does nothing for
 * other types. Because a callback runs only when the value differs from its registered default,
 * setting an attached property to that default leaves the element's own setting untouched. Two
 * further properties, which have no callback, tag BitmapImage objects with a series type or chart
 * type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using BoardSilverlightSharedStructures;
using BoardUtilities;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Holds only static members and has no instance state.
    /// </summary>
    public class NewChartCustomAttachedProperties
    {
        #region Attached Properties + Static Events

        public static readonly DependencyProperty GridLineVisibilityProperty = DependencyProperty.RegisterAttached("GridLineVisibility",
         typeof(PolarGridLineVisibility), typeof(NewChartCustomAttachedProperties), new PropertyMetadata(PolarGridLineVisibility.Both, GridLineVisibilityPropertyChangedCallback));
        /// <summary>
        /// Reads the value back through the getter, which returns the value just stored, and
        /// assigns it to the PolarChartGrid's own property.
        /// </summary>
        private static void GridLineVisibilityPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var polarGrid = dependencyObject as PolarChartGrid;
            if (polarGrid != null)
            {
                polarGrid.GridLineVisibility = GetGridLineVisibility(polarGrid);
            }
        }
        public static void SetGridLineVisibility(UIElement element, PolarGridLineVisibility value)
        {
            element.SetValue(GridLineVisibilityProperty, value);
        }
        public static PolarGridLineVisibility GetGridLineVisibility(UIElement element)
        {
            return (PolarGridLineVisibility)element.GetValue(GridLineVisibilityProperty);
        }


        /// <summary>
        /// Defaults to true, so only setting false changes a RadarLineSeries through the callback.
        /// </summary>
        public static readonly DependencyProperty IsClosedProperty = DependencyProperty.RegisterAttached("IsClosed",
            typeof(bool), typeof(NewChartCustomAttachedProperties), new PropertyMetadata(true, IsClosedPropertyChangedCallback));

        private static void IsClosedPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var lineSeries = dependencyObject as RadarLineSeries;
            if (lineSeries != null)
            {
                lineSeries.IsClosed = GetIsClosed(lineSeries);
            }
        }

        public static void SetIsClosed(RadarLineSeries element, bool value)
        {
            element.SetValue(IsClosedProperty, value);
        }

        public static bool GetIsClosed(RadarLineSeries element)
        {
            return (bool)element.GetValue(IsClosedProperty);
        }

        public static readonly DependencyProperty CustomLabelDefinitionProperty = DependencyProperty.RegisterAttached("CustomLabelDefinition",
            typeof(DataTemplate), typeof(NewChartCustomAttachedProperties), new PropertyMetadata(CustomLabelDefinitionPropertyChangedCallback));

        /// <summary>
        /// Every change appends one more label definition and never removes the earlier ones, so
        /// assigning the template twice leaves two definitions on the series.
        /// ResetCustomLabelDefinition clears them down to one.
        /// </summary>
        private static void CustomLabelDefinitionPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var chartSeries = dependencyObject as ChartSeries;
            if (chartSeries != null)
            {
                var chartSeriesLabelDefinition = new ChartSeriesLabelDefinition { Template = GetCustomLabelDefinition(chartSeries) };
                chartSeries.LabelDefinitions.Add(chartSeriesLabelDefinition);
            }
        }

        public static void SetCustomLabelDefinition(ChartSeries element, DataTemplate value)
        {
            element.SetValue(CustomLabelDefinitionProperty, value);
        }

        public static DataTemplate GetCustomLabelDefinition(ChartSeries element)
        {
            return (DataTemplate)element.GetValue(CustomLabelDefinitionProperty);
        }

        /// <summary>
        /// Each series ends up with exactly one label definition, whose template is the series'
        /// attached template, or null if none was set.
        /// </summary>
        public static void ResetCustomLabelDefinition(List<ChartSeries> series)
        {
            foreach (var chartSeries in series)
            {
                chartSeries.LabelDefinitions.Clear();
                chartSeries.LabelDefinitions.Add(new ChartSeriesLabelDefinition { Template = GetCustomLabelDefinition(chartSeries) });
            }
        }

        public static readonly DependencyProperty LastLabelVisibilityProperty = DependencyProperty.RegisterAttached("LastLabelVisibility",
           typeof(AxisLastLabelVisibility), typeof(NewChartCustomAttachedProperties), new PropertyMetadata(AxisLastLabelVisibility.Clip, LastLabelVisibilityPropertyChangedCallback));
        /// <summary>
        /// Copies the value onto the axis's own LastLabelVisibility. The registered default is
        /// Clip.
        /// </summary>
        private static void LastLabelVisibilityPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var axis = dependencyObject as Axis;
            if (axis != null)
            {
                axis.LastLabelVisibility = GetLastLabelVisibility(axis);
            }
        }
        public static void SetLastLabelVisibility(Axis axis, AxisLastLabelVisibility value)
        {
            axis.SetValue(LastLabelVisibilityProperty, value);
        }
        public static AxisLastLabelVisibility GetLastLabelVisibility(Axis axis)
        {
            return (AxisLastLabelVisibility)axis.GetValue(LastLabelVisibilityProperty);
        }

        public static readonly DependencyProperty LabelDisplayModeProperty = DependencyProperty.RegisterAttached("LabelDisplayMode",
            typeof(PieChartLabelsDisplayMode), typeof(NewChartCustomAttachedProperties), new PropertyMetadata(LabelDisplayModePropertyChangedCallback));
        /// <summary>
        /// Each change replaces the pie chart's SmartLabelsStrategy with a new strategy carrying
        /// only the chosen display mode, so any other settings on the previous strategy are lost.
        /// </summary>
        private static void LabelDisplayModePropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var pieChart = dependencyObject as RadPieChart;
            if (pieChart != null)
            {
                var labelDisplayMode = GetLabelDisplayMode(pieChart);
                pieChart.SmartLabelsStrategy = new PieChartSmartLabelsStrategy { DisplayMode = labelDisplayMode };
            }
        }
        public static void SetLabelDisplayMode(RadPieChart pieChart, PieChartLabelsDisplayMode displayMode)
        {
            pieChart.SetValue(LabelDisplayModeProperty, displayMode);
        }
        public static PieChartLabelsDisplayMode GetLabelDisplayMode(RadPieChart pieChart)
        {
            return (PieChartLabelsDisplayMode)pieChart.GetValue(LabelDisplayModeProperty);
        }

        /// <summary>
        /// Has no change callback, so it only stores the value on the image for code that reads it
        /// back. The default is None.
        /// </summary>
        public static readonly DependencyProperty SelectedSeriesTypeProperty = DependencyProperty.RegisterAttached("SelectedSeriesType",
            typeof(SeriesTypes), typeof(NewChartCustomAttachedProperties), new PropertyMetadata(SeriesTypes.None));
        public static void SetSelectedSeriesType(BitmapImage image, SeriesTypes type)
        {
            image.SetValue(SelectedSeriesTypeProperty, type);
        }
        public static SeriesTypes GetSelectedSeriesType(BitmapImage image)
        {
            return (SeriesTypes)image.GetValue(SelectedSeriesTypeProperty);
        }

        /// <summary>
        /// Works like SelectedSeriesType: the chart type is stored on the image and left to be read
        /// back, with None as the default.
        /// </summary>
        public static readonly DependencyProperty SelectedChartTypeProperty = DependencyProperty.RegisterAttached("SelectedChartType",
            typeof(ChartTypes), typeof(NewChartCustomAttachedProperties), new PropertyMetadata(ChartTypes.None));
        public static void SetSelectedChartType(BitmapImage image, ChartTypes type)
        {
            image.SetValue(SelectedChartTypeProperty, type);
        }
        public static ChartTypes GetSelectedChartType(BitmapImage image)
        {
            return (ChartTypes)image.GetValue(SelectedChartTypeProperty);
        }
        #endregion
    }
}
