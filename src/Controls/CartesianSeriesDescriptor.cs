/*
 * Three descriptor selectors pick which Telerik series descriptor a chart series provider uses for
 * each BoardSeriesViewModel context. Each one calls the shared static SetTelerikTypeToSeries,
 * which resolves the series' Telerik type by name, stores it on the view model and reports whether
 * the series type belongs to that selector's category. On a match the selector returns its
 * specialised descriptor, and otherwise its DefaultSeriesDescriptor. A context that is not a
 * BoardSeriesViewModel throws instead of falling back.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using BoardSilverlightSharedStructures;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    public class CartesianSeriesDescriptorSelector : ChartSeriesDescriptorSelector
    {
        public ChartSeriesDescriptor RangeSeriesDescriptor { get; set; }

        public ChartSeriesDescriptor CategoricalSeriesDescriptor { get; set; }

        public ChartSeriesDescriptor DefaultSeriesDescriptor { get; set; }

        public override ChartSeriesDescriptor SelectDescriptor(ChartSeriesProvider provider, object context)
        {
            // The as-cast gives null for any other context type; that null is passed on, and
            // SetTelerikTypeToSeries throws on it.
            var series = context as BoardSeriesViewModel;

            var selected = SetTelerikTypeToSeries(series, "Cartesian");

            if (selected)
            {
                // Within the Cartesian category only HighLowRange gets the range descriptor; every
                // other Cartesian type uses the categorical one.
                var type = series.Attributes.Type;
                if (type == SeriesTypes.HighLowRange)
                {
                    return RangeSeriesDescriptor;
                }
              
                return CategoricalSeriesDescriptor;
            }
            return DefaultSeriesDescriptor;
        }

        public Style RadarLineStyle { get; set; }



        /// <summary>
        /// The assembly holding the Telerik ChartView series types, reached through LineSeries;
        /// series type names are resolved against it.
        /// </summary>
        private static readonly Assembly TelerikAssembly = typeof(LineSeries).Assembly;
       
        
        /// <summary>
        /// SeriesType is written on the view model before the category check, so every selector
        /// call updates it even when the result is false. The name from EnumUtils.GetBoardString
        /// must match a type in the Telerik assembly, because GetType is told to throw when the
        /// type is absent.
        /// </summary>
        public static bool SetTelerikTypeToSeries(BoardSeriesViewModel series, string expectedCategory)
        {
            if (series == null)
            {
                throw new Exception(@"Context is not a BoardSeries");
            }
            series.SeriesType = TelerikAssembly.GetType(EnumUtils.GetBoardString(series.Attributes.Type), true);
     
            // The category from EnumUtils.GetCategory is compared with expectedCategory as an
            // exact, case-sensitive string.
            return EnumUtils.GetCategory(series.Attributes.Type) == expectedCategory || series.SeriesType == null;
        }
    }

    public class RadarSeriesDescriptorSelector : ChartSeriesDescriptorSelector
    {
        public ChartSeriesDescriptor RadarDescriptor { get; set; }

        public ChartSeriesDescriptor DefaultSeriesDescriptor { get; set; }

        public override ChartSeriesDescriptor SelectDescriptor(ChartSeriesProvider provider, object context)
        {
            var series = context as BoardSeriesViewModel;
            // Follows the same resolution path as the Cartesian selector, but only the "Radar"
            // category gets the specialised descriptor.
            var selected = CartesianSeriesDescriptorSelector.SetTelerikTypeToSeries(series, "Radar");
            if (selected)
            {
                return RadarDescriptor;
            }
            return DefaultSeriesDescriptor;
        }

        public Style RadarLineStyle { get; set; }
    }
    public class PieSeriesDescriptorSelector : ChartSeriesDescriptorSelector
    {
        public ChartSeriesDescriptor PieSeriesDescriptor { get; set; }

        public ChartSeriesDescriptor DefaultSeriesDescriptor { get; set; }

        public override ChartSeriesDescriptor SelectDescriptor(ChartSeriesProvider provider, object context)
        {
            var series = context as BoardSeriesViewModel;
            // Only a series whose category is "Pie" gets PieSeriesDescriptor; every other series
            // gets DefaultSeriesDescriptor.
            var selected = CartesianSeriesDescriptorSelector.SetTelerikTypeToSeries(series, "Pie");
            if (selected)
            {
                return this.PieSeriesDescriptor;
            }
            return DefaultSeriesDescriptor;
        }

    }
}
