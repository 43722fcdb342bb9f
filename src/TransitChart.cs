/*
 * Builds a data-contract snapshot of a chart control. The constructor passes the chart's
 * configuration to the base, sets the caption from the simplified layout title, and maps the chart
 * type through EnumChartSeriesTypeConverter to BoardChartTypeEnum.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BoardSilverlightSharedStructures;
using BoardToolbox;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardToolbox.Controls;

// ReSharper disable once CheckNamespace
namespace BoardToolbox
{
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitChart : TransitToolboxControl, ITransitToolboxControlWithLayout
    {
        /// <summary>
        /// Not a DataMember, so it is not carried by data-contract serialization.
        /// </summary>
        public CompressedDataTable CompressedDataTable { get; set; }


        [DataMember]
        public List<TransitChartSeries> DataSeries { get; set; }

        public TransitChartConfigurationProperties ChartConfigurationProperties
        {
            get { return (TransitChartConfigurationProperties)ConfigurationProperties; }
        }

        public TransitChart(ChartControl originalChart, Guid masterObjectGuid) : base(originalChart, masterObjectGuid == originalChart.ID, new TransitChartConfigurationProperties(originalChart.ChartConfigurationProperties))
        {
            ChartConfigurationProperties.ChartCaption = originalChart.GetSimplifiedLayoutTitle(Localize.Capsule);
            var o = new EnumChartSeriesTypeConverter().Convert(originalChart.ChartConfigurationProperties.ChartType, typeof (BoardChartTypeEnum), null, System.Globalization.CultureInfo.CurrentCulture);
            // A null result or a result of another type falls back to Pie, so the cast below
            // cannot fail.
            if (o == null || !(o is BoardChartTypeEnum)) o = BoardChartTypeEnum.Pie;
            ChartConfigurationProperties.ChartType = (BoardChartTypeEnum)o;
        }
    }
}
