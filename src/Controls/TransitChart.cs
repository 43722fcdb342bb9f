/*
 * Converts Infragistics chart series and data points into plain serializable objects, and holds
 * the chart's serializable settings. A TransitChartSeries is built from one Series plus the
 * chart's ChartConfigurationProperties. It wraps each of the series' points in a
 * TransitChartDataPoint, then lets per-series dictionaries keyed by the series' string
 * ExtraParameters override axis, marker, label and chart type. It then picks a fill from the
 * SeriesColor dictionary or the supplied default. TransitChartDataPoint flattens a point's fill to
 * text and copies the grid-cell details carried in a BoardDataViewValue.
 * TransitChartConfigurationProperties is a flat bag of chart, axis, caption, legend and marker
 * settings marked for data contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BoardUtilities;
using Infragistics.Windows.Chart;
using System.Windows.Media;
using BoardToolbox.Controls;
using BoardSharedStructures;
using System.Runtime.Serialization;
using System.Windows.Markup;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Data contract for one converted series, in which every DataMember property is serialized.
    /// The data contract serializer creates instances without running constructors, so the logic in
    /// the constructor below applies only when a series is built from a live chart.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitChartSeries
    {
        [DataMemberAttribute]
        public string AxisX { get; set; }

        [DataMemberAttribute]
        public string AxisY { get; set; }

        [DataMemberAttribute]
        public string Label { get; set; }

        /// <summary>
        /// Stored as the board-level enum rather than the Infragistics ChartType, after the
        /// conversion at the end of the constructor, and set to Column when that conversion gives
        /// no usable value.
        /// </summary>
        [DataMemberAttribute]
        public BoardChartTypeEnum ChartType { get; set; }

        /// <summary>
        /// Fill colour as text: either a value from the SeriesColor dictionary or the default
        /// colour's ToString form.
        /// </summary>
        [DataMemberAttribute]
        public string Fill { get; set; }

        /// <summary>
        /// The two marker flags are assigned only inside the ExtraParameters branch of the
        /// constructor, so they stay false for a series without ExtraParameters.
        /// </summary>
        [DataMemberAttribute]
        public bool IsMarkerVisible { get; set; }

        [DataMemberAttribute]
        public bool IsMarkerValueVisible { get; set; }

        [DataMemberAttribute]
        public List<TransitChartDataPoint> DataPoints { get; set; }

        /// <summary>
        /// Works in a fixed order: copy axes and label, convert the points (recolouring them first
        /// for pie charts), apply the per-series overrides keyed by ExtraParameters, choose the
        /// fill, then convert the chart type. defaultFillColor is used only when no SeriesColor
        /// entry matches, and theme is used only for pie charts.
        /// </summary>
        public TransitChartSeries(Series originalSeries, ChartConfigurationProperties configurationProperties, Color defaultFillColor, string theme)
        {
            this.AxisX = originalSeries.AxisX;
            this.AxisY = originalSeries.AxisY;
            this.Label = originalSeries.Label;
            // Starts from the chart-wide type. A SeriesType entry may replace it further down, but
            // the pie check just below runs before that and so sees the chart-wide value.
            ChartType chartType = configurationProperties.ChartType;

            this.DataPoints = new List<TransitChartDataPoint>();

            // Stays null for every type other than Pie and PieExploded, which leaves the points'
            // own fills untouched.
            Color[] seriesColors = null;
            if (chartType == Infragistics.Windows.Chart.ChartType.Pie || chartType == Infragistics.Windows.Chart.ChartType.PieExploded)
            {
                // Each pie slice gets its own theme colour, so colours are requested for as many
                // entries as the series has points.
                seriesColors = BoardToolbox.Controls.ChartThemeUtils.GetColors(theme, originalSeries.DataPoints.Count);
            }
            // Index into seriesColors, advanced only when colouring, in step with the loop over
            // the points.
            int i = 0;
            foreach (DataPoint dataPoint in originalSeries.DataPoints)
            {
                if (seriesColors != null)
                {
                    // The brush is written onto the source DataPoint before it is wrapped, so the
                    // TransitChartDataPoint constructor picks it up as BackColor. The source
                    // series is changed as a side effect.
                    dataPoint.Fill = new SolidColorBrush(seriesColors[i]);
                    i++;
                }
                this.DataPoints.Add(new TransitChartDataPoint(dataPoint));
            }


            // Per-series overrides apply only when the source series carries ExtraParameters.
            if (configurationProperties != null && originalSeries.ExtraParameters != null)
            {
                // A string ExtraParameters is the key into every per-series dictionary below, and
                // each dictionary is optional and checked for null before the lookup.
                if (originalSeries.ExtraParameters is String)
                {
                    String ExtraParameter = originalSeries.ExtraParameters as String;
                    if (configurationProperties.SeriesAxisY != null && configurationProperties.SeriesAxisY.ContainsKey(ExtraParameter))
                    {
                        this.AxisY = configurationProperties.SeriesAxisY[ExtraParameter];
                    }
                    // An explicit per-series marker entry wins over the global flags. For example,
                    // with the global IsMarkerVisible true and SeriesMarker["Sales"] false, both
                    // flags end up false. With that entry true, markers show and value labels
                    // follow the global IsMarkerValueVisible.
                    if (configurationProperties.SeriesMarker != null && configurationProperties.SeriesMarker.ContainsKey(ExtraParameter))
                    {
                        if (configurationProperties.SeriesMarker[ExtraParameter])
                        {
                            this.IsMarkerVisible = true;
                            this.IsMarkerValueVisible = configurationProperties.IsMarkerValueVisible;
                        }
                        else
                        {
                            this.IsMarkerVisible = false;
                            this.IsMarkerValueVisible = false;
                        }

                    }
                    else
                    {
                        // No per-series marker entry, so the chart-wide flags apply unchanged.
                        this.IsMarkerVisible = configurationProperties.IsMarkerVisible;
                        this.IsMarkerValueVisible = configurationProperties.IsMarkerValueVisible;
                    }
                    // The display label may be renamed here, but the SeriesColor lookup further
                    // down still uses the source series' Label, not this replacement.
                    if (configurationProperties.SeriesNameLabel != null && configurationProperties.SeriesNameLabel.ContainsKey(ExtraParameter))
                    {
                        this.Label = configurationProperties.SeriesNameLabel[ExtraParameter];
                    }
                    // The per-series type only changes the conversion at the end of the
                    // constructor, not the pie colouring already done above.
                    if (configurationProperties.SeriesType != null && configurationProperties.SeriesType.ContainsKey(ExtraParameter))
                    {
                        chartType = configurationProperties.SeriesType[ExtraParameter];
                    }

                }
                else // vecchio comportamento
                {
                    // A non-string ExtraParameters is never used as a key, so only the chart-wide
                    // marker flags apply.
                    this.IsMarkerVisible = configurationProperties.IsMarkerVisible;
                    this.IsMarkerValueVisible = configurationProperties.IsMarkerValueVisible;
                }
            }
            // The colour lookup tries the series Name first and then its Label. For example, with
            // Name "S1" missing from SeriesColor and Label "Revenue" present, Fill takes the
            // colour string stored under "Revenue".
            if (configurationProperties != null)
            {
                if (configurationProperties.SeriesColor.ContainsKey(originalSeries.Name))
                {
                    this.Fill = configurationProperties.SeriesColor[originalSeries.Name];
                }
                else if (configurationProperties.SeriesColor.ContainsKey(originalSeries.Label))
                {
                    this.Fill = configurationProperties.SeriesColor[originalSeries.Label];
                }
            }
            // Reached with Fill still null when no dictionary entry matched. Color.ToString yields
            // the #AARRGGBB form.
            if (this.Fill == null)
            {
                this.Fill = defaultFillColor.ToString();
            }
            
            // The converter maps the Infragistics type, possibly replaced per series above, to
            // BoardChartTypeEnum.
            object tempChartType = new EnumChartSeriesTypeConverter().Convert(chartType, typeof(BoardChartTypeEnum), null, System.Globalization.CultureInfo.CurrentCulture);
            // A null or non-enum result falls back to Column, so the unboxing cast below cannot
            // throw.
            if (tempChartType == null || !(tempChartType is BoardChartTypeEnum))
                tempChartType = BoardChartTypeEnum.Column;
            this.ChartType = (BoardChartTypeEnum)tempChartType;      
        }
    }


    /// <summary>
    /// Serializable copy of one data point: its label, its value, its fill as text, and the
    /// grid-cell details when the point carries a BoardDataViewValue.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitChartDataPoint
    {
        [DataMemberAttribute]
        public string Label { get; set; }

        [DataMemberAttribute]
        public double Value { get; set; }

        /// <summary>
        /// Null when the source point had no Fill.
        /// </summary>
        [DataMemberAttribute]
        public string BackColor { get; set; }

        /// <summary>
        /// ColAttribute through UnformattedValue are filled only from a BoardDataViewValue.
        /// Otherwise they keep their defaults, null or 0.
        /// </summary>
        [DataMemberAttribute]
        public SpreadColAttribute ColAttribute { get; set; }

        [DataMemberAttribute]
        public SpreadRowAttribute RowAttribute { get; set; }

        [DataMemberAttribute]
        public int ColumnPosition { get; set; }

        [DataMemberAttribute]
        public int RowPosition { get; set; }

        [DataMemberAttribute]
        public string FormattedValue { get; set; }

        [DataMemberAttribute]
        public Object UnformattedValue { get; set; }

        /// <summary>
        /// Reads the point's Fill after any pie recolouring done by TransitChartSeries, since that
        /// constructor sets the fill before calling this one.
        /// </summary>
        public TransitChartDataPoint(DataPoint dp)
        {
            this.Label = dp.Label;
            this.Value = dp.Value;
            if (dp.Fill != null)
            {
                // A solid brush is stored as its colour string, and any other brush, such as a
                // gradient, is stored as XAML markup from XamlWriter.
                this.BackColor = dp.Fill is SolidColorBrush ? dp.Fill.ToString() : XamlWriter.Save(dp.Fill);
            }
            // The as-cast gives null for any other ExtraParameters type, which skips all the
            // grid-cell copying below.
            BoardDataViewValue bdwv = dp.ExtraParameters as BoardDataViewValue;
            if (bdwv != null)
            {
                this.FormattedValue = bdwv.FormattedValue;
                this.RowPosition = bdwv.RowPosition;
                this.ColumnPosition = bdwv.ColumnPosition;
                this.UnformattedValue = bdwv.UnformattedValue;
                this.RowAttribute = bdwv.RowAttribute;
                this.ColAttribute = bdwv.ColumnAttribute;
            }
        }

    }

    /// <summary>
    /// Chart-level settings in serializable form, where every property is a plain data member with
    /// no logic of its own.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitChartConfigurationProperties : BaseTransitConfigurationProperties
    {
        [DataMemberAttribute]
        public bool MarkerColorBasedOnSeriesColor { get; set; }

        [DataMemberAttribute]
        public bool AlertBasedSeriesColor { get; set; }

        [DataMemberAttribute]
        public String ChartCaption { get; set; }

        [DataMemberAttribute]
        public String Comment { get; set; }

        /// <summary>
        /// Font families, styles and weights are kept as strings, one of each for caption, legend,
        /// marker, X axis, Y axis and secondary Y axis.
        /// </summary>
        [DataMemberAttribute]
        public String CaptionFontFamily { get; set; }

        [DataMemberAttribute]
        public String LegendFontFamily { get; set; }

        [DataMemberAttribute]
        public String MarkerFontFamily { get; set; }

        /// <summary>
        /// Marker number formatting is spread over format, currency, decimal count, thousand
        /// separator, percentage and postfix, and the primary and secondary Y axes each have the
        /// same set.
        /// </summary>
        [DataMemberAttribute]
        public String MarkerFormat { get; set; }

        [DataMemberAttribute]
        public String MarkerCurrency { get; set; }
        [DataMemberAttribute]
        public String AxisXFontFamily { get; set; }

        /// <summary>
        /// Axis angles are strings here, whereas MarkersAngle is a double.
        /// </summary>
        [DataMemberAttribute]
        public String ChartAxisXAngle { get; set; }

        [DataMemberAttribute]
        public String AxisYFontFamily { get; set; }

        [DataMemberAttribute]
        public String AxisYFormat { get; set; }
        
        [DataMemberAttribute]
        public String ChartAxisYAngle { get; set; }
        [DataMemberAttribute]
        public String AxisYCurrency { get; set; }
        [DataMemberAttribute]
        public String SecondaryAxisYFormat { get; set;}
        [DataMemberAttribute]
        public String SecondaryAxisYAngle { get; set; }
        [DataMemberAttribute]
        public String SecondaryAxisYCurrency { get; set;}
        /// <summary>
        /// Chart type in board enum form, the same enum used for each series' ChartType.
        /// </summary>
        [DataMemberAttribute]
        public BoardChartTypeEnum ChartType { get; set; }
        [DataMemberAttribute]
        public String ChartTheme { get; set; }

        [DataMemberAttribute]
        public String SecondaryAxisYFontFamily { get; set; }
        
        [DataMemberAttribute]
        public bool IsCaptionVisible { get; set; }

        [DataMemberAttribute]
        public bool IsLegendVisible { get; set; }

        [DataMemberAttribute]
        public ChartLegendPosition LegendPosition { get; set; }

        [DataMemberAttribute]
        public bool IsMarkerVisible { get; set; }

        [DataMemberAttribute]
        public bool IsMarkerValueVisible { get; set; }

        [DataMemberAttribute]
        public bool MarkerThousandSeparator { get; set; }

        [DataMemberAttribute]
        public bool MarkerPercentage { get; set; }

        [DataMemberAttribute]
        public String MarkerPostfix { get; set; }

        [DataMemberAttribute]
        public double MarkersAngle { get; set; }

        [DataMemberAttribute]
        public bool IsMajorGridLineAxisXVisible { get; set; }

        [DataMemberAttribute]
        public bool IsMajorGridLineAxisYVisible { get; set; }
        
        [DataMemberAttribute]
        public bool AxisYThousandSeparator { get; set; }

        [DataMemberAttribute]
        public bool AxisYPercentage { get; set; }

        [DataMemberAttribute]
        public String AxisYPostfix { get; set; }
        
        [DataMemberAttribute]
        public bool PrimaryAxisXIsVisible { get; set; }

        [DataMemberAttribute]
        public bool PrimaryAxisYIsVisible { get; set; }
        
        [DataMemberAttribute]
        public bool PrimaryAxisYRangeFromZero { get; set; }

        [DataMemberAttribute]
        public bool PrimaryAxisYAutoRange { get; set; }

        [DataMemberAttribute]
        public bool PrimaryAxisYLogarithmic { get; set; }

        [DataMemberAttribute]
        public bool SecondaryAxisYIsVisible { get; set; }

        [DataMemberAttribute]
        public bool SecondaryAxisYRangeFromZero { get; set; }

        [DataMemberAttribute]
        public bool SecondaryAxisYAutoRange { get; set; }

        [DataMemberAttribute]
        public bool SecondaryAxisYLogarithmic { get; set; }

        [DataMemberAttribute]
        public bool SecondaryAxisYIsMajorGridLineVisible { get; set; }


        [DataMemberAttribute]
        public bool SecondaryAxisYThousandSeparator { get; set; }

        [DataMemberAttribute]
        public bool SecondaryAxisYPercentage { get; set; }

        [DataMemberAttribute]
        public String SecondaryAxisYPostfix { get; set; }

        [DataMemberAttribute]
        public bool IsView3D { get; set; }

        /// <summary>
        /// Caption and legend margins appear both as four separate doubles and as a Thickness, each
        /// with its own MarginType.
        /// </summary>
        [DataMemberAttribute]
        public double CaptionMarginLeft { get; set; }

        [DataMemberAttribute]
        public double CaptionMarginTop { get; set; }

        [DataMemberAttribute]
        public double CaptionMarginRight { get; set; }

        [DataMemberAttribute]
        public double CaptionMarginBottom { get; set; }

        [DataMemberAttribute]
        public double LegendMarginLeft { get; set; }

        [DataMemberAttribute]
        public double LegendMarginTop { get; set; }

        [DataMemberAttribute]
        public double LegendMarginRight { get; set; }

        [DataMemberAttribute]
        public double LegendMarginBottom { get; set; }
        
        [DataMemberAttribute]
        public double CaptionFontSize { get; set; }

        [DataMemberAttribute]
        public double LegendFontSize { get; set; }

        [DataMemberAttribute]
        public double PrimaryAxisYUnit { get; set; }

        [DataMemberAttribute]
        public double PrimaryAxisYMinimum { get; set; }

        [DataMemberAttribute]
        public double PrimaryAxisYMaximum { get; set; }

        [DataMemberAttribute]
        public double SecondaryAxisYUnit { get; set; }

        [DataMemberAttribute]
        public double SecondaryAxisYMinimum { get; set; }

        [DataMemberAttribute]
        public double SecondaryAxisYMaximum { get; set; }

        [DataMemberAttribute]
        public double MarkerFontSize { get; set; }

        [DataMemberAttribute]
        public double AxisXFontSize { get; set; }

        [DataMemberAttribute]
        public double AxisYFontSize { get; set; }

        [DataMemberAttribute]
        public double SecondaryAxisYFontSize { get; set; }

        [DataMemberAttribute]
        public double RotationX { get; set; }

        [DataMemberAttribute]
        public double RotationY { get; set; }

        [DataMemberAttribute]
        public double RotationZ { get; set; }

        [DataMemberAttribute]
        public double TraslationZ { get; set; }

        [DataMemberAttribute]
        public int MarkerDecimalNumber { get; set; }
        
        [DataMemberAttribute]
        public int AxisYDecimalNumber { get; set; }

        [DataMemberAttribute]
        public int SecondaryAxisYDecimalNumber { get; set; }

        [DataMemberAttribute]
        public MarginType CaptionMarginType { get; set; }

        [DataMemberAttribute]
        public MarginType LegendMarginType { get; set; }
        
        /// <summary>
        /// Colours are held as strings, like Fill and BackColor in the series and point classes.
        /// </summary>
        [DataMemberAttribute]
        public String CaptionForeground { get; set; }

        [DataMemberAttribute]
        public String LegendForeground { get; set; }

        [DataMemberAttribute]
        public String MarkerForeground { get; set; }

        [DataMemberAttribute]
        public String MarkerBackground { get; set; }

        [DataMemberAttribute]
        public String AxisXForeground { get; set; }

        [DataMemberAttribute]
        public String MajorGridLineAxisXColor { get; set; }

        [DataMemberAttribute]
        public String LineAxisXColor { get; set; }

        [DataMemberAttribute]
        public String AxisYForeground { get; set; }

        [DataMemberAttribute]
        public String MajorGridLineAxisYColor { get; set; }

        [DataMemberAttribute]
        public String LineAxisYColor { get; set; }

        [DataMemberAttribute]
        public String SecondaryAxisYForeground { get; set; }

        [DataMemberAttribute]
        public String SecondaryAxisYMajorGridLineColor { get; set; }

        [DataMemberAttribute]
        public String SecondaryAxisYLineColor { get; set; }

        [DataMemberAttribute]
        public System.Windows.Thickness CaptionMargin { get; set; }

        [DataMemberAttribute]
        public System.Windows.Thickness LegendMargin { get; set; }

        [DataMemberAttribute]
        public System.Windows.Thickness GridAreaMargin { get; set; }

        [DataMemberAttribute]
        public String CaptionFontStyle { get; set; }

        [DataMemberAttribute]
        public String LegendFontStyle { get; set; }

        [DataMemberAttribute]
        public String MarkerFontStyle { get; set; }

        [DataMemberAttribute]
        public String AxisXFontStyle { get; set; }

        [DataMemberAttribute]
        public String AxisYFontStyle { get; set; }

        [DataMemberAttribute]
        public String SecondaryAxisYFontStyle { get; set; }

        [DataMemberAttribute]
        public String CaptionFontWeight { get; set; }

        [DataMemberAttribute]
        public String LegendFontWeight { get; set; }

        [DataMemberAttribute]
        public String MarkerFontWeight { get; set; }

        [DataMemberAttribute]
        public String AxisXFontWeight { get; set; }

        [DataMemberAttribute]
        public String AxisYFontWeight { get; set; }

        [DataMemberAttribute]
        public String SecondaryAxisYFontWeight { get; set; }

        [DataMemberAttribute]
        public MarkerType MarkerStyle { get; set; }

        public TransitChartConfigurationProperties()
            : base()
        {
        }

        /// <summary>
        /// Only forwards p to the base constructor. None of the chart-specific properties declared
        /// in this class are assigned here, so they keep their defaults unless set afterwards.
        /// </summary>
        public TransitChartConfigurationProperties(ChartConfigurationProperties p)
            : base(p)
        {
        }	
    }
}
