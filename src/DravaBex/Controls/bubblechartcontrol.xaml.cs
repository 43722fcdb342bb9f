/*
 * Draws a two-dimensional bubble chart on WPF canvases from the points in data, with dashed grid
 * lines, two movable axis lines, a caption and a legend, all styled through bindings to
 * ConfigurationProperties. DrawBubbles is the central path: it computes the padded data range with
 * CalculateMax, rebuilds the axes and a grid of at most four cluster centres when resizing, then
 * adds or removes cluster bubbles and real bubbles according to each point's MustBeDrawn and Drawn
 * flags. The tool chosen through Tool decides what the mouse does: select points, draw a rubber
 * band or pan. The wheel zooms through one translate-then-scale transform shared by both canvases.
 * The keepedChart and keeping flags decide which points set the range after a Keep. ResetToDefault
 * must run to give the control its owning BubbleChart3DControl before bubble sizes can be
 * computed.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using ActiproSoftware.Windows.Controls;

using BoardBaseClasses;

using BoardClientLibrary;
using BoardClientLibrary.Utilities;

using BoardSharedStructures;



using BoardUtilities;
using BoardUtilities.Globalization;
using BoardToolbox.Controls;

#endregion

// ReSharper disable CheckNamespace
namespace DravaBex.Controls
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Interaction logic for BubbleChartControl.xaml
    /// </summary>
    public partial class BubbleChartControl : INotifyPropertyChanged
    {

        /// <summary>
        /// Owning chart window, held through the WeakReference that ResetToDefault stores, so this
        /// control does not keep it alive. m_Control is null until ResetToDefault runs, and Target
        /// becomes null once the window is collected. CalculateBubbleSize, the toolbar handlers and
        /// Selection all reach the window through this property.
        /// </summary>
        private BubbleChart3DControl MainControl
        {
            get { return (BubbleChart3DControl)m_Control.Target; }
        }

        /// <summary>
        /// Identifies the <see cref="ConfigurationProperties"/> dependency property.
        /// </summary>
        private static DependencyProperty ConfigurationPropertiesProperty =
            DependencyProperty.Register("ConfigurationProperties", typeof(BubbleChart3DConfigurationProperties), typeof(BubbleChartControl),
                                        new PropertyMetadata(null, ConfigurationPropertiesChanged));
        
        /// <summary>
        /// Holds the chart input. The constructor assigns a new BubbleData, so the drawing code has
        /// an object to read even before real data arrives. There is no change callback, so
        /// assigning new data draws nothing by itself; a redraw needs a later call such as
        /// ForceReDrawBubbles.
        /// </summary>
        private static DependencyProperty DataProperty =
            DependencyProperty.Register("data", typeof(BubbleData), typeof(BubbleChartControl));

        /// <summary>
        /// Changing this runs IsShowingClustersChanged, which flips MustBeDrawn on the clusters and
        /// redraws. The constructor sets it to false before InitializeComponent, while that
        /// callback still returns early because IsInitialized is false.
        /// </summary>
        private static DependencyProperty IsShowingClustersProperty =
            DependencyProperty.Register("IsShowingCluster", typeof(Boolean), typeof(BubbleChartControl),
            new PropertyMetadata(true, IsShowingClustersChanged));

        /// <summary>
        /// Changing this runs IsClusterizedChanged, which may ask for confirmation on large data
        /// and then also sets IsShowingClusters, so one toggle here can cause two redraws.
        /// </summary>
        private static DependencyProperty IsClusterizedProperty =
            DependencyProperty.Register("IsClusterized", typeof(Boolean), typeof(BubbleChartControl),
            new PropertyMetadata(true, IsClusterizedChanged));

        private static DependencyProperty IsToolbarVisibleProperty =
            DependencyProperty.Register("IsToolbarVisible", typeof(Visibility), typeof(BubbleChartControl),
            new PropertyMetadata());

        private static DependencyProperty BubbleChartCaptionProperty =
            DependencyProperty.Register("BubbleChartCaption", typeof(string), typeof(BubbleChartControl),
            new PropertyMetadata());

        private static DependencyProperty OriginalSelectProperty =
            DependencyProperty.Register("OriginalSelect", typeof(ClientFilters), typeof(BubbleChartControl),
            new PropertyMetadata());

        public ClientFilters OriginalSelect
        {
            get { return (ClientFilters)GetValue(OriginalSelectProperty); }
            set { SetValue(OriginalSelectProperty, value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Xml.Serialization.XmlIgnore]
        public BubbleData data
        {
            get { return (BubbleData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsShowingClusters
        {
            get { return (bool)GetValue(IsShowingClustersProperty); }
            set { SetValue(IsShowingClustersProperty, value); }
        }

        /// <summary>
        /// Gets or sets the 3D Plot Configuration.
        /// </summary>
        /// <value>The 3D Plot Configuration.</value>
        [System.Xml.Serialization.XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BubbleChart3DConfigurationProperties ConfigurationProperties
        {
            // Lazily creates a default configuration on first read. Storing it through the setter
            // raises ConfigurationPropertiesChanged, which hooks newVal_PropertyChanged, so even
            // this default object updates the axes when AxisXValue or AxisYValue changes. Every
            // binding path beginning with ConfigurationProperties therefore resolves to a real
            // object.
            get
            {
                if (GetValue(ConfigurationPropertiesProperty) == null) ConfigurationProperties = new BubbleChart3DConfigurationProperties();

                return (BubbleChart3DConfigurationProperties)GetValue(ConfigurationPropertiesProperty);
            }
            set { SetValue(ConfigurationPropertiesProperty, value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Xml.Serialization.XmlIgnore]
        public string BubbleChartCaption
        {
            // A null caption is replaced by an empty string and stored, so the Caption content
            // binding never receives null.
            get
            {
                if (GetValue(BubbleChartCaptionProperty) == null) BubbleChartCaption = string.Empty;
                return (string)GetValue(BubbleChartCaptionProperty);
            }
            set { SetValue(BubbleChartCaptionProperty, value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsClusterized
        {
            get { return (bool)GetValue(IsClusterizedProperty); }
            set { SetValue(IsClusterizedProperty, value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Xml.Serialization.XmlIgnore]
        public SelectedTool Tool
        {
            // Plain field rather than a dependency property, so NotifyPropertyChanged is what lets
            // bindings see a change. The canvas handlers read it on every press, move and release,
            // so switching tools in the middle of a drag changes which release path runs.
            get { return m_SelectedTool; }
            set { m_SelectedTool = value; NotifyPropertyChanged("Tool"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Xml.Serialization.XmlIgnore]
        public Visibility IsToolbarVisible
        {
            get { return (Visibility)GetValue(IsToolbarVisibleProperty); }
            set { SetValue(IsToolbarVisibleProperty, value); }
        }
        
        [System.Xml.Serialization.XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush AxisXColor
        {
            // Writes straight through to the configuration object, whose LineAxisXColor also feeds
            // the xAxis stroke binding set up during initialisation.
            get { return ConfigurationProperties.LineAxisXColor; }
            set { ConfigurationProperties.LineAxisXColor = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush AxisYColor
        {
            get { return ConfigurationProperties.LineAxisYColor; }
            set { ConfigurationProperties.LineAxisYColor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Xml.Serialization.XmlIgnore]
        public double ZoomMaxValue
        {
            // Upper bound for zoomValue in ChartAreaCanvas_MouseWheel; the default of 10 allows
            // tenfold magnification. If it is set below the current zoomValue, zooming in stops at
            // once and the next zoom-out step clamps zoomValue to it.
            get { return _zoomMax; }
            set { _zoomMax = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Xml.Serialization.XmlIgnore]
        public double ZoomIncrement
        {
            // Amount added or removed per wheel event, whatever the size of its Delta. With the
            // defaults, going from 1 to 10 takes 18 notches: (10 - 1) / 0.5.
            get { return _zoomIncrement; }
            set { _zoomIncrement = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LabelX
        {
            get
            {
                // xLabel only exists after the Initialized handler has run, so reading or writing
                // LabelX before then dereferences null.
                return (string)xLabel.Content;
            }
            set
            {
                xLabel.Content = value;
                // The x label is right-aligned by its own width, so a text change needs
                // ReDrawAxesLabels to recompute its margin.
                ReDrawAxesLabels();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Xml.Serialization.XmlIgnore]
        public string LabelY
        {
            get
            {
                return (string)yLabel.Content;
            }
            set
            {
                // Same as LabelX: the y label's position is recomputed after its text changes.
                yLabel.Content = value;
                ReDrawAxesLabels();
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double AxisXValueRescaled
        {
            // Canvas Y offset, from the top, of the horizontal axis line for the configured
            // AxisXValue: the distance below the padded yMax, scaled to the canvas height. With
            // yMin -5, yMax 105, AxisXValue 50 and height 440, the result is (105 - 50) / 110 *
            // 440 = 220. A value that does not parse with the current culture puts the line at
            // mid-height. Each read recomputes the whole data range.
            get
            {
                double axisXvalue;
                if (Double.TryParse(ConfigurationProperties.AxisXValue, out axisXvalue))
                {
                    double xMax = Double.NegativeInfinity;
                    double xMin = Double.PositiveInfinity;
                    double yMax = Double.NegativeInfinity;
                    double yMin = Double.PositiveInfinity;
                    CalculateMax(out xMax, out yMax, out xMin, out yMin);
                    return rescale(yMax - axisXvalue, yMax - yMin, ChartAreaCanvas.ActualHeight);
                }
                return ChartAreaCanvas.ActualHeight / 2;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Xml.Serialization.XmlIgnore]
        public double AxisYValueRescaled
        {
            // Canvas X offset of the vertical axis line: AxisYValue's distance from the padded
            // xMin, scaled to the canvas width. With xMin 0, xMax 200, AxisYValue 50 and width
            // 800, the result is 200. Bindings read this value, and ReDrawAxesLabels reads it more
            // than once per call, and each read rescans all points.
            get
            {
                double axisYvalue;
                if (Double.TryParse(ConfigurationProperties.AxisYValue, out axisYvalue))
                {
                    double xMax = Double.NegativeInfinity;
                    double xMin = Double.PositiveInfinity;
                    double yMax = Double.NegativeInfinity;
                    double yMin = Double.PositiveInfinity;
                    CalculateMax(out xMax, out yMax, out xMin, out yMin);
                    return rescale(axisYvalue - xMin, xMax - xMin, ChartAreaCanvas.ActualWidth);
                }
                return ChartAreaCanvas.ActualWidth / 2;
            }
        }

        /// <summary>
        /// The int passed is the TriPoint's ID.Id, taken by the right-click and double-click bubble
        /// handlers.
        /// </summary>
        public delegate void DrillDownHandler(int rowPosition);
        public event DrillDownHandler ConfigureDrilldown;
        public event DrillDownHandler OpenDrilldown;

        /// <summary>
        /// Raised by a double left click on a real bubble; the null check covers the case with no
        /// subscribers.
        /// </summary>
        protected void OnOpenDrilldown(int rowPosition)
        {
            if (OpenDrilldown != null)
            {
                OpenDrilldown(rowPosition);
            }
        }

        /// <summary>
        /// Raised when the right button is released over a real bubble.
        /// </summary>
        protected void OnConfigureDrilldown(int rowPosition)
        {
            if (ConfigureDrilldown != null)
            {
                ConfigureDrilldown(rowPosition);
            }
        }

        #region Private Properties
        /// <summary>
        /// Current magnification, shared by the wheel handler, MoveCanvas, the rubber band's stroke
        /// width and checkBoundsAndTranslateIfImOut. It always matches chartZoom.ScaleX and ScaleY,
        /// because each place that changes one also sets the other.
        /// </summary>
        private double zoomValue = 1.0;
        private double _zoomMax = 10.0;  //10x magnification
        private double zoomMin = 1.0;    //1x magnification
        private double _zoomIncrement = 0.5;

        /// <summary>
        /// Translation is added before the zoom, so a canvas point p appears at (p + t - c) * s +
        /// c, where c is the zoom centre and s the scale. This order is why MoveCanvas divides
        /// mouse movement by zoomValue and why the pan limit is (1 - 1/s) / 2 of the canvas size.
        /// </summary>
        private readonly TransformGroup chartTransforms = new TransformGroup();
        private readonly TranslateTransform chartTranslation = new TranslateTransform(0, 0);
        private readonly ScaleTransform chartZoom = new ScaleTransform(1, 1);
        /// <summary>
        /// Exists only while a band drag is under way: it is created on the first move with the
        /// button down, then removed and set to null in RubberBandUp.
        /// </summary>
        private Shape rubberBand;

        /// <summary>
        /// Cluster centres built by CalculateAreaBubbles. An empty list makes the next DrawBubbles
        /// rebuild them, which ForceReDrawBubbles relies on.
        /// </summary>
        private List<AreaTriPoint> areaBubbles = new List<AreaTriPoint>();
        private KindOfBubble m_kindOfBubble;
        /// <summary>
        /// Start point of a drag. The move tool takes it relative to this control and advances it
        /// on each move, so every MoveCanvas call applies only the latest step. The rubber band
        /// takes it in ChartAreaCanvas coordinates and keeps it as the fixed corner.
        /// </summary>
        private Point dragChartSource;

        private WeakReference m_Control;
        /// <summary>
        /// Shared binding for bubbles that have no colour value and no alert brush, so a change to
        /// ConfigurationProperties.BubbleColor recolours them without a redraw.
        /// </summary>
        private Binding m_BubbleColorBinding;

        /// <summary>
        /// Kept as fields because ReDrawAxes hides out-of-range grid lines by setting Visibility
        /// locally, which replaces a one-way binding; when a line comes back into range, the
        /// binding is applied again from these.
        /// </summary>
        private Binding IsSecondaryAxisYVisibleBinding;
        private Binding IsSecondaryLabelYVisibleBinding;
        private Binding IsSecondaryAxisXVisibleBinding;
        private Binding IsSecondaryLabelXVisibleBinding;

        //Axis stuff
        private Line xAxis;
        private Line yAxis;
        private Label xLabel;
        private Label yLabel;
        /// <summary>
        /// Ten dashed grid lines and labels per direction. arrXAxis holds horizontal lines placed
        /// at Y values, and arrYAxis holds vertical lines placed at X values. ReDrawAxes positions
        /// only the first nine of each.
        /// </summary>
        private Line[] arrXAxis;
        private Line[] arrYAxis;
        private Label[] arrXLabels;
        private Label[] arrYLabels;

        //New trials on rendering bubbles
        private double maxSize;
        /// <summary>
        /// Set once the user confirms the large-data warning in IsClusterizedChanged, so the
        /// question is asked only once per control instance.
        /// </summary>
        private bool firstWarning;
        /// <summary>
        /// keepedChart is true after a successful Keep until Reset. keeping is set by the pointer
        /// and rubber-band tools and by Keep, and cleared by Selection and Reset. CalculateMax
        /// counts a point toward the range when keepedChart is false, or when the point is
        /// highlighted and keeping is true, so a kept chart rescales to the selected points.
        /// </summary>
        private bool keepedChart;
        private bool keeping;
        private SelectedTool m_SelectedTool = SelectedTool.Pointer;

        /// <summary>
        /// Bubbles start at 0.9 opacity and hover adds 0.2, giving 1.1; leaving subtracts the same
        /// step, so a matched enter and leave returns the bubble to 0.9.
        /// </summary>
        private const double STANDARD_BUBBLE_OPACITY = 0.9;
        private const double OPACITY_STEP = 0.2;
        #endregion

        #region Constructor
        public BubbleChartControl()
        {
            SnapsToDevicePixels = true;
            // Both flags are set before InitializeComponent, while IsInitialized is still false,
            // so their change callbacks return without drawing.
            IsClusterized = false;
            IsShowingClusters = false;
            data = new BubbleData();
            // Attached before InitializeComponent because the Initialized event is raised when
            // XAML loading finishes, inside that call. Attaching it later would miss the event,
            // and the axis lines, labels and grid arrays would never be created.
            Initialized += BubbleChartControl_Loaded;
            InitializeComponent();
            m_BubbleColorBinding = new Binding("ConfigurationProperties.BubbleColor") { Source = this };
            // The toolbar expander starts collapsed; Grid_MouseEnter shows it on hover.
            ExpanderContainer.Visibility = Visibility.Collapsed;
            Expander.Visibility = Visibility.Collapsed;
            // The pointer is the starting tool; SelectPointer also sets keeping.
            SelectPointer();
        }
        #endregion Constructor

        #region Events

        /// <summary>
        /// Runs on Initialized rather than Loaded, so the canvas ActualWidth and ActualHeight may
        /// still be zero and the first layout pass may place everything at zero sizes. It creates
        /// the axis lines and labels and the grid arrays, and binds every style to
        /// ConfigurationProperties. It also installs the pan and zoom transform, then draws once.
        /// </summary>
        private void BubbleChartControl_Loaded(Object sender, EventArgs e)
        {
            // initialize axis lines and labels
            xAxis = new Line();
            yAxis = new Line();
            xLabel = new Label();
            yLabel = new Label();

            // Ten per direction. ReDrawAxes divides the label range by Length - 4, giving six
            // intervals, and positions Length - 1 lines, so changing this changes both the spacing
            // and how many lines appear.
            int arrLenght = 10;
            arrXAxis = new Line[arrLenght];
            arrYAxis = new Line[arrLenght];
            arrXLabels = new Label[arrLenght];
            arrYLabels = new Label[arrLenght];

            // apply bindings
            var xAxisLineBinding = new Binding("ConfigurationProperties.LineAxisXColor") { Source = this };
            xAxisLineBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            xAxis.SetBinding(Shape.StrokeProperty, xAxisLineBinding);

            Binding xAxisForegroundBinding = new Binding("ConfigurationProperties.AxisXForeground") {Source = this};
            xLabel.SetBinding(ForegroundProperty, xAxisForegroundBinding);


            Binding xAxisFontFamilyBinding = new Binding("ConfigurationProperties.AxisXFontFamily") {Source = this};
            xLabel.SetBinding(FontFamilyProperty, xAxisFontFamilyBinding);

            Binding xAxisFontSizeBinding = new Binding("ConfigurationProperties.AxisXFontSize") {Source = this};
            xLabel.SetBinding(FontSizeProperty, xAxisFontSizeBinding);

            Binding xAxisFontStyleBinding = new Binding("ConfigurationProperties.AxisXFontStyle") {Source = this};
            xLabel.SetBinding(FontStyleProperty, xAxisFontStyleBinding);
            
            Binding xAxisFontWeightBinding = new Binding("ConfigurationProperties.AxisXFontWeight") {Source = this};
            xLabel.SetBinding(FontWeightProperty, xAxisFontWeightBinding);

            // Y1 and Y2 share one binding, so the x axis stays horizontal at AxisXValueRescaled;
            // ReDrawAxes sets X1 and X2 to span the canvas. The binding refreshes only when
            // NotifyPropertyChanged names AxisXValueRescaled, which the size handler,
            // ReDrawAxesLabels and newVal_PropertyChanged all do.
            Binding xAxisXBinding = new Binding("AxisXValueRescaled") { Source = this };
            xAxis.SetBinding(Line.Y1Property, xAxisXBinding);
            xAxis.SetBinding(Line.Y2Property, xAxisXBinding);

            Binding isAxisXVisibleBinding = new Binding("ConfigurationProperties.IsAxisXVisible") { Source = this };
            isAxisXVisibleBinding.Converter = new BoolVisibilityConverter();
            xAxis.SetBinding(VisibilityProperty, isAxisXVisibleBinding);

            Binding isLabelXVisibleBinding = new Binding("ConfigurationProperties.IsLabelXVisible") { Source = this };
            isLabelXVisibleBinding.Converter = new BoolVisibilityConverter();
            xLabel.SetBinding(VisibilityProperty, isLabelXVisibleBinding);

            // secondary X axis binding
            var xSecondaryAxisLineBinding = new Binding("ConfigurationProperties.SecondaryLineAxisXColor") { Source = this };
            xSecondaryAxisLineBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            Binding xSecondaryAxisForegroundBinding = new Binding("ConfigurationProperties.SecondaryAxisXForeground") { Source = this };
            Binding xSecondaryAxisFontFamilyBinding = new Binding("ConfigurationProperties.SecondaryAxisXFontFamily") { Source = this };
            Binding xSecondaryAxisFontSizeBinding = new Binding("ConfigurationProperties.SecondaryAxisXFontSize") { Source = this };
            Binding xSecondaryAxisFontStyleBinding = new Binding("ConfigurationProperties.SecondaryAxisXFontStyle") { Source = this };
            Binding xSecondaryAxisFontWeightBinding = new Binding("ConfigurationProperties.SecondaryAxisXFontWeight") { Source = this };

            // Grid-line visibility bindings are stored rather than applied now; ReDrawAxes applies
            // them to each line it places inside the canvas.
            IsSecondaryAxisXVisibleBinding = new Binding("ConfigurationProperties.IsSecondaryAxisXVisible") {Source = this};
            IsSecondaryAxisXVisibleBinding.Converter = new BoolVisibilityConverter();

            IsSecondaryLabelXVisibleBinding = new Binding("ConfigurationProperties.IsSecondaryLabelXVisible") { Source = this };
            IsSecondaryLabelXVisibleBinding.Converter = new BoolVisibilityConverter();

            var yAxisLineBinding = new Binding("ConfigurationProperties.LineAxisYColor") { Source = this };
            yAxisLineBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            yAxis.SetBinding(Shape.StrokeProperty, yAxisLineBinding);

            Binding yAxisForegroundBinding = new Binding("ConfigurationProperties.AxisYForeground") {Source = this};
            yLabel.SetBinding(ForegroundProperty, yAxisForegroundBinding);

            Binding yAxisFontFamilyBinding = new Binding("ConfigurationProperties.AxisYFontFamily") {Source = this};
            yLabel.SetBinding(FontFamilyProperty, yAxisFontFamilyBinding);

            Binding yAxisFontSizeBinding = new Binding("ConfigurationProperties.AxisYFontSize") {Source = this};
            yLabel.SetBinding(FontSizeProperty, yAxisFontSizeBinding);

            Binding yAxisFontStyleBinding = new Binding("ConfigurationProperties.AxisYFontStyle") {Source = this};
            yLabel.SetBinding(FontStyleProperty, yAxisFontStyleBinding);

            Binding yAxisFontWeightBinding = new Binding("ConfigurationProperties.AxisYFontWeight") {Source = this};
            yLabel.SetBinding(FontWeightProperty, yAxisFontWeightBinding);

            // Mirror of the x axis: X1 and X2 both follow AxisYValueRescaled, so the line stays
            // vertical, and ReDrawAxes sets its Y ends.
            Binding yAxisYBinding = new Binding("AxisYValueRescaled") { Source = this };
            yAxis.SetBinding(Line.X1Property, yAxisYBinding);
            yAxis.SetBinding(Line.X2Property, yAxisYBinding);

            Binding isAxisYVisibleBinding = new Binding("ConfigurationProperties.IsAxisYVisible") { Source = this };
            isAxisYVisibleBinding.Converter = new BoolVisibilityConverter();
            yAxis.SetBinding(VisibilityProperty, isAxisYVisibleBinding);

            Binding isLabelYVisibleBinding = new Binding("ConfigurationProperties.IsLabelYVisible") { Source = this };
            isLabelYVisibleBinding.Converter = new BoolVisibilityConverter();
            yLabel.SetBinding(VisibilityProperty, isLabelYVisibleBinding);

            // secondary Y axis binding
            var ySecondaryAxisLineBinding = new Binding("ConfigurationProperties.SecondaryLineAxisYColor") { Source = this };
            ySecondaryAxisLineBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            Binding ySecondaryAxisForegroundBinding = new Binding("ConfigurationProperties.SecondaryAxisYForeground") { Source = this };
            Binding ySecondaryAxisFontFamilyBinding = new Binding("ConfigurationProperties.SecondaryAxisYFontFamily") { Source = this };
            Binding ySecondaryAxisFontSizeBinding = new Binding("ConfigurationProperties.SecondaryAxisYFontSize") { Source = this };
            Binding ySecondaryAxisFontStyleBinding = new Binding("ConfigurationProperties.SecondaryAxisYFontStyle") { Source = this };
            Binding ySecondaryAxisFontWeightBinding = new Binding("ConfigurationProperties.SecondaryAxisYFontWeight") { Source = this };

            IsSecondaryAxisYVisibleBinding = new Binding("ConfigurationProperties.IsSecondaryAxisYVisible") { Source = this };
            IsSecondaryAxisYVisibleBinding.Converter = new BoolVisibilityConverter();

            IsSecondaryLabelYVisibleBinding = new Binding("ConfigurationProperties.IsSecondaryLabelYVisible") { Source = this };
            IsSecondaryLabelYVisibleBinding.Converter = new BoolVisibilityConverter();

            // legend and caption bindings
            Binding captionForegroundBinding = new Binding("ConfigurationProperties.CaptionForeground"){Source = this};
            Caption.SetBinding(ForegroundProperty, captionForegroundBinding);

            Binding captionFontFamilyBinding = new Binding("ConfigurationProperties.CaptionFontFamily") { Source = this };
            Caption.SetBinding(FontFamilyProperty, captionFontFamilyBinding);

            Binding captionFontSizeBinding = new Binding("ConfigurationProperties.CaptionFontSize") { Source = this };
            Caption.SetBinding(FontSizeProperty, captionFontSizeBinding);

            Binding captionFontStyleBinding = new Binding("ConfigurationProperties.CaptionFontStyle") { Source = this };
            Caption.SetBinding(FontStyleProperty, captionFontStyleBinding);
            
            Binding captionFontWeightBinding = new Binding("ConfigurationProperties.CaptionFontWeight") { Source = this };
            Caption.SetBinding(FontWeightProperty, captionFontWeightBinding);

            // BubbleChartCaption is a dependency property on this control, so caption text changes
            // reach the label without any notification code.
            Binding captionContentBinding = new Binding("BubbleChartCaption"){Source = this};
            Caption.SetBinding(ContentProperty, captionContentBinding);

            // One binding object per style feeds all five legend labels, so the legend entries
            // always share colour and font.
            Binding legendForegroundBinding = new Binding("ConfigurationProperties.LegendForeground") {Source = this};
            LegendX.SetBinding(ForegroundProperty, legendForegroundBinding);
            LegendY.SetBinding(ForegroundProperty, legendForegroundBinding);
            LegendEntity.SetBinding(ForegroundProperty, legendForegroundBinding);
            LegendRadius.SetBinding(ForegroundProperty, legendForegroundBinding);
            LegendColor.SetBinding(ForegroundProperty, legendForegroundBinding);

            Binding legendFontFamilyBinding = new Binding("ConfigurationProperties.LegendFontFamily") { Source = this };
            LegendX.SetBinding(FontFamilyProperty, legendFontFamilyBinding);
            LegendY.SetBinding(FontFamilyProperty, legendFontFamilyBinding);
            LegendEntity.SetBinding(FontFamilyProperty, legendFontFamilyBinding);
            LegendRadius.SetBinding(FontFamilyProperty, legendFontFamilyBinding);
            LegendColor.SetBinding(FontFamilyProperty, legendFontFamilyBinding);

            Binding legendFontSizeBinding = new Binding("ConfigurationProperties.LegendFontSize") { Source = this };
            LegendX.SetBinding(FontSizeProperty, legendFontSizeBinding);
            LegendY.SetBinding(FontSizeProperty, legendFontSizeBinding);
            LegendEntity.SetBinding(FontSizeProperty, legendFontSizeBinding);
            LegendRadius.SetBinding(FontSizeProperty, legendFontSizeBinding);
            LegendColor.SetBinding(FontSizeProperty, legendFontSizeBinding);

            Binding legendFontStyleBinding = new Binding("ConfigurationProperties.LegendFontStyle") { Source = this };
            LegendX.SetBinding(FontStyleProperty, legendFontStyleBinding);
            LegendY.SetBinding(FontStyleProperty, legendFontStyleBinding);
            LegendEntity.SetBinding(FontStyleProperty, legendFontStyleBinding);
            LegendRadius.SetBinding(FontStyleProperty, legendFontStyleBinding);
            LegendColor.SetBinding(FontStyleProperty, legendFontStyleBinding);

            Binding legendFontWeightBinding = new Binding("ConfigurationProperties.LegendFontWeight") { Source = this };
            LegendX.SetBinding(FontWeightProperty, legendFontWeightBinding);
            LegendY.SetBinding(FontWeightProperty, legendFontWeightBinding);
            LegendEntity.SetBinding(FontWeightProperty, legendFontWeightBinding);
            LegendRadius.SetBinding(FontWeightProperty, legendFontWeightBinding);
            LegendColor.SetBinding(FontWeightProperty, legendFontWeightBinding);

            // One flag shows or hides all five legend borders together.
            Binding legendVisibilityBinding = new Binding("ConfigurationProperties.IsLegendVisible") { Source = this };
            legendVisibilityBinding.Converter = new BoolVisibilityCollapsedConverter();
            BorderLegendX.SetBinding(VisibilityProperty, legendVisibilityBinding);
            BorderLegendY.SetBinding(VisibilityProperty, legendVisibilityBinding);
            BorderLegendEntity.SetBinding(VisibilityProperty, legendVisibilityBinding);
            BorderLegendRadius.SetBinding(VisibilityProperty, legendVisibilityBinding);
            BorderLegendColor.SetBinding(VisibilityProperty, legendVisibilityBinding);

            Binding legendBackgroundBinding = new Binding("ConfigurationProperties.LegendBackgroundColor") {Source = this};
            BorderLegendX.SetBinding(BackgroundProperty, legendBackgroundBinding);
            BorderLegendY.SetBinding(BackgroundProperty, legendBackgroundBinding);
            BorderLegendEntity.SetBinding(BackgroundProperty, legendBackgroundBinding);
            BorderLegendRadius.SetBinding(BackgroundProperty, legendBackgroundBinding);
            BorderLegendColor.SetBinding(BackgroundProperty, legendBackgroundBinding);

            // add zoom and translation transforms to the chart canvas
            chartTransforms.Children.Add(chartTranslation);
            chartTransforms.Children.Add(chartZoom);
            ChartAreaCanvas.RenderTransform = chartTransforms;
            LabelAreaCanvas.RenderTransform = chartTransforms;

            //
            // please BEWARE that some axis could not be visible, like preimposed dependency property
            //
            // for this reason there was this try .... catch


            try
            {
                ChartAreaCanvas.Children.Add(xAxis);
                ChartAreaCanvas.Children.Add(yAxis);
                ChartAreaCanvas.Children.Add(xLabel);
                ChartAreaCanvas.Children.Add(yLabel);

                // Grid lines start half transparent and dashed, two units on and four off; the
                // stroke binding applied just after takes over from the gray stroke set here.
                for (int lenght = 0; lenght < arrXAxis.Length; lenght++)
                {
                    arrXAxis[lenght] = new Line();
                    arrXAxis[lenght].Stroke = Brushes.Gray;
                    arrXAxis[lenght].Opacity = 0.5;
                    arrXAxis[lenght].StrokeDashArray = new DoubleCollection() {2, 4};

                    arrXLabels[lenght] = new Label();

                    ChartAreaCanvas.Children.Add(arrXAxis[lenght]);
                    ChartAreaCanvas.Children.Add(arrXLabels[lenght]);

                    arrXAxis[lenght].SetBinding(Shape.StrokeProperty, xSecondaryAxisLineBinding);
                    arrXLabels[lenght].SetBinding(ForegroundProperty, xSecondaryAxisForegroundBinding);
                    arrXLabels[lenght].SetBinding(FontFamilyProperty, xSecondaryAxisFontFamilyBinding);
                    arrXLabels[lenght].SetBinding(FontSizeProperty, xSecondaryAxisFontSizeBinding);
                    arrXLabels[lenght].SetBinding(FontStyleProperty, xSecondaryAxisFontStyleBinding);
                    arrXLabels[lenght].SetBinding(FontWeightProperty, xSecondaryAxisFontWeightBinding);
                }

                for (int lenght = 0; lenght < arrYAxis.Length; lenght++)
                {
                    arrYAxis[lenght] = new Line();
                    arrYAxis[lenght].Stroke = Brushes.Gray;
                    arrYAxis[lenght].Opacity = 0.5;
                    arrYAxis[lenght].StrokeDashArray = new DoubleCollection() {2, 4};

                    arrYLabels[lenght] = new Label();
                    // Y-grid labels are rotated a quarter turn counterclockwise, so they read
                    // along the vertical grid lines at the bottom edge.
                    arrYLabels[lenght].RenderTransform = new RotateTransform(-90);

                    ChartAreaCanvas.Children.Add(arrYAxis[lenght]);
                    ChartAreaCanvas.Children.Add(arrYLabels[lenght]);

                    arrYAxis[lenght].SetBinding(Shape.StrokeProperty, ySecondaryAxisLineBinding);
                    arrYLabels[lenght].SetBinding(ForegroundProperty, ySecondaryAxisForegroundBinding);
                    arrYLabels[lenght].SetBinding(FontFamilyProperty, ySecondaryAxisFontFamilyBinding);
                    arrYLabels[lenght].SetBinding(FontSizeProperty, ySecondaryAxisFontSizeBinding);
                    arrYLabels[lenght].SetBinding(FontStyleProperty, ySecondaryAxisFontStyleBinding);
                    arrYLabels[lenght].SetBinding(FontWeightProperty, ySecondaryAxisFontWeightBinding);
                }

            }
            catch
            {
            }


            // Axis lines come first, then their labels, which read the rescaled axis positions.
            // DrawBubbles(true) then repeats both through ClearAndDrawAxis before drawing clusters
            // and bubbles.
            ReDrawAxes();
            ReDrawAxesLabels();
            DrawBubbles(true);
        }

        void ChartAreaCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Events where neither dimension changed by more than Double.Epsilon are ignored.
            // Otherwise the zoom centre moves to the new canvas middle, and the axes, grid,
            // clusters and bubbles are rebuilt, because every position is an absolute pixel offset
            // for the old size.
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) <= Double.Epsilon && Math.Abs(e.NewSize.Height - e.PreviousSize.Height) <= Double.Epsilon) return;

            // update the zoom center
            chartZoom.CenterX = ChartAreaCanvas.ActualWidth / 2;
            chartZoom.CenterY = ChartAreaCanvas.ActualHeight / 2;

            if (data != null)
            {
                ClearAndDrawAxis();
                DrawBubbles(true);
            }
            // The axis line bindings read these computed properties, so they must be told that the
            // canvas size behind them changed.
            NotifyPropertyChanged("AxisXValueRescaled");
            NotifyPropertyChanged("AxisYValueRescaled");
        }

        /// <summary>
        /// Spans the two axis lines across the canvas, then places grid lines at rounded data
        /// values. Each direction rounds its padded range ends to half of a power-of-ten base,
        /// splits the span into six steps, and rounds the step the same way. If the step rounds to
        /// zero, the base shrinks tenfold. For y from -5 to 105, the base is 100, the ends round to
        /// 0 and 100, and 100/6 rounds to 0. The base then becomes 10 and the step 15, giving lines
        /// at 0 to 120; those at or above the top are hidden.
        /// </summary>
        private void ReDrawAxes()
        {
            xAxis.X1 = 0;
            xAxis.X2 = ChartAreaCanvas.ActualWidth;

            yAxis.Y1 = ChartAreaCanvas.ActualHeight;
            yAxis.Y2 = 0;

            // With no points only the axis ends are set, and the grid lines keep whatever position
            // and text they had before.
            if (data.Data.Count == 0) return;


            double xMax = Double.NegativeInfinity;
            double xMin = Double.PositiveInfinity;
            double yMax = Double.NegativeInfinity;
            double yMin = Double.PositiveInfinity;
            CalculateMax(out xMax, out yMax, out xMin, out yMin);

            double tmp = 0;
            double rescaled;

            // With precision 0 the base is 10 to the power of the truncated log10 of the value's
            // magnitude: 345 gives 100 and 0.05 gives 0.1. A zero end gives a base of 0, so
            // Math.Max with the other end's base matters unless both ends are zero.
            int precisionPositive = 0;
            double roundingBasePositive = Math.Max(CalculateRoundingBase(xMin, precisionPositive), CalculateRoundingBase(xMax, precisionPositive));
            // labelValueXMinRound holds the rounded xMax and labelValueXMaxRound the rounded xMin;
            // the grid below counts upward from the latter.
            double labelValueXMinRound = CalculateLabelValueRound(xMax, roundingBasePositive);
            double labelValueXMaxRound = CalculateLabelValueRound(xMin, roundingBasePositive);

            // Equal rounded ends mean the range is narrow compared with its base. For example, 101
            // and 104 both round to 100 with base 100; one tenfold finer base of 10 separates them
            // into 100 and 105.
            if (labelValueXMinRound == labelValueXMaxRound)
            {
                roundingBasePositive /= 10;

                labelValueXMinRound = CalculateLabelValueRound(xMax, roundingBasePositive);
                labelValueXMaxRound = CalculateLabelValueRound(xMin, roundingBasePositive);
            }


            int precisionNegative = 0;
            double roundingBaseNegative = Math.Max(CalculateRoundingBase(yMin, precisionNegative), CalculateRoundingBase(yMax, precisionNegative));
            double labelValueYMinRound = CalculateLabelValueRound(yMax, roundingBaseNegative);
            double labelValueYMaxRound = CalculateLabelValueRound(yMin, roundingBaseNegative);
            if (labelValueYMinRound == labelValueYMaxRound)
            {
                roundingBaseNegative /= 10;

                labelValueYMinRound = CalculateLabelValueRound(yMax, roundingBaseNegative);
                labelValueYMaxRound = CalculateLabelValueRound(yMin, roundingBaseNegative);
            }

            // The span is divided by Length - 4, which is six for the ten-element arrays, and the
            // step is rounded with the same base as the ends.
            double yIntervalValue = CalculateLabelValueRound(Math.Abs(labelValueYMinRound - labelValueYMaxRound) / (arrXAxis.Length - 4), roundingBaseNegative);
            // While the step rounds to zero, the base shrinks tenfold and the step is recomputed,
            // stopping once the base is below 1. Below 1 the rounding keeps two decimals, so a
            // span under about 0.03 still yields a zero step and every grid line then sits at the
            // same value.
            while (yIntervalValue == 0)
            {
                if(roundingBaseNegative < 1)
                    break;

                roundingBaseNegative /= 10;
                yIntervalValue = CalculateLabelValueRound(Math.Abs(labelValueYMinRound - labelValueYMaxRound) / (arrXAxis.Length - 4), roundingBaseNegative);
            }
            double xIntervalValue = CalculateLabelValueRound(Math.Abs(labelValueXMinRound - labelValueXMaxRound) / (arrYAxis.Length - 4), roundingBasePositive);
            while (xIntervalValue == 0)
            {
                if (roundingBasePositive < 1)
                    break;

                roundingBasePositive /= 10;
                xIntervalValue = CalculateLabelValueRound(Math.Abs(labelValueXMinRound - labelValueXMaxRound) / (arrYAxis.Length - 4), roundingBasePositive);
            }

            // Horizontal grid lines: line i is at the rounded lower end plus i steps, mapped to a
            // Y offset from the top. Lines at or above the top edge (offset <= 0) are hidden with
            // a local value. Non-finite offsets leave the line exactly as it was.
            for (int lenght = 0; lenght < arrXAxis.Length - 1; lenght++)
            {
                double interval = yIntervalValue * lenght;

                double tmpValueLabel = labelValueYMaxRound + interval;

                rescaled = rescale(yMax - tmpValueLabel, yMax - yMin, ChartAreaCanvas.ActualHeight);
                if (rescaled <= 0)
                {
                    arrXAxis[lenght].Visibility = Visibility.Hidden;
                    arrXLabels[lenght].Visibility = Visibility.Hidden;
                }
                else if (double.IsNaN(rescaled) || double.IsInfinity(rescaled))
                {
                    continue;
                }
                else
                {
                    // Labels show two decimals while the base is below 10 and whole numbers
                    // otherwise; in the 15-step example the base is 10, so labels read 0, 15, 30
                    // and so on.
                    if (roundingBaseNegative < 10)
                        arrXLabels[lenght].Content = tmpValueLabel.ToString("N2");
                    else
                        arrXLabels[lenght].Content = tmpValueLabel.ToString("N0");
                    arrXLabels[lenght].SetValue(Canvas.TopProperty, rescaled);
                    arrXLabels[lenght].SetValue(Canvas.LeftProperty, 0d);

                    // Re-applying the visibility bindings undoes any Hidden value set earlier when
                    // this line was out of range.
                    arrXAxis[lenght].SetBinding(VisibilityProperty, IsSecondaryAxisXVisibleBinding);
                    arrXLabels[lenght].SetBinding(VisibilityProperty, IsSecondaryLabelXVisibleBinding);

                    arrXAxis[lenght].X1 = 0;
                    arrXAxis[lenght].Y1 = rescaled;
                    arrXAxis[lenght].X2 = ChartAreaCanvas.ActualWidth;
                    arrXAxis[lenght].Y2 = rescaled;
                }
            }

            // Same scheme for vertical lines along X: a position at or past the right edge hides
            // the line, and labels sit at the bottom edge of the canvas.
            for (int lenght = 0; lenght < arrYAxis.Length - 1; lenght++)
            {
                double interval = xIntervalValue * lenght;

                double tmpValueLabel = labelValueXMaxRound + interval;

                tmp = rescale(tmpValueLabel - xMin, xMax - xMin, ChartAreaCanvas.ActualWidth);
                if (tmp >= ChartAreaCanvas.ActualWidth)
                {
                    arrYAxis[lenght].Visibility = Visibility.Hidden;
                    arrYLabels[lenght].Visibility = Visibility.Hidden;
                }
                else if (double.IsNaN(tmp) || double.IsInfinity(tmp))
                {
                    continue;
                }
                else
                {
                    if (roundingBasePositive < 10)
                        arrYLabels[lenght].Content = tmpValueLabel.ToString("N2");
                    else
                        arrYLabels[lenght].Content = tmpValueLabel.ToString("N0");
                    arrYLabels[lenght].SetValue(Canvas.LeftProperty, tmp);
                    arrYLabels[lenght].SetValue(Canvas.TopProperty, ChartAreaCanvas.ActualHeight);

                    arrYAxis[lenght].SetBinding(VisibilityProperty, IsSecondaryAxisYVisibleBinding);
                    arrYLabels[lenght].SetBinding(VisibilityProperty, IsSecondaryLabelYVisibleBinding);

                    arrYAxis[lenght].Y1 = 0;
                    arrYAxis[lenght].X1 = tmp;
                    arrYAxis[lenght].Y2 = ChartAreaCanvas.ActualHeight;
                    arrYAxis[lenght].X2 = tmp;
                }
            }

        }

        /// <summary>
        /// Rounds to the nearest half of roundingBase and keeps the sign: 345 with base 100 gives
        /// round(6.9) * 50 = 350, and -345 gives -350. A base below 1 switches to two-decimal
        /// rounding, and a zero base returns 0. Math.Round rounds midpoints to even, so 125 with
        /// base 100 gives round(2.5) = 2, which is 100.
        /// </summary>
        private double CalculateLabelValueRound(double value, double roundingBase)
        {
            int sign = 1;
            if (value < 0)
            {
                sign = -1;
                value = Math.Abs(value);
            }
            if (roundingBase == 0)
                return 0;
            if(roundingBase < 1)
                return Math.Round(value, 2) * sign;

            double result = Math.Round(value * 2 / roundingBase) * roundingBase / 2 * sign;

            return result;
        }

        /// <summary>
        /// Precision is only subtracted from the exponent; every caller here passes 0.
        /// </summary>
        private double CalculateRoundingBase(double value, int precision)
        {
            double baseValue = Math.Pow(10, Math.Truncate(Math.Log10(Math.Abs(value))) - precision);
            return baseValue;
        }

        /// <summary>
        /// Skipped until the control has a valid measure. It puts the x label at the right edge
        /// just above the horizontal axis and the y label just right of the vertical axis, falling
        /// back to mid-canvas when a computed position is not finite. UpdateLayout forces the new
        /// text to be measured, so ActualWidth and ActualHeight are current before they are used
        /// for the offset.
        /// </summary>
        private void ReDrawAxesLabels()
        {
            if (!IsMeasureValid) return;

            xLabel.Content = TranslateIfNeeded(data.XAxisName);
            yLabel.Content = TranslateIfNeeded(data.YAxisName);
            xLabel.UpdateLayout();

            if (Double.IsNaN(AxisXValueRescaled) || Double.IsInfinity(AxisXValueRescaled))
                xLabel.Margin = new Thickness(ChartAreaCanvas.ActualWidth - xLabel.ActualWidth,
                                              ChartAreaCanvas.ActualHeight / 2 - xLabel.ActualHeight, 0, 0);
            else
                xLabel.Margin = new Thickness(ChartAreaCanvas.ActualWidth - xLabel.ActualWidth,
                                              AxisXValueRescaled - xLabel.ActualHeight, 0, 0);

            if (Double.IsNaN(AxisYValueRescaled)) yLabel.Margin = new Thickness(ChartAreaCanvas.ActualWidth / 2, 0, 0, 0);
            else yLabel.Margin = new Thickness(AxisYValueRescaled, 0, 0, 0);

            // A z-index of the point count plus 100 lifts the axis labels above the real bubbles,
            // whose z-indexes count up from 0. It also lifts them above the at most four cluster
            // bubbles, which start at the point count.
            Canvas.SetZIndex(xLabel, data.Data.Count + 100);
            Canvas.SetZIndex(yLabel, data.Data.Count + 100);
            NotifyPropertyChanged("AxisXValueRescaled");
            NotifyPropertyChanged("AxisYValueRescaled");
        }

        /// <summary>
        /// Prepares the control for a fresh chart: cluster visibility follows IsClusterized, and
        /// when not clustering, every point is marked to be drawn. Setting IsShowingClusters can
        /// redraw through its callback if the value changes. Keep state is cleared before the owner
        /// is stored and Reset runs, so Reset skips its redraw branch for kept charts and only
        /// resets zoom, pan and keeping.
        /// </summary>
        public void ResetToDefault(BubbleChart3DControl window)
        {
            if (IsClusterized)
            {
                IsShowingClusters = true;
            }
            else
            {
                IsShowingClusters = false;
                if (data != null)
                {
                    foreach (TriPoint point in data.Data)
                    {
                        point.MustBeDrawn = true;
                    }
                }
            }


            keepedChart = false;
            keeping = false;

            // Weak reference so this control does not keep the owning window alive; MainControl
            // reads it back.
            m_Control = new WeakReference(window);                
            ResetButton_Click(null, null);
        }

        /// <summary>
        /// Emptying areaBubbles and the name labels makes DrawBubbles recompute the clusters and
        /// recreate every label; the resize pass recreates every bubble that is drawn or due to be
        /// drawn.
        /// </summary>
        public void ForceReDrawBubbles()
        {
            areaBubbles.Clear();
            LabelAreaCanvas.Children.Clear();
            DrawBubbles(true);
        }

        #region Drawing
        /// <summary>
        /// Incremental draw: only elements whose MustBeDrawn and Drawn flags disagree are added or
        /// removed, and the clusters are reused unless the list is empty.
        /// </summary>
        private void DrawBubbles()
        {
            DrawBubbles(false);
        }

        /// <summary>
        /// Every axis and legend name shown passes through this one call, except the entity name in
        /// DrawLegend.
        /// </summary>
        private string TranslateIfNeeded(string text)
        {
            return text.CapsuleWithCheckDesignMode();
        }

        /// <summary>
        /// Clears all five legend texts first, so a name that has become empty disappears. Texts
        /// are filled only after ResetToDefault has set m_Control, so until then the legend stays
        /// blank.
        /// </summary>
        public void DrawLegend()
        {
            LegendX.Content = String.Empty;
            LegendY.Content = String.Empty;
            LegendRadius.Content = String.Empty;
            LegendColor.Content = String.Empty;
            LegendEntity.Content = String.Empty;
            if (m_Control != null)
            {
                if (!String.IsNullOrEmpty(data.XAxisName))
                    LegendX.Content += "X Axis = " + TranslateIfNeeded(data.XAxisName);
                if (!String.IsNullOrEmpty(data.YAxisName))
                    LegendY.Content += "Y Axis = " + TranslateIfNeeded(data.YAxisName);
                if (!String.IsNullOrEmpty(data.SizeAxisName))
                    LegendRadius.Content += "Radius = " + TranslateIfNeeded(data.SizeAxisName);
                if (!String.IsNullOrEmpty(data.ColorAxisName))
                    LegendColor.Content += "Color = " + TranslateIfNeeded(data.ColorAxisName);
                if (!String.IsNullOrEmpty(data.GetEntityName()))
                    LegendEntity.Content += "Positioning By <" + data.GetEntityName() + ">";
            }
        }

        /// <summary>
        /// Sorting by size, largest first, happens once per BubbleData and is tracked by IsSorted.
        /// Since z-indexes follow list order, larger bubbles get lower z-indexes and smaller ones
        /// stay on top where they can be clicked. Clusters are rebuilt with the axes when resizing
        /// or when none exist. Clusters and real bubbles are then drawn with the same range, so
        /// both use one coordinate mapping.
        /// </summary>
        private void DrawBubbles(bool resize)
        {
            if (data == null)
            {
                return;
            }
            if (!data.IsSorted)
            {
                data.Data.Sort(new TriPointSizeComparer(SortDirection.Descending));
                data.IsSorted = true;
            }

            double xMax;
            double yMax;
            double xMin;
            double yMin;
            this.CalculateMax(out xMax, out yMax, out xMin, out yMin);

            if (areaBubbles.Count == 0
                || resize)
            {
                ClearAndDrawAxis();
                maxSize = CalculateAreaBubbles(xMin, xMax, yMin, yMax);
            }
            DrawAreaBubbles(xMin, xMax, yMin, yMax, maxSize, resize);
            DrawRealBubbles(xMin, xMax, yMin, yMax, resize);
        }

        /// <summary>
        /// Scans the points that pass the keep filter for their X and Y extents, then pads the
        /// range. With two or more counted points, each side grows by the span times
        /// 37.79527559055118 divided by the canvas size: a span of 100 on a 756-pixel canvas adds 5
        /// on each side. With one counted point the padding is a tenth of each value's magnitude,
        /// so X = 50 gives 45 to 55, while X = 0 leaves a zero span. Empty data keeps the infinite
        /// starting values.
        /// </summary>
        private void CalculateMax(out double xMax, out double yMax, out double xMin, out double yMin)
        {
            xMax = Double.NegativeInfinity;
            yMax = Double.NegativeInfinity;
            xMin = Double.PositiveInfinity;
            yMin = Double.PositiveInfinity;
            double tmp;

            int cont = 0;
            if (data.Data.Count > 0)
            {
                foreach(TriPoint point in data.Data)
                {
                    if(((point.IsHighlited && keeping) || !keepedChart))
                    {
                        tmp = point.X;
                        if (tmp > xMax)
                            xMax = tmp;
                        if (tmp < xMin)
                            xMin = tmp;
                        tmp = point.Y;
                        if (tmp > yMax)
                            yMax = tmp;
                        if (tmp < yMin)
                            yMin = tmp;
                        cont++;
                    }
                    
                }


                if (cont > 1)
                {

                    double deltaPaddingX = (xMax - xMin) * 37.79527559055118 / ChartAreaCanvas.ActualWidth;
                    double deltaPaddingY = (yMax - yMin) * 37.79527559055118 / ChartAreaCanvas.ActualHeight;
                    xMax += deltaPaddingX;
                    xMin -= deltaPaddingX;
                    yMax += deltaPaddingY;
                    yMin -= deltaPaddingY;

                    return;
                }
                
                xMax += Math.Abs(xMax / 100 * 10);
                xMin -= Math.Abs(xMin / 100 * 10);
                yMax += Math.Abs(yMax / 100 * 10);
                yMin -= Math.Abs(yMin / 100 * 10);
            }
        }

        /// <summary>
        /// Children.Clear removes every bubble, cluster and any rubber band from ChartAreaCanvas,
        /// so bubbles must be redrawn afterwards; name labels live on LabelAreaCanvas and are not
        /// touched. The axis elements are added back in a fixed order and repositioned, and the
        /// legend is refreshed.
        /// </summary>
        private void ClearAndDrawAxis()
        {
            // better to show the diagram without axes than to show error messages
            ChartAreaCanvas.Children.Clear();
            try
            {
                ChartAreaCanvas.Children.Add(xAxis);
                ChartAreaCanvas.Children.Add(yAxis);
                ChartAreaCanvas.Children.Add(xLabel);
                ChartAreaCanvas.Children.Add(yLabel);
                foreach (Label label in arrXLabels)
                {
                    ChartAreaCanvas.Children.Add(label);
                }

                foreach (Label label in arrYLabels)
                {
                    ChartAreaCanvas.Children.Add(label);
                }

                foreach (Line lineAxis in arrXAxis)
                {
                    ChartAreaCanvas.Children.Add(lineAxis);
                }

                foreach (Line lineAxis in arrYAxis)
                {
                    ChartAreaCanvas.Children.Add(lineAxis);
                }
            }
            catch
            {
            }

            ReDrawAxes();
            ReDrawAxesLabels();
            DrawLegend();
        }

        /// <summary>
        /// Reconciles each point's flags with the canvas. Without resize, a point that must be
        /// drawn but is not gets a bubble, and one that is drawn but no longer wanted loses its
        /// bubble and label. With resize, every point drawn or wanted is recreated at the new
        /// scale. Strokes are then set black for highlighted drawn points and cleared for the rest,
        /// which is how selection changes become visible.
        /// </summary>
        private void DrawRealBubbles(double xMin, double xMax, double yMin, double yMax, bool resize)
        {
            int zIndex = 0;

            //iterate over bubbles
            foreach (TriPoint triPoint in data.Data)
            {
                if (triPoint.MustBeDrawn && (!triPoint.Drawn) && (!resize))
                {
                    zIndex = CreateRealBubble(xMin, xMax, yMin, yMax, zIndex, triPoint);
                }
                else if (triPoint.Drawn && (!triPoint.MustBeDrawn) && (!resize))
                {
                    triPoint.Drawn = false;
                    RemoveNameLabel(triPoint);
                    if (triPoint.Button != null)
                    {
                        ChartAreaCanvas.Children.Remove(triPoint.Button);
                        triPoint.Button = null;
                    }
                }
                else if ((triPoint.Drawn || triPoint.MustBeDrawn) && resize)
                {
                    zIndex = CreateRealBubble(xMin, xMax, yMin, yMax, zIndex, triPoint);
                }
                if (triPoint.IsHighlited && triPoint.Drawn)
                {
                    ((IBoardBubble)triPoint.Button).Stroke = Brushes.Black;
                }
                else
                {
                    if (triPoint.Button != null)
                        ((IBoardBubble)triPoint.Button).Stroke = null;
                }
            }
        }

        /// <summary>
        /// Linear map from 0..maxValue to 0..desiredMax: 25 of 100 on a 400-pixel axis gives 100. A
        /// zero span returns 0 instead of dividing, which puts every point of a flat axis at its
        /// start.
        /// </summary>
        private double rescale(double value, double maxValue, double desiredMax)
        {
            if (maxValue == 0) return 0;
            return (value / maxValue) * desiredMax;
        }

        /// <summary>
        /// Name labels carry their TriPoint in Tag. ToList copies the matches first, because
        /// removing children while enumerating the collection would throw.
        /// </summary>
        private void RemoveNameLabel(TriPoint triPoint)
        {
            foreach (Label old in LabelAreaCanvas.Children.OfType<Label>().Where(l => l.Tag == triPoint).ToList())
                LabelAreaCanvas.Children.Remove(old);
        }

        /// <summary>
        /// Builds a fresh bubble for one point, replacing any earlier element and name label. The
        /// kind depends on the total point count: up to 20 points show name and text, 21 to 299 get
        /// a BoardBubble without text, and 300 or more get the BoardSimpleBubble.
        /// </summary>
        private int CreateRealBubble(double xMin, double xMax, double yMin, double yMax, int zIndex, TriPoint triPoint)
        {
            double bubbleSize = CalculateBubbleSize(triPoint.Size);
            FrameworkElement triBubble;

            if (data.Data.Count <= 20)
            {
                triBubble = new BoardBubble(triPoint.Name, triPoint.PointText);
                m_kindOfBubble = KindOfBubble.Normal;
            }
            else if (data.Data.Count < 300)
            {
                triBubble = new BoardBubble(string.Empty, string.Empty);
                m_kindOfBubble = KindOfBubble.NoText;
            }
            else
            {
                triBubble = new BoardSimpleBubble();
                m_kindOfBubble = KindOfBubble.Simple;
            }

            triBubble.Opacity = STANDARD_BUBBLE_OPACITY;
            // The old element and label are removed before the size check, so a point whose size
            // comes out zero or NaN ends up with no bubble on the canvas. In that case 0 is
            // returned, and the z-index count restarts for the points after it.
            if (triPoint.Button != null) ChartAreaCanvas.Children.Remove(triPoint.Button);
            RemoveNameLabel(triPoint);
            
            triBubble.MouseEnter += bubble_MouseEnter;
            triBubble.MouseLeave += bubble_MouseLeave;
            triBubble.MouseRightButtonUp += bubble_MouseRightButtonUp;
            // This left-button-down handler acts only on a double click; see
            // bubble_MouseDoubleClick.
            triBubble.MouseLeftButtonDown += bubble_MouseDoubleClick;
            if (Double.IsNaN(bubbleSize) || bubbleSize == 0) return 0;
            triBubble.Width = bubbleSize;
            triBubble.Height = bubbleSize;
            triBubble.DataContext = triPoint;
            if (triPoint.IsHighlited)
            {
                ((IBoardBubble)triBubble).Stroke = Brushes.Black;
            }
            double tmpX = triPoint.X - xMin;
            double tmpXLength = xMax - xMin;
            double tmpY = triPoint.Y - yMin;
            double tmpYLength = yMax - yMin;
            // Subtracting half the size centres the bubble on its point, and Y is flipped because
            // canvas Y grows downward. With xMin 0, xMax 100, X 25, width 400 and size 20, x = 100
            // - 10 = 90. With the same Y range, Y 25 and height 300, y = 300 - 75 - 10 = 215.
            // Non-finite results fall back to the canvas centre.
            double x = rescale(tmpX, tmpXLength, ChartAreaCanvas.ActualWidth) - (bubbleSize / 2);
            double y = ChartAreaCanvas.ActualHeight - rescale(tmpY, tmpYLength, ChartAreaCanvas.ActualHeight) - (bubbleSize / 2);
            if (Double.IsNaN(x) || Double.IsInfinity(x)) x = ChartAreaCanvas.ActualWidth / 2 - (bubbleSize / 2);
            if (Double.IsNaN(y) || Double.IsInfinity(y)) y = ChartAreaCanvas.ActualHeight - ChartAreaCanvas.ActualHeight / 2 - (bubbleSize / 2);
            triBubble.Margin = new Thickness(x, y, 0, 0);

            // A NaN or zero colour value with no alert brush takes the shared BubbleColor binding.
            // An alert brush, when present, wins over the colour value.
            if ((Double.IsNaN(triPoint.Color) || triPoint.Color == 0) && triPoint.AlertBrush == null)
            {
                // default, it's not part of the rescaling process
                if (triBubble is BoardSimpleBubble)
                    triBubble.SetBinding(BoardSimpleBubble.FillProperty, m_BubbleColorBinding);
                else
                    triBubble.SetBinding(BoardBubble.FillProperty, m_BubbleColorBinding);
            }
            else
            {
                // The palette index shifts the colour by |MinColorValue|, scales it to the palette
                // size and truncates it. With min -10, max 30, colour 10 and eight colours, (20 /
                // 40) * 8 = 4 selects Colors[3], and the maximum value selects Colors[7]. Index 0
                // falls back to Colors[0].
                if (triPoint.AlertBrush != null)
                {
                    ((IBoardBubble)triBubble).Fill = triPoint.AlertBrush;
                }
                else
                {
                    // shift the value from min .. max to zero .. max-min
                    int color = (int)(rescale(triPoint.Color + Math.Abs(data.MinColorValue), data.MaxColorValue + Math.Abs(data.MinColorValue), ColorPalette.Current.Colors.Count));
                    ((IBoardBubble)triBubble).Fill = new SolidColorBrush(color > 0 ? ColorPalette.Current.Colors[color - 1].Color : ColorPalette.Current.Colors[0].Color);
                }
            }
            // Button links the point to its element; the hover, selection and removal code all
            // find the bubble through it.
            triPoint.Button = triBubble;
            Canvas.SetZIndex(triBubble, zIndex++);
            ChartAreaCanvas.Children.Add(triBubble);
            // The name label goes on LabelAreaCanvas, anchored at the bubble centre and tagged
            // with its point so RemoveNameLabel can find it. It ignores hit testing, so it takes
            // no mouse input away from the bubbles. Its z-index orders it only among the other
            // labels on that canvas.
            Label label = new Label();
            label.Content = triPoint.Name;
            label.Tag = triPoint;
            label.Padding = new Thickness(2);
            label.FontSize = 7;
            label.Margin = new Thickness(triBubble.Margin.Left + (bubbleSize / 2), triBubble.Margin.Top + (bubbleSize / 2), triBubble.Margin.Right, triBubble.Margin.Bottom);
            label.Background = Brushes.White;
            label.BorderThickness = new Thickness(1);
            label.BorderBrush = Brushes.LightGray;
            label.IsHitTestVisible = false;
            Canvas.SetZIndex(label, Canvas.GetZIndex(triBubble) + 1);
            LabelAreaCanvas.Children.Add(label);
            triPoint.Drawn = true;
            return zIndex;
        }

        /// <summary>
        /// Returns a diameter in pixels, or 10 for every bubble when the layout has no Radius. The
        /// maximum is 67.2 and the minimum 9.6. The size ratio is raised to 0.7, and only the
        /// scaled part is divided by 2.54. A size equal to MaxSizeValue gives 9.6 + 57.6 / 2.54 ≈
        /// 32.3, and size 0 gives 9.6. A negative size gives NaN, because a fractional power of a
        /// negative number is NaN. MainControl must be set.
        /// </summary>
        private double CalculateBubbleSize(double size)
        {
            if (((BubbleChartLayout)MainControl.Layout).Radius == null) return 10;
            double bubbleMaxSize = 84 * 0.80;
            double minSize = bubbleMaxSize / 7;
            return (minSize + (Math.Pow(size / data.MaxSizeValue, 0.7) * (bubbleMaxSize - minSize)) / 2.54);
        }

        /// <summary>
        /// Created once per element on first hover and reused afterward. It takes its style from
        /// the BubbleChartTooltipStyle resource and uses the point as its data context. The 100000
        /// ms show duration keeps it open far longer than the default.
        /// </summary>
        private void CreateTooltip(FrameworkElement bubble, AbstractPoint p)
        {
            if(bubble.ToolTip == null)
            {
                ToolTip toolTipElem = new ToolTip();
                toolTipElem.DataContext = p;
                toolTipElem.Style = (Style)Resources["BubbleChartTooltipStyle"];
                bubble.ToolTip = toolTipElem;
                ToolTipService.SetShowDuration(bubble, 100000);
            }
        }

        /// <summary>
        /// Same three-way reconciliation as DrawRealBubbles, applied to the cluster bubbles. Their
        /// z-indexes start at the point count, above every real bubble, so clusters cover the
        /// points they stand for.
        /// </summary>
        private void DrawAreaBubbles(double xMin, double xMax, double yMin, double yMax, double maxSize, bool resize)
        {
            int zIndex = data.Data.Count;
            foreach (AreaTriPoint pointArea in areaBubbles)
            {
                if (pointArea.MustBeDrawn && (!pointArea.Drawn) && (!resize))
                {
                    zIndex = CreateAreaBubble(xMin, xMax, yMin, yMax, maxSize, zIndex, pointArea);
                }
                else if (pointArea.Drawn && (!pointArea.MustBeDrawn) && (!resize))
                {
                    if (pointArea.Button != null) ChartAreaCanvas.Children.Remove(pointArea.Button);
                    pointArea.Drawn = false;
                }
                else if ((pointArea.Drawn || pointArea.MustBeDrawn) && resize)
                {
                    zIndex = CreateAreaBubble(xMin, xMax, yMin, yMax, maxSize, zIndex, pointArea);
                }
            }
        }


        /// <summary>
        /// A cluster bubble sits at the mean position of its points and is sized from the cluster's
        /// Size through CalculateBubbleSize, falling back to 5 pixels on NaN. It has a fixed fill
        /// colour, shows a tooltip and extra opacity on hover, and routes double clicks to
        /// areaBubble_MouseDoubleClick.
        /// </summary>
        private int CreateAreaBubble(double xMin, double xMax, double yMin, double yMax, double maxSize,
                                                 int zIndex, AreaTriPoint a)
        {
            BoardBubble newArea = new BoardBubble(string.Empty, string.Empty);
            if (a.Button != null)
                ChartAreaCanvas.Children.Remove(a.Button);
            newArea.Opacity = STANDARD_BUBBLE_OPACITY;
            newArea.MouseEnter += areaBubble_MouseEnter;
            newArea.MouseLeave += areaBubble_MouseLeave;
            double bubbleSize = CalculateBubbleSize(a.Size);
            if (Double.IsNaN(bubbleSize)) bubbleSize = 5.0;
            newArea.Width = bubbleSize;
            newArea.Height = bubbleSize;
            newArea.MouseLeftButtonDown += areaBubble_MouseDoubleClick;
            double areaX = a.MeanX - xMin;
            double maXareaX = xMax - xMin;
            double areaY = a.MeanY - yMin;
            double maxareaY = yMax - yMin;
            double x = rescale(areaX, maXareaX, ChartAreaCanvas.ActualWidth) - (bubbleSize / 2);
            double y = ChartAreaCanvas.ActualHeight - rescale(areaY, maxareaY, ChartAreaCanvas.ActualHeight) - (bubbleSize / 2);

            if (double.IsNaN(x)) x = ChartAreaCanvas.ActualWidth / 2 - (bubbleSize / 2);
            if (double.IsNaN(y)) y = ChartAreaCanvas.ActualHeight - ChartAreaCanvas.ActualHeight / 2 - (bubbleSize / 2);
            newArea.Margin = new Thickness(x, y, 0, 0);
            newArea.DataContext = a;
            newArea.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF43a46e"));
            a.Button = newArea;
            a.Drawn = true;
            Canvas.SetZIndex(newArea, zIndex++);
            ChartAreaCanvas.Children.Add(newArea);
            return zIndex;
        }


        /// <summary>
        /// Builds cluster centres on a grid whose step is half the span, starting a quarter span
        /// in. For x from 0 to 100, the step is 50 and centres sit at 25 and 75, so there are at
        /// most two per axis and four in all. A flat axis gives one row or column, and a flat range
        /// in both gives one centre. Each point joins the nearest centre by Euclidean distance in
        /// raw data units, and ties go to the earlier centre.
        /// </summary>
        private double CalculateAreaBubbles(double xMin, double xMax, double yMin, double yMax)
        {
            areaBubbles.Clear();
            double maxSize = Double.NegativeInfinity;
            double incrementationStartingPointX = (xMax - xMin) / 2;
            double incrementationStartingPointY = (yMax - yMin) / 2;

            //create matrix of imaginary points
            if (xMax == xMin && yMax == yMin)
            {
                AreaTriPoint newP = new AreaTriPoint(xMax, yMax);
                areaBubbles.Add(newP);
            }
            // if x is the same for min and max
            else if (xMax == xMin)
            {
                for (double y = yMin + (incrementationStartingPointY / 2); y <= yMax - (incrementationStartingPointY / 2); y += incrementationStartingPointY)
                {
                    AreaTriPoint newP = new AreaTriPoint(xMax, y);
                    areaBubbles.Add(newP);
                }
            }
            // if y is the same for min and max
            else if (yMax == yMin)
            {
                for (double x = xMin + (incrementationStartingPointX / 2); x <= xMax - (incrementationStartingPointX / 2); x += incrementationStartingPointX)
                {
                    AreaTriPoint newP = new AreaTriPoint(x, yMax);
                    areaBubbles.Add(newP);
                }
            }
            else
            {
                for (double x = xMin + (incrementationStartingPointX / 2); x <= xMax - (incrementationStartingPointX / 2); x += incrementationStartingPointX)
                {
                    for (double y = yMin + (incrementationStartingPointY / 2); y <= yMax - (incrementationStartingPointY / 2); y += incrementationStartingPointY)
                    {
                        AreaTriPoint newP = new AreaTriPoint(x, y);
                        areaBubbles.Add(newP);
                    }
                }
            }

            //fill matrix of imaginary points
            foreach (TriPoint triPoint in data.Data)
            {
                double minDistanceAreaTriPoint = Double.MaxValue;
                AreaTriPoint mostNearAreaTriPoint = null;
                double pointX = triPoint.X;
                double pointY = triPoint.Y;
                foreach (AreaTriPoint areaTriPoint in areaBubbles)
                {
                    double distance = Math.Sqrt(Math.Pow(Math.Abs(areaTriPoint.X - pointX), 2) + Math.Pow(Math.Abs(areaTriPoint.Y - pointY), 2));
                    if (distance < minDistanceAreaTriPoint)
                    {
                        minDistanceAreaTriPoint = distance;
                        mostNearAreaTriPoint = areaTriPoint;
                    }
                }
                if (mostNearAreaTriPoint != null)
                    mostNearAreaTriPoint.Add(triPoint);
            }

            //MustBeDrawn and other stuff
            foreach (AreaTriPoint a in new List<AreaTriPoint>(areaBubbles))
            {
                double areaBubblePoints = a.Points.Count;
                if (areaBubblePoints == 0)
                {
                    areaBubbles.Remove(a);
                }
                a.MustBeDrawn = true;
                int cont = 0;
                foreach (TriPoint tp in a.Points)
                {
                    if (tp.MustBeDrawn || tp.Drawn)
                    {
                        cont++;
                    }
                }
                if (cont == areaBubblePoints)
                {
                    a.AllPointsDrawn = true;

                    a.MustBeDrawn = false;
                }
                else
                    a.AllPointsDrawn = false;
                if (!IsShowingClusters)
                {
                    a.MustBeDrawn = false;
                }

                if (a.Size > maxSize)
                    maxSize = a.Size;
            }
            // Sorted by size, largest first, so larger clusters get lower z-indexes in
            // DrawAreaBubbles. The returned maximum is negative infinity when no cluster remains.
            areaBubbles.Sort(new AreaTriPointSizeComparer(SortDirection.Descending));
            return maxSize;
        }

        /// <summary>
        /// The tooltip is created on first hover, then the opacity step is added; the matching
        /// leave handler subtracts it.
        /// </summary>
        private void areaBubble_MouseEnter(object sender, MouseEventArgs e)
        {
            FrameworkElement bubble = (FrameworkElement)sender;
            AbstractPoint p = (AbstractPoint)bubble.DataContext;
            CreateTooltip(bubble, p);
            bubble.Opacity += OPACITY_STEP;
        }

        private void areaBubble_MouseLeave(object sender, MouseEventArgs e)
        {
            FrameworkElement bubble = (FrameworkElement)sender;
            bubble.Opacity -= OPACITY_STEP;
        }

        /// <summary>
        /// Hovering one bubble lights up every bubble that shares its ID.ParentId, including
        /// itself: each gets the opacity step and a red stroke. bubble_MouseLeave undoes both and
        /// restores the black stroke on highlighted points.
        /// </summary>
        private void bubble_MouseEnter(object sender, MouseEventArgs e)
        {
            FrameworkElement bubble = (FrameworkElement)sender;
            TriPoint p = (TriPoint)bubble.DataContext;
            CreateTooltip(bubble, p);
            foreach (TriPoint tp in data.Data)
            {
                if (tp.ID.ParentId == p.ID.ParentId && tp.Button != null)
                {
                    tp.Button.Opacity += OPACITY_STEP;
                    ((IBoardBubble)tp.Button).Stroke = Brushes.Red;
                }
            }
        }

        private void bubble_MouseLeave(object sender, MouseEventArgs e)
        {
            if (data == null)
            {
                return;
            }
            FrameworkElement bubble = (FrameworkElement)sender;
            TriPoint p = (TriPoint)bubble.DataContext;

            foreach (TriPoint tp in data.Data)
            {
                if (tp.ID.ParentId == p.ID.ParentId && tp.Button != null)
                {
                    tp.Button.Opacity -= OPACITY_STEP;
                    ((IBoardBubble)tp.Button).Stroke = tp.IsHighlited ? Brushes.Black : null;
                }
            }
        }

        /// <summary>
        /// Attached to MouseLeftButtonDown, so it acts only on the second press of a double click.
        /// It calls HideAndShowRealBubbles on the cluster and then runs an incremental draw, so the
        /// canvas follows whatever flags that call changed.
        /// </summary>
        private void areaBubble_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount < 2) return;
            FrameworkElement bubble = (FrameworkElement)sender;

            AreaTriPoint p = (AreaTriPoint)bubble.DataContext;
            if (p == null) return;
            p.HideAndShowRealBubbles();
            DrawBubbles();
        }

        /// <summary>
        /// The point's ID.Id becomes the drill-down row position, and marking the event handled
        /// stops it from bubbling up to the canvas.
        /// </summary>
        private void bubble_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var bubble = (FrameworkElement)sender;
            var p = (TriPoint)bubble.DataContext;
            OnConfigureDrilldown(p.ID.Id);
            e.Handled = true;  //call no more events!
        }

        /// <summary>
        /// A single press returns without marking the event handled, so it still bubbles to the
        /// canvas handler for selection. Only the second press opens the drill-down and is
        /// consumed.
        /// </summary>
        private void bubble_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount < 2) return;
            var bubble = (FrameworkElement)sender;
            var p = (TriPoint)bubble.DataContext;
            OnOpenDrilldown(p.ID.Id);
            e.Handled = true;  //call no more events!
        }
        #endregion

        #region Canvas
        /// <summary>
        /// With Ctrl held, the event is left unhandled and nothing changes. Otherwise each notch
        /// moves zoomValue by ZoomIncrement in the wheel's direction, within 1 and ZoomMaxValue.
        /// Scaling is about the centre set in the size handler, and the pan is then clamped to the
        /// new zoom's limits so the canvas still covers its area.
        /// </summary>
        private void ChartAreaCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
            {
                return;
            }
            e.Handled = true;
            int increment = -1;

            if (e.Delta > 0)
            {
                if (zoomValue >= ZoomMaxValue) return;
                increment = 1;
            }
            else
            {
                // Mouse wheel away from user or knob rotated counterclockwise
                if (zoomValue <= zoomMin) return;
            }
            zoomValue += increment * ZoomIncrement;
            if (zoomValue < zoomMin) zoomValue = zoomMin;
            if (zoomValue > ZoomMaxValue) zoomValue = ZoomMaxValue;

            chartZoom.ScaleX = zoomValue;
            chartZoom.ScaleY = zoomValue;


            checkBoundsAndTranslateIfImOut();
        }

        /// <summary>
        /// Starts a pan only when the canvas is not captured yet and the pointer is over it. A
        /// scroll cursor is set only if no cursor is set. The position is taken relative to this
        /// control, not the transformed canvas, so steps are screen pixels that MoveCanvas divides
        /// by zoomValue.
        /// </summary>
        private void MoveCanvasPressed(MouseButtonEventArgs e)
        {

            // capture the mouse if not already captured
            if (!ChartAreaCanvas.IsMouseCaptured && ChartAreaCanvas.IsMouseOver)
            {
                if (ChartAreaCanvas.Cursor == null)
                {
                    ChartAreaCanvas.Cursor = Cursors.ScrollAll;
                }
                // remember the starting position
                dragChartSource = e.GetPosition(this);

                // capture the mouse
                ChartAreaCanvas.CaptureMouse();
            }
        }

        /// <summary>
        /// Ends a pan by releasing capture and clearing the cursor, so ChartAreaCanvas_MouseMove
        /// stops moving the chart.
        /// </summary>
        private void MoveCanvasUp()
        {
            //release mouse capture
            if (ChartAreaCanvas.IsMouseCaptured)
            {
                ChartAreaCanvas.ReleaseMouseCapture();
                ChartAreaCanvas.Cursor = null;
            }
        }

        /// <summary>
        /// The start point is taken in ChartAreaCanvas coordinates, which already undo the canvas
        /// pan and zoom. The band and the bubble margins it is compared with therefore share one
        /// coordinate space.
        /// </summary>
        private void RubberBandDown(MouseButtonEventArgs e)
        {
            if (!ChartAreaCanvas.IsMouseCaptured && ChartAreaCanvas.IsMouseOver)
            {
                dragChartSource = e.GetPosition(ChartAreaCanvas);
                ChartAreaCanvas.CaptureMouse();
            }
        }

        /// <summary>
        /// Runs on every left-button release with the rubber-band tool. If a band was drawn, every
        /// point with an element is unhighlighted and then highlighted again when its bubble centre
        /// lies strictly inside the band. The chart is then kept to that selection and redrawn.
        /// Whether or not a band existed, capture is released and the view returns to zoom 1 with
        /// no pan.
        /// </summary>
        private void RubberBandUp()
        {
            if (ChartAreaCanvas.IsMouseCaptured && rubberBand != null)
            {
                if (Tool == SelectedTool.RubberBand)
                {
                    foreach (TriPoint tp in data.Data)
                    {
                        if (tp.Button != null)
                        {
                            FrameworkElement bubble = tp.Button;
                            Point topLeft = new Point(rubberBand.Margin.Left, rubberBand.Margin.Top);
                            Point rightBottom = new Point(rubberBand.Margin.Left + rubberBand.ActualWidth, rubberBand.Margin.Top + rubberBand.ActualHeight);
                            Point BubblePos = new Point(bubble.Margin.Left + bubble.Width / 2, bubble.Margin.Top + bubble.Height / 2);

                            tp.IsHighlited = false;
                            if (topLeft.X < BubblePos.X)
                            {
                                if (topLeft.X < BubblePos.X && topLeft.Y < BubblePos.Y && rightBottom.X > BubblePos.X && rightBottom.Y > BubblePos.Y)
                                {
                                    tp.IsHighlited = true;
                                }
                                if (topLeft.X > BubblePos.X && topLeft.Y > BubblePos.Y && rightBottom.X < BubblePos.X && rightBottom.Y < BubblePos.Y)
                                {
                                    tp.IsHighlited = true;
                                }
                            }
                            if (topLeft.X > BubblePos.X)
                            {
                                if (topLeft.X > BubblePos.X && topLeft.Y < BubblePos.Y && rightBottom.X < BubblePos.X && rightBottom.Y > BubblePos.Y)
                                {
                                    tp.IsHighlited = true;
                                }
                                if (topLeft.X > BubblePos.X && topLeft.Y > BubblePos.Y && rightBottom.X < BubblePos.X && rightBottom.Y < BubblePos.Y)
                                {
                                    tp.IsHighlited = true;
                                }
                            }
                        }
                    }


                    // Name labels are cleared before Keep; when Keep reaches its resize redraw,
                    // labels are recreated for every bubble it draws.
                    LabelAreaCanvas.Children.Clear();
                    Keep();
                    DrawBubbles();
                }
                ChartAreaCanvas.Children.Remove(rubberBand);
                rubberBand = null;
                ChartAreaCanvas.Cursor = null;
                ChartAreaCanvas.ReleaseMouseCapture();
            }
            if (ChartAreaCanvas.IsMouseCaptured) ChartAreaCanvas.ReleaseMouseCapture();
            chartZoom.ScaleX = 1;
            chartZoom.ScaleY = 1;
            chartZoom.CenterX = ChartAreaCanvas.ActualWidth / 2;
            chartZoom.CenterY = ChartAreaCanvas.ActualHeight / 2;
            zoomValue = 1.0;
            checkBoundsAndTranslateIfImOut();
        }

        /// <summary>
        /// Clamps each translation component to plus or minus (1 - 1/zoom) / 2 of the canvas size,
        /// the largest pan at which the zoomed canvas still covers its area under the
        /// translate-then-scale order. At zoom 2 on an 800-wide canvas the limit is 200. At zoom 1
        /// the limit is 0, so any pan is reset.
        /// </summary>
        private void checkBoundsAndTranslateIfImOut()
        {
            if(chartTranslation.X >= (1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualWidth)
            {
                chartTranslation.X = (1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualWidth;
            }
            else if(chartTranslation.X <= -((1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualWidth))
            {
                chartTranslation.X = -((1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualWidth);
            }
            if (chartTranslation.Y >= (1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualHeight)
            {
                chartTranslation.Y = (1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualHeight;
            }
            else if (chartTranslation.Y <= -((1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualHeight))
            {
                chartTranslation.Y = -((1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualHeight);
            }
        }

        /// <summary>
        /// Toggles the highlight of each drawn bubble under the pointer. Without Ctrl, every other
        /// drawn point loses its highlight, so Ctrl-clicks build up a multiple selection. The
        /// incremental redraw that follows applies the new strokes.
        /// </summary>
        private void PointerCanvasPressed(MouseButtonEventArgs e)
        {
            foreach (TriPoint tp in data.Data)
            {
                if (tp.Drawn)
                {
                    FrameworkElement bubble = tp.Button;
                    if (bubble.IsMouseOver)
                    {
                        tp.IsHighlited = !tp.IsHighlited;
                    }
                    else
                        if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            tp.IsHighlited = false;
                        }
                }
            }
            DrawBubbles();
        }

        /// <summary>
        /// Dispatches the press by Tool. The pointer tool acts on the press and needs no release
        /// step.
        /// </summary>
        private void ChartAreaCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Tool == SelectedTool.RubberBand)
            {
                RubberBandDown(e);
            }
            else if (Tool == SelectedTool.Move)
            {
                MoveCanvasPressed(e);
            }
            else if (Tool == SelectedTool.Pointer)
            {
                PointerCanvasPressed(e);
            }
        }

        private void ChartAreaCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Tool == SelectedTool.RubberBand)
            {
                RubberBandUp();
            }
            else if (Tool == SelectedTool.Move)
            {
                MoveCanvasUp();
            }
        }

        /// <summary>
        /// Acts only while the canvas holds mouse capture and the left button is down, which the
        /// press handlers arrange for the move and rubber-band tools.
        /// </summary>
        private void ChartAreaCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (ChartAreaCanvas.IsMouseCaptured && e.LeftButton == MouseButtonState.Pressed)
            {
                if (Tool == SelectedTool.Move)
                {
                    MoveCanvas(e.GetPosition(this));
                }
                else if (Tool == SelectedTool.RubberBand)
                {
                    if (ChartAreaCanvas.Cursor == null) ChartAreaCanvas.Cursor = Cursors.Cross;
                    Point dragTarget = e.GetPosition(ChartAreaCanvas);

                    // create a new rubber band the first time this method is called
                    if (rubberBand == null)
                    {
                        // A stroke of 1/zoomValue makes the band appear one pixel wide after the
                        // canvas scale; the z-index below places it above all bubbles and
                        // clusters.
                        rubberBand = new Rectangle {Stroke = Brushes.Black, StrokeThickness = 1/zoomValue};
                        ChartAreaCanvas.Children.Add(rubberBand);
                    }

                    // compute the distance between start position and current position
                    double width = Math.Abs(dragChartSource.X - dragTarget.X);
                    double height = Math.Abs(dragChartSource.Y - dragTarget.Y);
                    double x = Math.Min(dragChartSource.X, dragTarget.X);
                    double y = Math.Min(dragChartSource.Y, dragTarget.Y);
                    Panel.SetZIndex(rubberBand, data.Data.Count + areaBubbles.Count);
                    // The band is clipped to the canvas: a start left of 0 shortens it by the
                    // overhang and pins it at 0, and a band running past the right edge stops
                    // there. The vertical direction works the same way. For example, x = -20 with
                    // width 100 gives width 80 at x 0.
                    if (x < 0)
                    {
                        rubberBand.Width = width + x;
                        x = 0;
                    }
                    else if (x + width > ChartAreaCanvas.ActualWidth)
                    {
                        rubberBand.Width = ChartAreaCanvas.ActualWidth - x;
                    }
                    else
                    {
                        rubberBand.Width = width;
                    }
                    if (y < 0)
                    {
                        rubberBand.Height = height + y;
                        y = 0;
                    }
                    else if (y + height > ChartAreaCanvas.ActualHeight)
                    {
                        rubberBand.Height = ChartAreaCanvas.ActualHeight - y;
                    }
                    else
                    {
                        rubberBand.Height = height;
                    }
                    // Removing and re-adding the band on every move puts it last among the canvas
                    // children.
                    ChartAreaCanvas.Children.Remove(rubberBand);
                    rubberBand.Margin = new Thickness(x, y, 0, 0);
                    ChartAreaCanvas.Children.Add(rubberBand);
                }
            }
        }

        /// <summary>
        /// Divides screen movement by zoomValue because the translation is applied before the
        /// scale: a 40-pixel drag at zoom 2 moves the translation by 20, which shows as 40 on
        /// screen. Only movement further past a limit is blocked, so dragging back from an edge
        /// works at once.
        /// </summary>
        private void MoveCanvas(Point dragTarget)
        {
            var diffX = (dragTarget.X - dragChartSource.X) / zoomValue;
            var diffY = (dragTarget.Y - dragChartSource.Y) / zoomValue;
            bool stopXMove = false;
            bool stopYMove = false;

            if (diffX > 0 && chartTranslation.X >= (1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualWidth)
            {
                chartTranslation.X = (1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualWidth;
                stopXMove = true;
            }
            else if (diffX < 0 && chartTranslation.X <= -((1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualWidth))
            {
                chartTranslation.X = -((1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualWidth);
                stopXMove = true;
            }
            if (diffY > 0 && chartTranslation.Y >= (1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualHeight)
            {
                chartTranslation.Y = (1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualHeight;
                stopYMove = true;
            }
            else if (diffY < 0 && chartTranslation.Y <= -((1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualHeight))
            {
                chartTranslation.Y = -((1d - (1d / zoomValue)) / 2 * ChartAreaCanvas.ActualHeight);
                stopYMove = true;
            }
            if (!stopXMove)
                chartTranslation.X += diffX;
            if (!stopYMove)
                chartTranslation.Y += diffY;
            // The source advances on every move, so each call applies only the change since the
            // previous mouse event.
            dragChartSource = dragTarget;
        }

        #region ExpanderContainer
        /// <summary>
        /// The expander opens while the pointer is over its container and closes when it leaves.
        /// </summary>
        private void ExpanderContainer_MouseEnter(object sender, MouseEventArgs e)
        {
            Expander.IsExpanded = true;
        }

        private void ExpanderContainer_MouseLeave(object sender, MouseEventArgs e)
        {
            Expander.IsExpanded = false;
        }
        #endregion
        #endregion

        #region UI Event
        
        /// <summary>
        /// Applying the selection is ignored while the owning window is maximized.
        /// </summary>
        private void SelectionButton_Click(object sender, RoutedEventArgs e)
        {
            if (MainControl.IsMaximized) return;
            Selection();
        }

        /// <summary>
        /// Passes the layout's database name, the entity list from the current user selections and
        /// the owner screen to the owning window's ResetSelection. Nothing happens without a layout
        /// or while the window is maximized.
        /// </summary>
        private void ResetSelectionButton_Click(object sender, RoutedEventArgs e)
        {
            if (MainControl.IsMaximized) return;
            if (MainControl.Layout == null) return;
            MainControl.ResetSelection(MainControl.Layout.CoreLayout.DatabaseName,
                                       BoardClientUtils.GetEntitiesList(MainControl.Layout.CoreLayout.DatabaseName,
                                                                        MainControl.CurrentUserSelections),
                                       BoardContext.Current.GetScreen(MainControl.OwnerScreen));
        }

        /// <summary>
        /// Collects the owning window's five axis captions, skipping any that read "Empty", into a
        /// space-separated summary such as "x: A y: B" in a local StringBuilder.
        /// </summary>
        private void SaveAxisButton_Click(object sender, RoutedEventArgs e)
        {
            string[] labels = new string[5];
            labels[0] = MainControl.xLabel.Content.ToString();
            labels[1] = MainControl.yLabel.Content.ToString();
            labels[2] = MainControl.zLabel.Content.ToString();
            labels[3] = MainControl.sizeLabel.Content.ToString();
            labels[4] = MainControl.colorLabel.Content.ToString();

            StringBuilder message = new StringBuilder();
            if (!labels[0].Equals("Empty"))
            {
                message.Append("x: " + labels[0]);
            }
            if (!labels[1].Equals("Empty"))
            {
                message.Append(" y: " + labels[1]);
            }
            if (!labels[2].Equals("Empty"))
            {
                message.Append(" z: " + labels[2]);
            }
            if (!labels[3].Equals("Empty"))
            {
                message.Append(" radius: " + labels[3]);
            }
            if (!labels[4].Equals("Empty"))
            {
                message.Append(" color: " + labels[4]);
            }
        }

        private void RubberBandButton_Click(object sender, RoutedEventArgs e)
        {
            SelectRubberBand();
        }

        private void PointerButton_Click(object sender, RoutedEventArgs e)
        {
            SelectPointer();
        }

        private void MoveButton_Click(object sender, RoutedEventArgs e)
        {
            SelectSelector();
        }        

        private void KeepButton_Click(object sender, RoutedEventArgs e)
        {
            Keep();
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Hides the owning window's side panel; the chart itself is not changed.
        /// </summary>
        private void FullScreenButton_Click(object sender, RoutedEventArgs e) {
            MainControl.SidePanel.Visibility = Visibility.Collapsed;
        }
        private void NoFullScreenButton_Click(object sender, RoutedEventArgs e)
        {
            MainControl.SidePanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Each assignment runs IsShowingClustersChanged, which redraws once the control is
        /// initialized and has data.
        /// </summary>
        private void ToggleIsShowingCluster(object sender, RoutedEventArgs e)
        {
            if (IsShowingClusters)
            {
                IsShowingClusters = false;
                return;
            }
            IsShowingClusters = true;
        }

        /// <summary>
        /// Each assignment runs IsClusterizedChanged, which may first ask for confirmation on large
        /// data.
        /// </summary>
        private void ToggleIsClusterized(object sender, RoutedEventArgs e)
        {
            if (IsClusterized)
            {
                IsClusterized = false;
                return;
            }
            IsClusterized = true;
        }

        /// <summary>
        /// The pointer and rubber-band tools set keeping, so a later Keep narrows the range to
        /// highlighted points; the move tool leaves keeping as it is.
        /// </summary>
        public void SelectPointer()
        {
            Tool = SelectedTool.Pointer;
            keeping = true;
        }

        public void SelectRubberBand()
        {
            Tool = SelectedTool.RubberBand;
            keeping = true;
        }

        public void SelectSelector()
        {
            Tool = SelectedTool.Move;
        }

        /// <summary>
        /// The wait cursor covers the whole call, including the early return, because the finally
        /// block restores it.
        /// </summary>
        public void Keep()
        {
            try
            {
                MouseManager.SetWait();
                bool canKeep = false;
                // A keep needs at least one selected point and at least one visible unselected
                // one. Every visible unselected point is marked hidden, and the
                // redraw then shows only the points passing the keep filter in CalculateMax.
                keeping = true;
                foreach (TriPoint tp in data.Data)
                {
                    if (tp.IsHighlited)
                    {
                        canKeep = true;
                        break;
                    }
                }
                if (!canKeep) return;
                canKeep = false;

                // Only drawn points are hidden here, so points hidden by an earlier Keep stay
                // hidden and do not count toward canKeep.
                foreach (TriPoint tp in data.Data)
                {
                    if (tp.Drawn && !tp.IsHighlited)
                    {
                        tp.MustBeDrawn = false;
                        canKeep = true;
                    }
                }
                if (canKeep)
                {
                    // keepedChart is set before redrawing, so CalculateMax narrows the range to
                    // the highlighted points.
                    keepedChart = true;
                    DrawBubbles(true);
                    // The resize pass rebuilds every bubble still drawn; this pass removes the
                    // ones just hidden, as the band selection does after its Keep.
                    DrawBubbles();
                }
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }

        /// <summary>
        /// Returns first when data entry is pending on the owner screen, and the finally block
        /// still clears the wait cursor. For each highlighted point, the row attributes at its
        /// ID.Id are added to the selection list that ApplySelection hands to the callback.
        /// </summary>
        public void Selection()
        {
            try
            {
                if (!BoardClientUtils.CheckPendingDataEntry(MainControl.OwnerScreenObj)) return;
                MouseManager.SetWait();
                keeping = false;
                if (MainControl.Layout == null) return;
                MainControl.ApplySelection(MainControl, (selectionList) =>
                                                                  {
                                                          foreach (TriPoint point in data.Data.Where(p => p.IsHighlited))
                                                          {
                                                              // ID.Id must be present in
                                                              // Result.SpreadRowAttributes for every highlighted
                                                              // point.
                                                              SpreadRowAttribute attribute = MainControl.Result.SpreadRowAttributes[point.ID.Id];
                                                              ToolboxControlActions.FillSelection(MainControl.Result, MainControl.Layout.CoreLayout, selectionList,
                                                                                 attribute);
                                                          }
                                                      });
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }

        /// <summary>
        /// Restores the unzoomed, unpanned view and clears keeping. Only after a Keep does it also
        /// mark every point to be drawn and rebuild, so points hidden by Keep come back; otherwise
        /// the bubbles are left as they are.
        /// </summary>
        public void Reset()
        {
            try
            {
                MouseManager.SetWait();
                keeping = false;
                zoomValue = 1.0;
                chartTranslation.X = 0;
                chartTranslation.Y = 0;
                chartZoom.ScaleX = 1;
                chartZoom.ScaleY = 1;

                if (keepedChart)
                {
                    keepedChart = false;
                    foreach (TriPoint tp in data.Data)
                    {
                        tp.MustBeDrawn = true;
                    }
                    DrawBubbles(true);
                }
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }
        #endregion
        #endregion

        #region Dependency handlers
        /// <summary>
        /// Moves the PropertyChanged subscription from the old configuration object to the new one,
        /// so only the current object triggers axis updates and a replaced one no longer calls into
        /// this control.
        /// </summary>
        private static void ConfigurationPropertiesChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            BubbleChartControl ctl = (BubbleChartControl)dpo;

            if (e.NewValue != null)
            {
                BubbleChart3DConfigurationProperties val = (BubbleChart3DConfigurationProperties)e.NewValue;
                val.PropertyChanged += ctl.newVal_PropertyChanged;
            }

            if (e.OldValue != null)
            {
                BubbleChart3DConfigurationProperties val = (BubbleChart3DConfigurationProperties)e.OldValue;
                val.PropertyChanged -= ctl.newVal_PropertyChanged;
            }
        }

        /// <summary>
        /// Only the two axis value properties need code here, since colours and fonts reach the
        /// elements through bindings. Appending "Rescaled" to the property name gives
        /// AxisXValueRescaled or AxisYValueRescaled, refreshing the matching axis line binding
        /// before the labels move.
        /// </summary>
        void newVal_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AxisXValue" || e.PropertyName == "AxisYValue")
            {
                NotifyPropertyChanged(e.PropertyName + "Rescaled");
                ReDrawAxesLabels();
            }
        }

        /// <summary>
        /// Ignored until the control is initialized and while data is null. Turning off hides every
        /// cluster. Turning on shows only clusters with some point neither drawn nor due to be
        /// drawn, as recorded in AllPointsDrawn. The incremental redraw then adds or removes
        /// cluster elements, and InvalidateRequerySuggested makes WPF re-query command CanExecute
        /// states.
        /// </summary>
        private static void IsShowingClustersChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (BubbleChartControl)dpo;
            if (!ctl.IsInitialized || ctl.data == null) return;

            bool val = (bool)e.NewValue;
            if (!val)
            {
                foreach (var a in ctl.areaBubbles)
                {
                    a.MustBeDrawn = false;
                }
            }
            else
            {
                foreach (var a in ctl.areaBubbles)
                {
                    if (!a.AllPointsDrawn)
                    {
                        a.MustBeDrawn = true;
                    }
                }
            }
            ctl.DrawBubbles();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Ignored until the control is initialized and while data is null. Above 5000 points,
        /// confirmation is asked the first time; declining returns without touching the clusters,
        /// although the property itself keeps its new value.
        /// </summary>
        private static void IsClusterizedChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (BubbleChartControl)dpo;
            if (!ctl.IsInitialized || ctl.data == null) return;

            var val = (bool)e.NewValue;
            if (ctl.data.Data.Count > 5000 && !ctl.firstWarning)
            {
                var result =
                    BoardMessageBox.Show("Depending on your data size this operation may take several seconds." + "\r\n" +
                                    "Are you sure?", "BubbleChart 3D", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (MessageBoxResult.Yes.Equals(result))
                {
                    ctl.firstWarning = true;

                }
                else
                {
                    return;
                }
            }
            // Turning on calls ShowAndHideRealBubbles on each cluster and shows it, and turning
            // off calls HideAndShowRealBubbles and hides it. IsShowingClusters is set to match,
            // which can redraw through its own callback before the redraw here.
            if (val)
            {
                foreach (var a in ctl.areaBubbles)
                {
                    a.ShowAndHideRealBubbles();
                    a.MustBeDrawn = true;
                }
                ctl.IsShowingClusters = true;
            }
            else
            {
                foreach (var a in ctl.areaBubbles)
                {
                    a.HideAndShowRealBubbles();
                    a.MustBeDrawn = false;
                }
                ctl.IsShowingClusters = false;
            }
            ctl.DrawBubbles();
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion

        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises change notification for the plain CLR properties that bindings read on this
        /// control: Tool, AxisXValueRescaled and AxisYValueRescaled.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        /// <summary>
        /// Hovering the grid reveals the toolbar expander and its container.
        /// </summary>
        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            ExpanderContainer.Visibility = Visibility.Visible;
            Expander.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Leaving the grid collapses only the container; Expander's own Visibility stays Visible.
        /// </summary>
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            ExpanderContainer.Visibility = Visibility.Collapsed;
        }

    }
}
