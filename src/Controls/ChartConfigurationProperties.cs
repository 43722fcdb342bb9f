using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Media;

using BoardUtilities;
using Infragistics.Windows.Chart;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// The settings of a chart control: chart and series types, caption, legend, markers, the
    /// primary and secondary axes and the margins of the plot area and of the legend. Fonts and
    /// brushes are kept twice, as the live object and as the name that is saved with the screen.
    /// </summary>
    [Serializable]
    public class ChartConfigurationProperties : ControlConfigurationProperties
    {
        private static readonly string DefaultCaptionForeground = Brushes.Black.ToString();
        private static readonly string DefaultMarkerForeground = Brushes.Black.ToString();
        private static readonly string DefaultMarkerBackground = Brushes.Transparent.ToString();
        private static readonly string DefaultAxisXForeground = Brushes.Black.ToString();
        private static readonly string DefaultLineAxisXColor = Brushes.Black.ToString();
        private static readonly string DefaultMajorGridLineAxisXColor = Brushes.LightGray.ToString();
        private static readonly string DefaultAxisYForeground = Brushes.Black.ToString();
        private static readonly string DefaultLineAxisYColor = Brushes.Black.ToString();
        private static readonly string DefaultMajorGridLineAxisYColor = Brushes.LightGray.ToString();
        private static readonly string DefaultSecondaryAxisYLineColor = Brushes.Black.ToString();
        private static readonly string DefaultSecondaryAxisYMajorGridLineColor = Brushes.LightGray.ToString();

        #region Chart

        private ChartType _chartType = ChartType.Column;
        /// <summary>
        /// How the series are drawn when no series has its own type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartType ChartType
        {
            get { return _chartType; }
            set
            {
                _chartType = value;
                NotifyPropertyChanged("ChartType");
            }
        }

        private string _chartTheme = "Default";
        /// <summary>
        /// The name of the colour theme of the series.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string ChartTheme
        {
            get { return _chartTheme; }
            set
            {
                _chartTheme = value;
                NotifyPropertyChanged("ChartTheme");
            }
        }

        private bool _isView3D = false;
        /// <summary>
        /// Whether the chart is drawn in three dimensions.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsView3D
        {
            get { return _isView3D; }
            set
            {
                _isView3D = value;
                NotifyPropertyChanged("IsView3D");
            }
        }

        private double _rotationX = 0;
        /// <summary>
        /// Rotation of the three-dimensional chart around the horizontal axis, in degrees.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double RotationX
        {
            get { return _rotationX; }
            set
            {
                _rotationX = value;
                NotifyPropertyChanged("RotationX");
            }
        }

        private double _rotationY = 0;
        /// <summary>
        /// Rotation of the three-dimensional chart around the vertical axis, in degrees.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double RotationY
        {
            get { return _rotationY; }
            set
            {
                _rotationY = value;
                NotifyPropertyChanged("RotationY");
            }
        }

        private double _rotationZ = 0;
        /// <summary>
        /// Rotation of the three-dimensional chart around the depth axis, in degrees.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double RotationZ
        {
            get { return _rotationZ; }
            set
            {
                _rotationZ = value;
                NotifyPropertyChanged("RotationZ");
            }
        }

        private double _traslationZ = 0;
        /// <summary>
        /// Shift of the three-dimensional chart along the depth axis.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double TraslationZ
        {
            get { return _traslationZ; }
            set
            {
                _traslationZ = value;
                NotifyPropertyChanged("TraslationZ");
            }
        }

        #endregion

        #region Caption

        private bool _isCaptionVisible = true;
        /// <summary>
        /// Whether the caption is shown.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsCaptionVisible
        {
            get { return _isCaptionVisible; }
            set
            {
                _isCaptionVisible = value;
                NotifyPropertyChanged("IsCaptionVisible");
            }
        }

        [NonSerialized]
        private object _captionForeground;
        private string _captionForegroundName;
        /// <summary>
        /// Colour of the caption.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush CaptionForeground
        {
            get { return (Brush)GetPropertyValue(ref _captionForeground, typeof(Brush), _captionForegroundName, DefaultCaptionForeground); }
            set { SetPropertyValue(ref _captionForeground, ref _captionForegroundName, value); }
        }

        #endregion

        #region Legend

        private bool _isLegendVisible = true;
        /// <summary>
        /// Whether the legend is shown.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsLegendVisible
        {
            get { return _isLegendVisible; }
            set
            {
                _isLegendVisible = value;
                NotifyPropertyChanged("IsLegendVisible");
            }
        }

        private ChartLegendPosition _legendPosition = ChartLegendPosition.Right;
        /// <summary>
        /// Where the legend is placed.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartLegendPosition LegendPosition
        {
            get { return _legendPosition; }
            set
            {
                _legendPosition = value;
                NotifyPropertyChanged("LegendPosition");
            }
        }

        [NonSerialized]
        private object _legendFontFamily;
        private string _legendFontFamilyName;
        /// <summary>
        /// Font of the legend.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily LegendFontFamily
        {
            get { return (FontFamily)GetPropertyValue(ref _legendFontFamily, typeof(FontFamily), _legendFontFamilyName, "Segoe UI"); }
            set { SetPropertyValue(ref _legendFontFamily, ref _legendFontFamilyName, value); }
        }

        private double _legendFontSize = 11;
        /// <summary>
        /// Font size of the legend.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double LegendFontSize
        {
            get { return _legendFontSize; }
            set
            {
                _legendFontSize = value;
                NotifyPropertyChanged("LegendFontSize");
            }
        }

        [NonSerialized]
        private object _legendFontStyle;
        private string _legendFontStyleName;
        /// <summary>
        /// Font style of the legend.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle LegendFontStyle
        {
            get { return (FontStyle)GetPropertyValue(ref _legendFontStyle, typeof(FontStyle), _legendFontStyleName, "Normal"); }
            set { SetPropertyValue(ref _legendFontStyle, ref _legendFontStyleName, value); }
        }

        [NonSerialized]
        private object _legendFontWeight;
        private string _legendFontWeightName;
        /// <summary>
        /// Font weight of the legend.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight LegendFontWeight
        {
            get { return (FontWeight)GetPropertyValue(ref _legendFontWeight, typeof(FontWeight), _legendFontWeightName, "Normal"); }
            set { SetPropertyValue(ref _legendFontWeight, ref _legendFontWeightName, value); }
        }

        private double _leftLegendWidthDouble = 120;
        /// <summary>
        /// Width of the legend docked on the left.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double LeftLegendWidthDouble
        {
            get { return _leftLegendWidthDouble; }
            set
            {
                _leftLegendWidthDouble = value;
                NotifyPropertyChanged("LeftLegendWidthDouble");
            }
        }

        private double _rightDockedLegendWidthDouble = 120;
        /// <summary>
        /// Width of the legend docked on the right.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double RightDockedLegendWidthDouble
        {
            get { return _rightDockedLegendWidthDouble; }
            set
            {
                _rightDockedLegendWidthDouble = value;
                NotifyPropertyChanged("RightDockedLegendWidthDouble");
            }
        }

        private double _bottomLegendHeightDouble = 60;
        /// <summary>
        /// Height of the legend docked at the bottom.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double BottomLegendHeightDouble
        {
            get { return _bottomLegendHeightDouble; }
            set
            {
                _bottomLegendHeightDouble = value;
                NotifyPropertyChanged("BottomLegendHeightDouble");
            }
        }

        #endregion

        #region Series

        private GenericSerializableHashtable<string, ChartType> _seriesType;
        /// <summary>
        /// The type of each series, by series name, when it differs from the chart's.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GenericSerializableHashtable<string, ChartType> SeriesType
        {
            get { return _seriesType ?? (_seriesType = new GenericSerializableHashtable<string, ChartType>()); }
            set
            {
                _seriesType = value;
                NotifyPropertyChanged("SeriesType");
            }
        }

        private GenericSerializableHashtable<string, bool> _seriesMarker;
        /// <summary>
        /// Whether each series shows its markers, by series name.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GenericSerializableHashtable<string, bool> SeriesMarker
        {
            get { return _seriesMarker ?? (_seriesMarker = new GenericSerializableHashtable<string, bool>()); }
            set
            {
                _seriesMarker = value;
                NotifyPropertyChanged("SeriesMarker");
            }
        }

        private GenericSerializableHashtable<string, string> _seriesColor;
        /// <summary>
        /// The colour each series was given, by series name.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GenericSerializableHashtable<string, string> SeriesColor
        {
            get { return _seriesColor ?? (_seriesColor = new GenericSerializableHashtable<string, string>()); }
            set
            {
                _seriesColor = value;
                NotifyPropertyChanged("SeriesColor");
            }
        }

        private GenericSerializableHashtable<string, string> _seriesNameLabel;
        /// <summary>
        /// The label each series shows, by series name.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GenericSerializableHashtable<string, string> SeriesNameLabel
        {
            get { return _seriesNameLabel ?? (_seriesNameLabel = new GenericSerializableHashtable<string, string>()); }
            set
            {
                _seriesNameLabel = value;
                NotifyPropertyChanged("SeriesNameLabel");
            }
        }

        private GenericSerializableHashtable<string, string> _seriesAxisY;
        /// <summary>
        /// The vertical axis each series is drawn on, by series name.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GenericSerializableHashtable<string, string> SeriesAxisY
        {
            get { return _seriesAxisY ?? (_seriesAxisY = new GenericSerializableHashtable<string, string>()); }
            set
            {
                _seriesAxisY = value;
                NotifyPropertyChanged("SeriesAxisY");
            }
        }

        #endregion

        #region Markers

        private bool _isMarkerVisible = false;
        /// <summary>
        /// Whether the series show markers.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsMarkerVisible
        {
            get { return _isMarkerVisible; }
            set
            {
                _isMarkerVisible = value;
                NotifyPropertyChanged("IsMarkerVisible");
            }
        }

        private bool _isMarkerValueVisible = false;
        /// <summary>
        /// Whether the markers show their values.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsMarkerValueVisible
        {
            get { return _isMarkerValueVisible; }
            set
            {
                _isMarkerValueVisible = value;
                NotifyPropertyChanged("IsMarkerValueVisible");
            }
        }

        private MarkerType _markerStyle = MarkerType.None;
        /// <summary>
        /// The shape of the markers.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MarkerType MarkerStyle
        {
            get { return _markerStyle; }
            set
            {
                _markerStyle = value;
                NotifyPropertyChanged("MarkerStyle");
            }
        }

        private bool _markerColorBasedOnSeriesColor = false;
        /// <summary>
        /// Whether the marker text takes the colour of its series.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool MarkerColorBasedOnSeriesColor
        {
            get { return _markerColorBasedOnSeriesColor; }
            set
            {
                _markerColorBasedOnSeriesColor = value;
                NotifyPropertyChanged("MarkerColorBasedOnSeriesColor");
            }
        }

        [NonSerialized]
        private object _markerForeground;
        private string _markerForegroundName;
        /// <summary>
        /// Colour of the marker text.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush MarkerForeground
        {
            get { return (Brush)GetPropertyValue(ref _markerForeground, typeof(Brush), _markerForegroundName, DefaultMarkerForeground); }
            set { SetPropertyValue(ref _markerForeground, ref _markerForegroundName, value); }
        }

        [NonSerialized]
        private object _markerBackground;
        private string _markerBackgroundName;
        /// <summary>
        /// Fill of the markers.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush MarkerBackground
        {
            get { return (Brush)GetPropertyValue(ref _markerBackground, typeof(Brush), _markerBackgroundName, DefaultMarkerBackground); }
            set { SetPropertyValue(ref _markerBackground, ref _markerBackgroundName, value); }
        }

        [NonSerialized]
        private object _markerFontFamily;
        private string _markerFontFamilyName;
        /// <summary>
        /// Font of the markers.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily MarkerFontFamily
        {
            get { return (FontFamily)GetPropertyValue(ref _markerFontFamily, typeof(FontFamily), _markerFontFamilyName, "Segoe UI"); }
            set { SetPropertyValue(ref _markerFontFamily, ref _markerFontFamilyName, value); }
        }

        private double _markerFontSize = 10;
        /// <summary>
        /// Font size of the markers.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double MarkerFontSize
        {
            get { return _markerFontSize; }
            set
            {
                _markerFontSize = value;
                NotifyPropertyChanged("MarkerFontSize");
            }
        }

        [NonSerialized]
        private object _markerFontStyle;
        private string _markerFontStyleName;
        /// <summary>
        /// Font style of the markers.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle MarkerFontStyle
        {
            get { return (FontStyle)GetPropertyValue(ref _markerFontStyle, typeof(FontStyle), _markerFontStyleName, "Normal"); }
            set { SetPropertyValue(ref _markerFontStyle, ref _markerFontStyleName, value); }
        }

        [NonSerialized]
        private object _markerFontWeight;
        private string _markerFontWeightName;
        /// <summary>
        /// Font weight of the markers.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight MarkerFontWeight
        {
            get { return (FontWeight)GetPropertyValue(ref _markerFontWeight, typeof(FontWeight), _markerFontWeightName, "Normal"); }
            set { SetPropertyValue(ref _markerFontWeight, ref _markerFontWeightName, value); }
        }

        private double _markersAngle = 0;
        /// <summary>
        /// Rotation of the marker values, in degrees.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double MarkersAngle
        {
            get { return _markersAngle; }
            set
            {
                _markersAngle = value;
                NotifyPropertyChanged("MarkersAngle");
            }
        }

        private int _markerDecimalNumber = 0;
        /// <summary>
        /// Decimals of the marker values.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int MarkerDecimalNumber
        {
            get { return _markerDecimalNumber; }
            set
            {
                _markerDecimalNumber = value;
                NotifyPropertyChanged("MarkerDecimalNumber");
                NotifyPropertyChanged("MarkerFormat");
            }
        }

        private bool _markerThousandSeparator = true;
        /// <summary>
        /// Whether the marker values group their thousands.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool MarkerThousandSeparator
        {
            get { return _markerThousandSeparator; }
            set
            {
                _markerThousandSeparator = value;
                NotifyPropertyChanged("MarkerThousandSeparator");
                NotifyPropertyChanged("MarkerFormat");
            }
        }

        private bool _markerPercentage = false;
        /// <summary>
        /// Whether the marker values are shown as percentages.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool MarkerPercentage
        {
            get { return _markerPercentage; }
            set
            {
                _markerPercentage = value;
                NotifyPropertyChanged("MarkerPercentage");
                NotifyPropertyChanged("MarkerFormat");
            }
        }

        private string _markerPostfix = string.Empty;
        /// <summary>
        /// Text after the marker values.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string MarkerPostfix
        {
            get { return _markerPostfix; }
            set
            {
                _markerPostfix = value;
                NotifyPropertyChanged("MarkerPostfix");
                NotifyPropertyChanged("MarkerFormat");
            }
        }

        private string _markerCurrency = string.Empty;
        /// <summary>
        /// Text before the marker values.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string MarkerCurrency
        {
            get { return _markerCurrency; }
            set
            {
                _markerCurrency = value;
                NotifyPropertyChanged("MarkerCurrency");
                NotifyPropertyChanged("MarkerFormat");
            }
        }

        #endregion

        #region Axes

        private bool _primaryAxisXIsVisible = true;
        /// <summary>
        /// Whether the horizontal axis is shown.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool PrimaryAxisXIsVisible
        {
            get { return _primaryAxisXIsVisible; }
            set
            {
                _primaryAxisXIsVisible = value;
                NotifyPropertyChanged("PrimaryAxisXIsVisible");
            }
        }

        private string _chartAxisXAngle = "0";
        /// <summary>
        /// Rotation of the horizontal axis labels, in degrees, as text.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string ChartAxisXAngle
        {
            get { return _chartAxisXAngle; }
            set
            {
                _chartAxisXAngle = value;
                NotifyPropertyChanged("ChartAxisXAngle");
            }
        }

        [NonSerialized]
        private object _axisXForeground;
        private string _axisXForegroundName;
        /// <summary>
        /// Colour of the horizontal axis labels.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush AxisXForeground
        {
            get { return (Brush)GetPropertyValue(ref _axisXForeground, typeof(Brush), _axisXForegroundName, DefaultAxisXForeground); }
            set { SetPropertyValue(ref _axisXForeground, ref _axisXForegroundName, value); }
        }

        [NonSerialized]
        private object _lineAxisXColor;
        private string _lineAxisXColorName;
        /// <summary>
        /// Colour of the horizontal axis line.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush LineAxisXColor
        {
            get { return (Brush)GetPropertyValue(ref _lineAxisXColor, typeof(Brush), _lineAxisXColorName, DefaultLineAxisXColor); }
            set { SetPropertyValue(ref _lineAxisXColor, ref _lineAxisXColorName, value); }
        }

        private bool _isMajorGridLineAxisXVisible = false;
        /// <summary>
        /// Whether the horizontal axis draws its grid lines.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsMajorGridLineAxisXVisible
        {
            get { return _isMajorGridLineAxisXVisible; }
            set
            {
                _isMajorGridLineAxisXVisible = value;
                NotifyPropertyChanged("IsMajorGridLineAxisXVisible");
            }
        }

        [NonSerialized]
        private object _majorGridLineAxisXColor;
        private string _majorGridLineAxisXColorName;
        /// <summary>
        /// Colour of the grid lines of the horizontal axis.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush MajorGridLineAxisXColor
        {
            get { return (Brush)GetPropertyValue(ref _majorGridLineAxisXColor, typeof(Brush), _majorGridLineAxisXColorName, DefaultMajorGridLineAxisXColor); }
            set { SetPropertyValue(ref _majorGridLineAxisXColor, ref _majorGridLineAxisXColorName, value); }
        }

        private bool _primaryAxisYIsVisible = true;
        /// <summary>
        /// Whether the vertical axis is shown.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool PrimaryAxisYIsVisible
        {
            get { return _primaryAxisYIsVisible; }
            set
            {
                _primaryAxisYIsVisible = value;
                NotifyPropertyChanged("PrimaryAxisYIsVisible");
            }
        }

        private string _chartAxisYAngle = "0";
        /// <summary>
        /// Rotation of the vertical axis labels, in degrees, as text.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string ChartAxisYAngle
        {
            get { return _chartAxisYAngle; }
            set
            {
                _chartAxisYAngle = value;
                NotifyPropertyChanged("ChartAxisYAngle");
            }
        }

        [NonSerialized]
        private object _axisYForeground;
        private string _axisYForegroundName;
        /// <summary>
        /// Colour of the vertical axis labels.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush AxisYForeground
        {
            get { return (Brush)GetPropertyValue(ref _axisYForeground, typeof(Brush), _axisYForegroundName, DefaultAxisYForeground); }
            set { SetPropertyValue(ref _axisYForeground, ref _axisYForegroundName, value); }
        }

        [NonSerialized]
        private object _lineAxisYColor;
        private string _lineAxisYColorName;
        /// <summary>
        /// Colour of the vertical axis line.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush LineAxisYColor
        {
            get { return (Brush)GetPropertyValue(ref _lineAxisYColor, typeof(Brush), _lineAxisYColorName, DefaultLineAxisYColor); }
            set { SetPropertyValue(ref _lineAxisYColor, ref _lineAxisYColorName, value); }
        }

        private bool _isMajorGridLineAxisYVisible = true;
        /// <summary>
        /// Whether the vertical axis draws its grid lines.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsMajorGridLineAxisYVisible
        {
            get { return _isMajorGridLineAxisYVisible; }
            set
            {
                _isMajorGridLineAxisYVisible = value;
                NotifyPropertyChanged("IsMajorGridLineAxisYVisible");
            }
        }

        [NonSerialized]
        private object _majorGridLineAxisYColor;
        private string _majorGridLineAxisYColorName;
        /// <summary>
        /// Colour of the grid lines of the vertical axis.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush MajorGridLineAxisYColor
        {
            get { return (Brush)GetPropertyValue(ref _majorGridLineAxisYColor, typeof(Brush), _majorGridLineAxisYColorName, DefaultMajorGridLineAxisYColor); }
            set { SetPropertyValue(ref _majorGridLineAxisYColor, ref _majorGridLineAxisYColorName, value); }
        }

        private bool _primaryAxisYAutoRange = true;
        /// <summary>
        /// Whether the vertical axis takes its range from the values.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool PrimaryAxisYAutoRange
        {
            get { return _primaryAxisYAutoRange; }
            set
            {
                _primaryAxisYAutoRange = value;
                NotifyPropertyChanged("PrimaryAxisYAutoRange");
            }
        }

        private bool _primaryAxisYRangeFromZero = false;
        /// <summary>
        /// Whether the range of the vertical axis starts at zero.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool PrimaryAxisYRangeFromZero
        {
            get { return _primaryAxisYRangeFromZero; }
            set
            {
                _primaryAxisYRangeFromZero = value;
                NotifyPropertyChanged("PrimaryAxisYRangeFromZero");
            }
        }

        private double _primaryAxisYMinimum = 0;
        /// <summary>
        /// Lowest value of the vertical axis when its range is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double PrimaryAxisYMinimum
        {
            get { return _primaryAxisYMinimum; }
            set
            {
                _primaryAxisYMinimum = value;
                NotifyPropertyChanged("PrimaryAxisYMinimum");
            }
        }

        private double _primaryAxisYMaximum = 100;
        /// <summary>
        /// Highest value of the vertical axis when its range is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double PrimaryAxisYMaximum
        {
            get { return _primaryAxisYMaximum; }
            set
            {
                _primaryAxisYMaximum = value;
                NotifyPropertyChanged("PrimaryAxisYMaximum");
            }
        }

        private double _primaryAxisYUnit = 0;
        /// <summary>
        /// Step between the labels of the vertical axis; zero lets the chart choose.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double PrimaryAxisYUnit
        {
            get { return _primaryAxisYUnit; }
            set
            {
                _primaryAxisYUnit = value;
                NotifyPropertyChanged("PrimaryAxisYUnit");
            }
        }

        private bool _primaryAxisYLogarithmic = false;
        /// <summary>
        /// Whether the vertical axis is logarithmic.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool PrimaryAxisYLogarithmic
        {
            get { return _primaryAxisYLogarithmic; }
            set
            {
                _primaryAxisYLogarithmic = value;
                NotifyPropertyChanged("PrimaryAxisYLogarithmic");
            }
        }

        private int _axisYDecimalNumber = 0;
        /// <summary>
        /// Decimals of the vertical axis labels.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int AxisYDecimalNumber
        {
            get { return _axisYDecimalNumber; }
            set
            {
                _axisYDecimalNumber = value;
                NotifyPropertyChanged("AxisYDecimalNumber");
            }
        }

        private bool _axisYThousandSeparator = true;
        /// <summary>
        /// Whether the vertical axis labels group their thousands.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool AxisYThousandSeparator
        {
            get { return _axisYThousandSeparator; }
            set
            {
                _axisYThousandSeparator = value;
                NotifyPropertyChanged("AxisYThousandSeparator");
            }
        }

        private bool _axisYPercentage = false;
        /// <summary>
        /// Whether the vertical axis labels are percentages.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool AxisYPercentage
        {
            get { return _axisYPercentage; }
            set
            {
                _axisYPercentage = value;
                NotifyPropertyChanged("AxisYPercentage");
            }
        }

        private string _axisYPostfix = string.Empty;
        /// <summary>
        /// Text after the vertical axis labels.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string AxisYPostfix
        {
            get { return _axisYPostfix; }
            set
            {
                _axisYPostfix = value;
                NotifyPropertyChanged("AxisYPostfix");
            }
        }

        private string _axisYCurrency = string.Empty;
        /// <summary>
        /// Text before the vertical axis labels.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string AxisYCurrency
        {
            get { return _axisYCurrency; }
            set
            {
                _axisYCurrency = value;
                NotifyPropertyChanged("AxisYCurrency");
            }
        }

        private bool _secondaryAxisYIsVisible = false;
        /// <summary>
        /// Whether the secondary vertical axis is shown.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool SecondaryAxisYIsVisible
        {
            get { return _secondaryAxisYIsVisible; }
            set
            {
                _secondaryAxisYIsVisible = value;
                NotifyPropertyChanged("SecondaryAxisYIsVisible");
            }
        }

        private string _secondaryAxisYAngle = "0";
        /// <summary>
        /// Rotation of the secondary axis labels, in degrees, as text.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string SecondaryAxisYAngle
        {
            get { return _secondaryAxisYAngle; }
            set
            {
                _secondaryAxisYAngle = value;
                NotifyPropertyChanged("SecondaryAxisYAngle");
            }
        }

        [NonSerialized]
        private object _secondaryAxisYLineColor;
        private string _secondaryAxisYLineColorName;
        /// <summary>
        /// Colour of the secondary axis line.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush SecondaryAxisYLineColor
        {
            get { return (Brush)GetPropertyValue(ref _secondaryAxisYLineColor, typeof(Brush), _secondaryAxisYLineColorName, DefaultSecondaryAxisYLineColor); }
            set { SetPropertyValue(ref _secondaryAxisYLineColor, ref _secondaryAxisYLineColorName, value); }
        }

        private bool _secondaryAxisYIsMajorGridLineVisible = false;
        /// <summary>
        /// Whether the secondary axis draws its grid lines.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool SecondaryAxisYIsMajorGridLineVisible
        {
            get { return _secondaryAxisYIsMajorGridLineVisible; }
            set
            {
                _secondaryAxisYIsMajorGridLineVisible = value;
                NotifyPropertyChanged("SecondaryAxisYIsMajorGridLineVisible");
            }
        }

        [NonSerialized]
        private object _secondaryAxisYMajorGridLineColor;
        private string _secondaryAxisYMajorGridLineColorName;
        /// <summary>
        /// Colour of the grid lines of the secondary axis.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush SecondaryAxisYMajorGridLineColor
        {
            get { return (Brush)GetPropertyValue(ref _secondaryAxisYMajorGridLineColor, typeof(Brush), _secondaryAxisYMajorGridLineColorName, DefaultSecondaryAxisYMajorGridLineColor); }
            set { SetPropertyValue(ref _secondaryAxisYMajorGridLineColor, ref _secondaryAxisYMajorGridLineColorName, value); }
        }

        private bool _secondaryAxisYAutoRange = true;
        /// <summary>
        /// Whether the secondary axis takes its range from the values.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool SecondaryAxisYAutoRange
        {
            get { return _secondaryAxisYAutoRange; }
            set
            {
                _secondaryAxisYAutoRange = value;
                NotifyPropertyChanged("SecondaryAxisYAutoRange");
            }
        }

        private bool _secondaryAxisYRangeFromZero = false;
        /// <summary>
        /// Whether the range of the secondary axis starts at zero.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool SecondaryAxisYRangeFromZero
        {
            get { return _secondaryAxisYRangeFromZero; }
            set
            {
                _secondaryAxisYRangeFromZero = value;
                NotifyPropertyChanged("SecondaryAxisYRangeFromZero");
            }
        }

        private double _secondaryAxisYMinimum = 0;
        /// <summary>
        /// Lowest value of the secondary axis when its range is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double SecondaryAxisYMinimum
        {
            get { return _secondaryAxisYMinimum; }
            set
            {
                _secondaryAxisYMinimum = value;
                NotifyPropertyChanged("SecondaryAxisYMinimum");
            }
        }

        private double _secondaryAxisYMaximum = 100;
        /// <summary>
        /// Highest value of the secondary axis when its range is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double SecondaryAxisYMaximum
        {
            get { return _secondaryAxisYMaximum; }
            set
            {
                _secondaryAxisYMaximum = value;
                NotifyPropertyChanged("SecondaryAxisYMaximum");
            }
        }

        private double _secondaryAxisYUnit = 0;
        /// <summary>
        /// Step between the labels of the secondary axis; zero lets the chart choose.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double SecondaryAxisYUnit
        {
            get { return _secondaryAxisYUnit; }
            set
            {
                _secondaryAxisYUnit = value;
                NotifyPropertyChanged("SecondaryAxisYUnit");
            }
        }

        private bool _secondaryAxisYLogarithmic = false;
        /// <summary>
        /// Whether the secondary axis is logarithmic.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool SecondaryAxisYLogarithmic
        {
            get { return _secondaryAxisYLogarithmic; }
            set
            {
                _secondaryAxisYLogarithmic = value;
                NotifyPropertyChanged("SecondaryAxisYLogarithmic");
            }
        }

        private int _secondaryAxisYDecimalNumber = 0;
        /// <summary>
        /// Decimals of the secondary axis labels.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int SecondaryAxisYDecimalNumber
        {
            get { return _secondaryAxisYDecimalNumber; }
            set
            {
                _secondaryAxisYDecimalNumber = value;
                NotifyPropertyChanged("SecondaryAxisYDecimalNumber");
            }
        }

        private bool _secondaryAxisYThousandSeparator = true;
        /// <summary>
        /// Whether the secondary axis labels group their thousands.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool SecondaryAxisYThousandSeparator
        {
            get { return _secondaryAxisYThousandSeparator; }
            set
            {
                _secondaryAxisYThousandSeparator = value;
                NotifyPropertyChanged("SecondaryAxisYThousandSeparator");
            }
        }

        private bool _secondaryAxisYPercentage = false;
        /// <summary>
        /// Whether the secondary axis labels are percentages.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool SecondaryAxisYPercentage
        {
            get { return _secondaryAxisYPercentage; }
            set
            {
                _secondaryAxisYPercentage = value;
                NotifyPropertyChanged("SecondaryAxisYPercentage");
            }
        }

        private string _secondaryAxisYPostfix = string.Empty;
        /// <summary>
        /// Text after the secondary axis labels.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string SecondaryAxisYPostfix
        {
            get { return _secondaryAxisYPostfix; }
            set
            {
                _secondaryAxisYPostfix = value;
                NotifyPropertyChanged("SecondaryAxisYPostfix");
            }
        }

        private string _secondaryAxisYCurrency = string.Empty;
        /// <summary>
        /// Text before the secondary axis labels.
        /// </summary>
        [IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string SecondaryAxisYCurrency
        {
            get { return _secondaryAxisYCurrency; }
            set
            {
                _secondaryAxisYCurrency = value;
                NotifyPropertyChanged("SecondaryAxisYCurrency");
            }
        }

        #endregion

        #region Margins

        private double _gridAreaMarginLeft = 0;
        /// <summary>
        /// Left margin of the plot area.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double GridAreaMarginLeft
        {
            get { return _gridAreaMarginLeft; }
            set
            {
                _gridAreaMarginLeft = value;
                NotifyPropertyChanged("GridAreaMarginLeft");
                NotifyPropertyChanged("GridAreaMargin");
            }
        }

        private double _gridAreaMarginTop = 0;
        /// <summary>
        /// Top margin of the plot area.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double GridAreaMarginTop
        {
            get { return _gridAreaMarginTop; }
            set
            {
                _gridAreaMarginTop = value;
                NotifyPropertyChanged("GridAreaMarginTop");
                NotifyPropertyChanged("GridAreaMargin");
            }
        }

        private double _gridAreaMarginRight = 0;
        /// <summary>
        /// Right margin of the plot area.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double GridAreaMarginRight
        {
            get { return _gridAreaMarginRight; }
            set
            {
                _gridAreaMarginRight = value;
                NotifyPropertyChanged("GridAreaMarginRight");
                NotifyPropertyChanged("GridAreaMargin");
            }
        }

        private double _gridAreaMarginBottom = 0;
        /// <summary>
        /// Bottom margin of the plot area.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double GridAreaMarginBottom
        {
            get { return _gridAreaMarginBottom; }
            set
            {
                _gridAreaMarginBottom = value;
                NotifyPropertyChanged("GridAreaMarginBottom");
                NotifyPropertyChanged("GridAreaMargin");
            }
        }

        private MarginType _gridAreaMarginType = MarginType.Pixel;
        /// <summary>
        /// Whether the margins of the plot area are pixels or percentages of the chart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MarginType GridAreaMarginType
        {
            get { return _gridAreaMarginType; }
            set
            {
                _gridAreaMarginType = value;
                NotifyPropertyChanged("GridAreaMarginType");
            }
        }

        private double _legendMarginLeft = 0;
        /// <summary>
        /// Left margin of the legend.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double LegendMarginLeft
        {
            get { return _legendMarginLeft; }
            set
            {
                _legendMarginLeft = value;
                NotifyPropertyChanged("LegendMarginLeft");
                NotifyPropertyChanged("LegendMargin");
            }
        }

        private double _legendMarginTop = 0;
        /// <summary>
        /// Top margin of the legend.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double LegendMarginTop
        {
            get { return _legendMarginTop; }
            set
            {
                _legendMarginTop = value;
                NotifyPropertyChanged("LegendMarginTop");
                NotifyPropertyChanged("LegendMargin");
            }
        }

        private double _legendMarginRight = 0;
        /// <summary>
        /// Right margin of the legend.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double LegendMarginRight
        {
            get { return _legendMarginRight; }
            set
            {
                _legendMarginRight = value;
                NotifyPropertyChanged("LegendMarginRight");
                NotifyPropertyChanged("LegendMargin");
            }
        }

        private double _legendMarginBottom = 0;
        /// <summary>
        /// Bottom margin of the legend.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double LegendMarginBottom
        {
            get { return _legendMarginBottom; }
            set
            {
                _legendMarginBottom = value;
                NotifyPropertyChanged("LegendMarginBottom");
                NotifyPropertyChanged("LegendMargin");
            }
        }

        private MarginType _legendMarginType = MarginType.Pixel;
        /// <summary>
        /// Whether the margins of the legend are pixels or percentages of the chart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MarginType LegendMarginType
        {
            get { return _legendMarginType; }
            set
            {
                _legendMarginType = value;
                NotifyPropertyChanged("LegendMarginType");
            }
        }

        #endregion

        #region Derived settings

        /// <summary>
        /// Margins of the plot area, from the four margins above.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Thickness GridAreaMargin
        {
            get { return new Thickness(GridAreaMarginLeft, GridAreaMarginTop, GridAreaMarginRight, GridAreaMarginBottom); }
        }

        /// <summary>
        /// Margins of the legend, from the four margins above.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Thickness LegendMargin
        {
            get { return new Thickness(LegendMarginLeft, LegendMarginTop, LegendMarginRight, LegendMarginBottom); }
        }

        /// <summary>
        /// The format of the marker values, made of the marker settings: prefix, decimals,
        /// thousands separator, percentage and postfix. For example, 2 decimals with separator and
        /// the postfix " EUR" give "{Value:#,##0.00} EUR".
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MarkerFormat
        {
            get
            {
                var format = new StringBuilder();
                format.Append(MarkerCurrency);
                format.Append("{Value:");
                format.Append(MarkerThousandSeparator ? "#,##0" : "0");
                if (MarkerDecimalNumber > 0)
                {
                    format.Append('.');
                    format.Append('0', MarkerDecimalNumber);
                }
                if (MarkerPercentage)
                {
                    format.Append('%');
                }
                format.Append('}');
                format.Append(MarkerPostfix);
                return format.ToString();
            }
        }

        #endregion
    }
}
