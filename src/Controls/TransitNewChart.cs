using BoardSilverlightSharedStructures;
using System;
using System.Collections.Generic;

namespace BoardToolbox.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Telerik.Charting;
    using Telerik.Windows.Controls.ChartView;
    using Telerik.Windows.Controls.Legend;
    using BoardClientLibrary;
    using BoardBaseClasses;
    using BoardUtilities;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Data-contract snapshot of a chart control. CompressedDataTable has no DataMember, so it is
    /// not written out and is null after a reload. The other members are restored only as far as
    /// the saved data holds them. The serializer skips constructors and initializers, so absent
    /// members take type defaults: Guid.Empty, false and null.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class TransitNewChart : TransitToolboxControl, ITransitToolboxControlWithLayout
    {

        /// <summary>
        /// Gets or sets CompressedDataTable
        /// </summary>
        public CompressedDataTable CompressedDataTable { get; set; }

        /// <summary>
        /// Gets or sets ValueBlocksIds
        /// </summary>
        [DataMember]
        public IEnumerable<Guid> ValueBlocksIds { get; set; }

        /// <summary>
        /// Gets or sets SelectedValueBlockId
        /// </summary>
        [DataMember]
        public Guid SelectedValueBlockId { get; set; }

        /// <summary>
        /// Gets or sets ColorBlockId
        /// </summary>
        [DataMember]
        public Guid ColorBlockId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsSingleBlockView
        /// </summary>
        [DataMember]
        public bool IsSingleBlockView { get; set; }

        /// <summary>
        /// Null after a reload when the saved data has no entry for it, since nothing here
        /// initializes it.
        /// </summary>
        [DataMember]
        public List<Guid> CustomSeriesAttributesBlockIds { get; set; }

        /// <summary>
        /// Read-only view of the base ConfigurationProperties. It has no DataMember, so it is not
        /// serialized itself. It throws InvalidCastException if the base holds another properties
        /// type.
        /// </summary>
        public TransitNewChartConfigurationProperties ChartConfigurationProperties
        {
            get
            {
                return (TransitNewChartConfigurationProperties)this.ConfigurationProperties;
            }
        }

        /// <summary>
        /// The second base argument is true only when masterObjectGuid equals the control's own ID.
        /// The chart configuration is converted before the base constructor runs.
        /// </summary>
        public TransitNewChart(NewChartControl originalControl, Guid masterObjectGuid) :
            base(originalControl, masterObjectGuid == originalControl.ID,
                new TransitNewChartConfigurationProperties(originalControl.NewChartConfigurationProperties))
        {

        }
    }

    /// <summary>
    /// Chart settings snapshot covering palette, axes, zoom and pan ranges, grid lines, legend,
    /// title and series attributes. This class assigns nothing itself; the converting constructor
    /// only forwards to the base. Any member not present in the saved data deserializes to its type
    /// default. That means 0 for sizes, angles, steps, zoom bounds and axis minimum and maximum,
    /// the zero value for enums, and null for strings and SeriesAttributes. Code reading a reloaded
    /// snapshot must therefore tolerate a zero font size and a null series array.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class TransitNewChartConfigurationProperties : BaseTransitConfigurationProperties
    {

        /// <summary>
        /// Gets or sets CurrentPalette
        /// </summary>
        [DataMember]
        public ChartPaletteTypes CurrentPalette { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsHorizontal
        /// </summary>
        [DataMember]
        public bool IsHorizontal { get; set; }

        /// <summary>
        /// Gets or sets SelectedChartType
        /// </summary>
        [DataMember]
        public ChartTypes SelectedChartType { get; set; }

        /// <summary>
        /// Gets or sets ChartBackground
        /// </summary>
        [DataMember]
        public string ChartBackground { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether SwitchRowColumn
        /// </summary>
        [DataMember]
        public bool SwitchRowColumn { get; set; }

        /// <summary>
        /// Gets or sets ChartHoverMode
        /// </summary>
        [DataMember]
        public ChartHoverMode ChartHoverMode { get; set; }

        /// <summary>
        /// Gets or sets ChartPointSize
        /// </summary>
        [DataMember]
        public BoardPointSize ChartPointSize { get; set; }

        /// <summary>
        /// Gets or sets ChartSelectionMode
        /// </summary>
        [DataMember]
        public Telerik.Windows.Controls.ChartSelectionMode ChartSelectionMode { get; set; }
        /// <summary>
        /// Gets or sets TrackBallHeaderFontFamily
        /// </summary>
        [DataMember]
        public string TrackBallHeaderFontFamily { get; set; }

        /// <summary>
        /// Gets or sets TrackBallHeaderFontSize
        /// </summary>
        [DataMember]
        public double TrackBallHeaderFontSize { get; set; }

        /// <summary>
        /// Gets or sets TrackBallHeaderFontStyle
        /// </summary>
        [DataMember]
        public string TrackBallHeaderFontStyle { get; set; }

        /// <summary>
        /// Gets or sets TrackBallHeaderFontWeight
        /// </summary>
        [DataMember]
        public string TrackBallHeaderFontWeight { get; set; }

        /// <summary>
        /// Gets or sets TrackBallHeaderForeground
        /// </summary>
        [DataMember]
        public string TrackBallHeaderForeground { get; set; }

        /// <summary>
        /// Gets or sets SeriesAttributes
        /// </summary>
        [DataMember]
        public SeriesAttributes[] SeriesAttributes { get; set; }

        /// <summary>
        /// Gets or sets DefaultSeriesType
        /// </summary>
        [DataMember]
        public SeriesTypes DefaultSeriesType { get; set; }

        /// <summary>
        /// Gets or sets DefaultCombineMode
        /// </summary>
        [DataMember]
        public ChartSeriesCombineMode DefaultCombineMode { get; set; }

        /// <summary>
        /// Gets or sets MarkersFontFamily
        /// </summary>
        [DataMember]
        public string MarkersFontFamily { get; set; }

        /// <summary>
        /// Gets or sets MarkersFontWeight
        /// </summary>
        [DataMember]
        public string MarkersFontWeight { get; set; }

        /// <summary>
        /// Gets or sets MarkersFontStyle
        /// </summary>
        [DataMember]
        public string MarkersFontStyle { get; set; }

        /// <summary>
        /// Gets or sets MarkersFontSize
        /// </summary>
        [DataMember]
        public double MarkersFontSize { get; set; }

        /// <summary>
        /// Gets or sets MarkersForeground
        /// </summary>
        [DataMember]
        public string MarkersForeground { get; set; }

        /// <summary>
        /// Gets or sets MarkersRotationAngle
        /// </summary>
        [DataMember]
        public double MarkersRotationAngle { get; set; }

        /// <summary>
        /// Gets or sets PrimaryXAxisFontFamily
        /// </summary>
        [DataMember]
        public string PrimaryXAxisFontFamily { get; set; }

        /// <summary>
        /// Gets or sets PrimaryXAxisFontStyle
        /// </summary>
        [DataMember]
        public string PrimaryXAxisFontStyle { get; set; }

        /// <summary>
        /// Gets or sets PrimaryXAxisFontWeight
        /// </summary>
        [DataMember]
        public string PrimaryXAxisFontWeight { get; set; }

        /// <summary>
        /// Gets or sets PrimaryXAxisFontSize
        /// </summary>
        [DataMember]
        public double PrimaryXAxisFontSize { get; set; }

        /// <summary>
        /// Gets or sets PrimaryXAxisForeground
        /// </summary>
        [DataMember]
        public string PrimaryXAxisForeground { get; set; }

        /// <summary>
        /// Gets or sets PrimaryXAxisLabelInterval
        /// </summary>
        [DataMember]
        public int PrimaryXAxisLabelInterval { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsPrimaryXAxisVisible
        /// </summary>
        [DataMember]
        public bool IsPrimaryXAxisVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsPrimaryXAxisInverse
        /// </summary>
        [DataMember]
        public bool IsPrimaryXAxisInverse { get; set; }

        /// <summary>
        /// Gets or sets PrimaryXAxisLabelRotationAngle
        /// </summary>
        [DataMember]
        public double PrimaryXAxisLabelRotationAngle { get; set; }

        /// <summary>
        /// Gets or sets PrimaryXAxisLabelFitMode
        /// </summary>
        [DataMember]
        public AxisLabelFitMode PrimaryXAxisLabelFitMode { get; set; }


        /// <summary>
        /// Gets or sets PrimaryYAxisFontFamily
        /// </summary>
        [DataMember]
        public string PrimaryYAxisFontFamily { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisFontStyle
        /// </summary>
        [DataMember]
        public string PrimaryYAxisFontStyle { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisFontWeight
        /// </summary>
        [DataMember]
        public string PrimaryYAxisFontWeight { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisFontSize
        /// </summary>
        [DataMember]
        public double PrimaryYAxisFontSize { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisForeground
        /// </summary>
        [DataMember]
        public string PrimaryYAxisForeground { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsPrimaryYAxisLogarithmic
        /// </summary>
        [DataMember]
        public bool IsPrimaryYAxisLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisLabelFormat
        /// </summary>
        [DataMember]
        public string PrimaryYAxisLabelFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsPrimaryYAxisVisible
        /// </summary>
        [DataMember]
        public bool IsPrimaryYAxisVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsPrimaryYAxisAutorangeEnabled
        /// </summary>
        [DataMember]
        public bool IsPrimaryYAxisAutorangeEnabled { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisMajorStep
        /// </summary>
        [DataMember]
        public double PrimaryYAxisMajorStep { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsPrimaryYAxisInverse
        /// </summary>
        [DataMember]
        public bool IsPrimaryYAxisInverse { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisLabelRotationAngle
        /// </summary>
        [DataMember]
        public double PrimaryYAxisLabelRotationAngle { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisMinimum
        /// </summary>
        [DataMember]
        public double PrimaryYAxisMinimum { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisMaximum
        /// </summary>
        [DataMember]
        public double PrimaryYAxisMaximum { get; set; }

        /// <summary>
        /// Gets or sets PrimaryYAxisLabelFitMode
        /// </summary>
        [DataMember]
        public AxisLabelFitMode PrimaryYAxisLabelFitMode { get; set; }


        /// <summary>
        /// Gets or sets SecondaryYAxisFontFamily
        /// </summary>
        [DataMember]
        public string SecondaryYAxisFontFamily { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisFontStyle
        /// </summary>
        [DataMember]
        public string SecondaryYAxisFontStyle { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisFontWeight
        /// </summary>
        [DataMember]
        public string SecondaryYAxisFontWeight { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisFontSize
        /// </summary>
        [DataMember]
        public double SecondaryYAxisFontSize { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisForeground
        /// </summary>
        [DataMember]
        public string SecondaryYAxisForeground { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsSecondaryYAxisLogarithmic
        /// </summary>
        [DataMember]
        public bool IsSecondaryYAxisLogarithmic { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisLabelFormat
        /// </summary>
        [DataMember]
        public string SecondaryYAxisLabelFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsSecondaryYAxisVisible
        /// </summary>
        [DataMember]
        public bool IsSecondaryYAxisVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsSecondaryYAxisAutorangeEnabled
        /// </summary>
        [DataMember]
        public bool IsSecondaryYAxisAutorangeEnabled { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisMajorStep
        /// </summary>
        [DataMember]
        public double SecondaryYAxisMajorStep { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsSecondaryYAxisInverse
        /// </summary>
        [DataMember]
        public bool IsSecondaryYAxisInverse { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisLabelRotationAngle
        /// </summary>
        [DataMember]
        public double SecondaryYAxisLabelRotationAngle { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisMinimum
        /// </summary>
        [DataMember]
        public double SecondaryYAxisMinimum { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisMaximum
        /// </summary>
        [DataMember]
        public double SecondaryYAxisMaximum { get; set; }

        /// <summary>
        /// Gets or sets SecondaryYAxisLabelFitMode
        /// </summary>
        [DataMember]
        public AxisLabelFitMode SecondaryYAxisLabelFitMode { get; set; }

        /// <summary>
        /// Gets or sets CrosshairVisibility
        /// </summary>
        [DataMember]
        public CrosshairVisibilityTypes CrosshairVisibility { get; set; }

        /// <summary>
        /// Gets or sets TrackBallSnapMode
        /// </summary>
        [DataMember]
        public TrackBallSnapMode TrackBallSnapMode { get; set; }

        /// <summary>
        /// Gets or sets DragMode
        /// </summary>
        [DataMember]
        public DragModeType DragMode { get; set; }

        /// <summary>
        /// Gets or sets ZoomMode
        /// </summary>
        [DataMember]
        public ChartPanZoomMode ZoomMode { get; set; }

        /// <summary>
        /// Gets or sets HorizontalZoomRangeStart
        /// </summary>
        [DataMember]
        public double HorizontalZoomRangeStart { get; set; }

        /// <summary>
        /// Gets or sets HorizontalZoomRangeEnd
        /// </summary>
        [DataMember]
        public double HorizontalZoomRangeEnd { get; set; }

        /// <summary>
        /// Gets or sets VerticalZoomRangeStart
        /// </summary>
        [DataMember]
        public double VerticalZoomRangeStart { get; set; }

        /// <summary>
        /// Gets or sets VerticalZoomRangeEnd
        /// </summary>
        [DataMember]
        public double VerticalZoomRangeEnd { get; set; }

        /// <summary>
        /// Gets or sets PanMode
        /// </summary>
        [DataMember]
        public ChartPanZoomMode PanMode { get; set; }

        /// <summary>
        /// Gets or sets ChartDragMode
        /// </summary>
        [DataMember]
        public ChartDragMode ChartDragMode { get; set; }


        /// <summary>
        /// Gets or sets StripLinesVisibility
        /// </summary>
        [DataMember]
        public GridLineVisibility StripLinesVisibility { get; set; }

        /// <summary>
        /// Gets or sets MajorLinesVisibility
        /// </summary>
        [DataMember]
        public GridLineVisibility MajorLinesVisibility { get; set; }

        /// <summary>
        /// Gets or sets MajorXLinesRenderMode
        /// </summary>
        [DataMember]
        public GridLineRenderMode MajorXLinesRenderMode { get; set; }

        /// <summary>
        /// Gets or sets MajorXLinesDashStyle
        /// </summary>
        [DataMember]
        public string MajorXLinesDashStyle { get; set; }

        /// <summary>
        /// Gets or sets MajorYLinesRenderMode
        /// </summary>
        [DataMember]
        public GridLineRenderMode MajorYLinesRenderMode { get; set; }

        /// <summary>
        /// Gets or sets MajorYLinesDashStyle
        /// </summary>
        [DataMember]
        public string MajorYLinesDashStyle { get; set; }

        /// <summary>
        /// Gets or sets Maximum
        /// </summary>
        [DataMember]
        public double Maximum { get; set; }

        /// <summary>
        /// Gets or sets MajorStep
        /// </summary>
        [DataMember]
        public double MajorStep { get; set; }

        /// <summary>
        /// Gets or sets LabelInterval
        /// </summary>
        [DataMember]
        public int LabelInterval { get; set; }

        /// <summary>
        /// Gets or sets PolarLineVisibility
        /// </summary>
        [DataMember]
        public PolarGridLineVisibility PolarLineVisibility { get; set; }

        /// <summary>
        /// Gets or sets StartAngle
        /// </summary>
        [DataMember]
        public double StartAngle { get; set; }

        /// <summary>
        /// Gets or sets SweepDirection
        /// </summary>
        [DataMember]
        public SweepDirection SweepDirection { get; set; }

        /// <summary>
        /// Gets or sets CategoricalLabelInterval
        /// </summary>
        [DataMember]
        public int CategoricalLabelInterval { get; set; }

        /// <summary>
        /// Gets or sets CategoricalAxisLabelFitMode
        /// </summary>
        [DataMember]
        public AxisLabelFitMode CategoricalAxisLabelFitMode { get; set; }

        /// <summary>
        /// Gets or sets CategoricaAxisLastLabelVisibility
        /// </summary>
        [DataMember]
        public AxisLastLabelVisibility CategoricaAxisLastLabelVisibility { get; set; }

        /// <summary>
        /// Gets or sets PolarLabelInterval
        /// </summary>
        [DataMember]
        public int PolarLabelInterval { get; set; }

        /// <summary>
        /// Gets or sets PolarAxisLabelFitMode
        /// </summary>
        [DataMember]
        public AxisLabelFitMode PolarAxisLabelFitMode { get; set; }

        /// <summary>
        /// Gets or sets PolarAxisLastLabelVisibility
        /// </summary>
        [DataMember]
        public AxisLastLabelVisibility PolarAxisLastLabelVisibility { get; set; }

        /// <summary>
        /// Gets or sets WaterfallMode
        /// </summary>
        [DataMember]
        public WaterfallModeType WaterfallMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsTrackBallBehaviourEnabled
        /// </summary>
        [DataMember]
        public bool IsTrackBallBehaviourEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether TrackBallShowIntersectionPoints
        /// </summary>
        [DataMember]
        public bool TrackBallShowIntersectionPoints { get; set; }

        /// <summary>
        /// Gets or sets PieChartHoverMode
        /// </summary>
        [DataMember]
        public PieChartHoverMode PieChartHoverMode { get; set; }

        /// <summary>
        /// Gets or sets PieChartLabelsDisplayMode
        /// </summary>
        [DataMember]
        public PieChartLabelsDisplayMode PieChartLabelsDisplayMode { get; set; }

        /// <summary>
        /// Gets or sets PieLabelMode
        /// </summary>
        [DataMember]
        public PieLabelModeType PieLabelMode { get; set; }


        // Legend properties
        /// <summary>
        /// Gets or sets LegendPointSize
        /// </summary>
        [DataMember]
        public BoardPointSize LegendPointSize { get; set; }

        /// <summary>
        /// Gets or sets LegendBackground
        /// </summary>
        [DataMember]
        public string LegendBackground { get; set; }

        /// <summary>
        /// Gets or sets LegendForeground
        /// </summary>
        [DataMember]
        public string LegendForeground { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsLegendVisible
        /// </summary>
        [DataMember]
        public bool IsLegendVisible { get; set; }

        /// <summary>
        /// Gets or sets LegendHoverMode
        /// </summary>
        [DataMember]
        public LegendHoverMode LegendHoverMode { get; set; }

        /// <summary>
        /// Gets or sets LegendFontFamily
        /// </summary>
        [DataMember]
        public string LegendFontFamily { get; set; }

        /// <summary>
        /// Gets or sets LegendFontSize
        /// </summary>
        [DataMember]
        public double LegendFontSize { get; set; }

        /// <summary>
        /// Gets or sets LegendFontWeight
        /// </summary>
        [DataMember]
        public string LegendFontWeight { get; set; }

        /// <summary>
        /// Gets or sets LegendFontStyle
        /// </summary>
        [DataMember]
        public string LegendFontStyle { get; set; }

        // Title properties
        /// <summary>
        /// Gets or sets TitlePointSize
        /// </summary>
        [DataMember]
        public BoardPointSize TitlePointSize { get; set; }

        /// <summary>
        /// Gets or sets TitleFontFamily
        /// </summary>
        [DataMember]
        public string TitleFontFamily { get; set; }

        /// <summary>
        /// Gets or sets TitleFontWeight
        /// </summary>
        [DataMember]
        public string TitleFontWeight { get; set; }

        /// <summary>
        /// Gets or sets TitleFontStyle
        /// </summary>
        [DataMember]
        public string TitleFontStyle { get; set; }

        /// <summary>
        /// Gets or sets TitleFontSize
        /// </summary>
        [DataMember]
        public double TitleFontSize { get; set; }

        /// <summary>
        /// Gets or sets TitleForeground
        /// </summary>
        [DataMember]
        public string TitleForeground { get; set; }

        /// <summary>
        /// Gets or sets TitleBackground
        /// </summary>
        [DataMember]
        public string TitleBackground { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsTitleVisible
        /// </summary>
        [DataMember]
        public bool IsTitleVisible { get; set; }

        /// <summary>
        /// Gets or sets TitleTextAlignment
        /// </summary>
        [DataMember]
        public System.Windows.TextAlignment TitleTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets Title
        /// </summary>
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Leaves every member at its default value, as described above.
        /// </summary>
        public TransitNewChartConfigurationProperties()
            : base()
        {
        }

        /// <summary>
        /// Constructor to transform previously serialized NewChartConfigurationProperties to TransitNewChartConfigurationProperties
        /// </summary>
        /// <param name="configurationProperties">TransitNewChartConfigurationProperties to transform into TransitNewChartConfigurationProperties</param>
        public TransitNewChartConfigurationProperties(NewChartConfigurationProperties configurationProperties)
            : base(configurationProperties)
        {
        }

    }

    /// <summary>
    /// Holds a string-to-string table as a single XML string. That way the table is written as one
    /// text member instead of a dictionary. internalData is private but is still serialized,
    /// because it carries DataMember.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class TransitStringStringHashtable
    {
        /// <summary>
        /// Gets or sets internalData
        /// </summary>
        [DataMember]
        private string internalData { get; set; }

        /// <summary>
        /// Encodes every key and value pair as XML. For a table holding key a with value 1,
        /// internalData becomes
        /// &lt;hashtable&gt;&lt;pair&gt;&lt;key&gt;a&lt;/key&gt;&lt;value&gt;1&lt;/value&gt;&lt;/pair&gt;&lt;/hashtable&gt;.
        /// An empty table gives &lt;hashtable /&gt;. Pairs follow the order in which Keys
        /// enumerates them. data must not be null.
        /// </summary>
        public TransitStringStringHashtable(StringStringHashtable data)
        {
            XElement xhashtable = new XElement("hashtable");

            foreach (string key in data.Keys)
            {
                // XElement escapes characters such as < and & in keys and values. A null value
                // produces an empty value element, which reads back as an empty string, not null.
                xhashtable.Add(new XElement("pair",
                      new XElement("key", key),
                      new XElement("value", data[key])
                      ));
            }
            // Written without indentation, so the stored string holds no whitespace other than
            // what the keys and values contain.
            this.internalData = xhashtable.ToString(SaveOptions.DisableFormatting);
        }


    }

    /// <summary>
    /// Background stored as text in three alternative forms: a solid color, a linear gradient or an
    /// image. Which one applies when several are set is not decided here.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class TransitBackgroundDescriptor
    {
        /// <summary>
        /// Gets or sets SolidColor
        /// </summary>
        [DataMember]
        public string SolidColor { get; set; }



        /// <summary>
        /// Gets or sets LinearGradient
        /// </summary>
        [DataMember]
        public string LinearGradient { get; set; }

        /// <summary>
        /// Gets or sets Image
        /// </summary>
        [DataMember]
        public string Image { get; set; }

    };
}
