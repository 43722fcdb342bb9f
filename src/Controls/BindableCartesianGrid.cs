/*
 * Exposes three attached properties that carry grid-line settings onto a Telerik
 * CartesianChartGrid through the dependency property system: the major X line render mode, the
 * major Y line render mode and strip-line visibility. Each property's change callback copies the
 * new value onto the matching property of the grid. On an element that is not a
 * CartesianChartGrid, the value is stored but has no effect. The static setters take an enum
 * member name as a string and parse it before storing.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    public class BindableCartesianGrid
    {

        /// <summary>
        /// Defaults to GridLineRenderMode.All. The change callback runs only when the value
        /// changes, so nothing is pushed to a grid on which this property is never set.
        /// </summary>
        public static readonly DependencyProperty MajorXLinesRenderModeProperty =
            DependencyProperty.RegisterAttached("MajorXLinesRenderMode", typeof(GridLineRenderMode), typeof(BindableCartesianGrid), new PropertyMetadata(GridLineRenderMode.All, MajorXLinesRenderModePropertyChanged));

        private static void MajorXLinesRenderModePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // The value is read back through the getter rather than from the event arguments; both
            // hold the new value at this point.
            var cartesianChartGrid = dependencyObject as CartesianChartGrid;
            if (cartesianChartGrid != null)
            {
                cartesianChartGrid.MajorXLinesRenderMode = GetMajorXLinesRenderMode(cartesianChartGrid);
            }
        }

        /// <summary>
        /// The setter takes a string, and the property is typed GridLineRenderMode, so the string
        /// is parsed into a GridLineRenderMode before SetValue. Values set from XAML or bindings
        /// go through the dependency property instead and are not affected.
        /// </summary>
        public static void SetMajorXLinesRenderMode(UIElement element, string value)
        {
            // Enum.Parse is case-sensitive here. It throws for a null string or for a name that is
            // not a member of GridLineRenderMode.
            element.SetValue(MajorXLinesRenderModeProperty, (GridLineRenderMode)Enum.Parse(typeof(GridLineRenderMode), value));
        }

        public static GridLineRenderMode GetMajorXLinesRenderMode(UIElement element)
        {
            // On an element where the property was never set, this returns the metadata default.
            return (GridLineRenderMode)element.GetValue(MajorXLinesRenderModeProperty);
        }

        /// <summary>
        /// Follows the same pattern as the X property, for the Y lines, and also defaults to All.
        /// </summary>
        public static readonly DependencyProperty MajorYLinesRenderModeProperty =
            DependencyProperty.RegisterAttached("MajorYLinesRenderMode", typeof(GridLineRenderMode), typeof(BindableCartesianGrid), new PropertyMetadata(GridLineRenderMode.All, MajorYLinesRenderModePropertyChanged));


        private static void MajorYLinesRenderModePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var cartesianChartGrid = dependencyObject as CartesianChartGrid;
            if (cartesianChartGrid != null)
            {
                cartesianChartGrid.MajorYLinesRenderMode = GetMajorYLinesRenderMode(cartesianChartGrid);
            }
        }

        public static void SetMajorYLinesRenderMode(UIElement element, string value)
        {
            // Fails the same way as the X setter on an unknown or null name.
            element.SetValue(MajorYLinesRenderModeProperty, (GridLineRenderMode)Enum.Parse(typeof(GridLineRenderMode), value));
        }

        public static GridLineRenderMode GetMajorYLinesRenderMode(UIElement element)
        {
            return (GridLineRenderMode)element.GetValue(MajorYLinesRenderModeProperty);
        }

        /// <summary>
        /// Unlike the render modes, this defaults to GridLineVisibility.None.
        /// </summary>
        public static readonly DependencyProperty StripLinesVisibilityProperty =
            DependencyProperty.RegisterAttached("StripLinesVisibility", typeof(GridLineVisibility), typeof(BindableCartesianGrid), new PropertyMetadata(GridLineVisibility.None, StripLinesPropertyChanged));

        private static void StripLinesPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var cartesianChartGrid = dependencyObject as CartesianChartGrid;
            if (cartesianChartGrid != null)
            {
                cartesianChartGrid.StripLinesVisibility = GetStripLinesVisibility(cartesianChartGrid);
            }
        }

        /// <summary>
        /// As with the render-mode setters, the value passed in is parsed into a GridLineVisibility
        /// before SetValue.
        /// </summary>
        public static void SetStripLinesVisibility(UIElement element, string value)
        {
            // Enum.Parse throws here too for a null string or for a name outside
            // GridLineVisibility.
            element.SetValue(StripLinesVisibilityProperty, (GridLineVisibility)Enum.Parse(typeof(GridLineVisibility), value));
        }

        public static GridLineVisibility GetStripLinesVisibility(UIElement element)
        {
            return (GridLineVisibility)element.GetValue(StripLinesVisibilityProperty);
        }
    }
}
