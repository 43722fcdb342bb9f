// Stand-in for Telerik UI for WPF: the parts of the classic chart's view (area, legend, title,
// axes). They hold their settings; nothing is drawn.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.Charting
{
    /// <summary>
    /// The view of a classic chart: its area, legend and title.
    /// </summary>
    public class ChartDefaultView : Control
    {
        /// <summary>
        /// The area the series are shown in.
        /// </summary>
        public static readonly DependencyProperty ChartAreaProperty = DependencyProperty.Register(
            "ChartArea", typeof(ChartArea), typeof(ChartDefaultView), new PropertyMetadata(null));

        /// <summary>
        /// The legend.
        /// </summary>
        public static readonly DependencyProperty ChartLegendProperty = DependencyProperty.Register(
            "ChartLegend", typeof(ChartLegend), typeof(ChartDefaultView), new PropertyMetadata(null));

        /// <summary>
        /// The title.
        /// </summary>
        public static readonly DependencyProperty ChartTitleProperty = DependencyProperty.Register(
            "ChartTitle", typeof(ChartTitle), typeof(ChartDefaultView), new PropertyMetadata(null));

        /// <summary>
        /// Creates the view with an empty area, a legend and a title.
        /// </summary>
        public ChartDefaultView()
        {
            ChartArea = new ChartArea();
            ChartLegend = new ChartLegend();
            ChartTitle = new ChartTitle();
        }

        /// <summary>
        /// Gets or sets the area the series are shown in.
        /// </summary>
        public ChartArea ChartArea
        {
            get { return (ChartArea)GetValue(ChartAreaProperty); }
            set { SetValue(ChartAreaProperty, value); }
        }

        /// <summary>
        /// Gets or sets the legend.
        /// </summary>
        public ChartLegend ChartLegend
        {
            get { return (ChartLegend)GetValue(ChartLegendProperty); }
            set { SetValue(ChartLegendProperty, value); }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public ChartTitle ChartTitle
        {
            get { return (ChartTitle)GetValue(ChartTitleProperty); }
            set { SetValue(ChartTitleProperty, value); }
        }
    }

    /// <summary>
    /// The area of a classic chart: its series, axes and selected items.
    /// </summary>
    public class ChartArea : Control
    {
        /// <summary>
        /// The horizontal axis.
        /// </summary>
        public static readonly DependencyProperty AxisXProperty = DependencyProperty.Register(
            "AxisX", typeof(AxisX), typeof(ChartArea), new PropertyMetadata(null));

        /// <summary>
        /// The vertical axis.
        /// </summary>
        public static readonly DependencyProperty AxisYProperty = DependencyProperty.Register(
            "AxisY", typeof(AxisY), typeof(ChartArea), new PropertyMetadata(null));

        /// <summary>
        /// Whether series are animated as they appear.
        /// </summary>
        public static readonly DependencyProperty EnableAnimationsProperty = DependencyProperty.Register(
            "EnableAnimations", typeof(bool), typeof(ChartArea), new PropertyMetadata(true));

        /// <summary>
        /// Whether changes of the data are animated.
        /// </summary>
        public static readonly DependencyProperty EnableTransitionAnimationsProperty = DependencyProperty.Register(
            "EnableTransitionAnimations", typeof(bool), typeof(ChartArea), new PropertyMetadata(true));

        /// <summary>
        /// Whether item labels are moved apart so that they do not overlap.
        /// </summary>
        public static readonly DependencyProperty SmartLabelsEnabledProperty = DependencyProperty.Register(
            "SmartLabelsEnabled", typeof(bool), typeof(ChartArea), new PropertyMetadata(false));

        private readonly ObservableCollection<DataSeries> _dataSeries = new ObservableCollection<DataSeries>();
        private readonly HashSet<DataPoint> _selectedItems = new HashSet<DataPoint>();

        /// <summary>
        /// Creates the area with both axes and no series.
        /// </summary>
        public ChartArea()
        {
            AxisX = new AxisX();
            AxisY = new AxisY();
        }

        /// <summary>
        /// Raised when the user clicks an item of a series.
        /// </summary>
        public event System.EventHandler<ChartItemClickEventArgs> ItemClick;

        /// <summary>
        /// The series shown.
        /// </summary>
        public ObservableCollection<DataSeries> DataSeries
        {
            get { return _dataSeries; }
        }

        /// <summary>
        /// Gets or sets the horizontal axis.
        /// </summary>
        public AxisX AxisX
        {
            get { return (AxisX)GetValue(AxisXProperty); }
            set { SetValue(AxisXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical axis.
        /// </summary>
        public AxisY AxisY
        {
            get { return (AxisY)GetValue(AxisYProperty); }
            set { SetValue(AxisYProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether series are animated as they appear.
        /// </summary>
        public bool EnableAnimations
        {
            get { return (bool)GetValue(EnableAnimationsProperty); }
            set { SetValue(EnableAnimationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether changes of the data are animated.
        /// </summary>
        public bool EnableTransitionAnimations
        {
            get { return (bool)GetValue(EnableTransitionAnimationsProperty); }
            set { SetValue(EnableTransitionAnimationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether item labels are moved apart so that they do not overlap.
        /// </summary>
        public bool SmartLabelsEnabled
        {
            get { return (bool)GetValue(SmartLabelsEnabledProperty); }
            set { SetValue(SmartLabelsEnabledProperty, value); }
        }

        /// <summary>
        /// Selects the item; an item already selected stays so.
        /// </summary>
        public void SelectItem(DataPoint item)
        {
            _selectedItems.Add(item);
        }

        /// <summary>
        /// Unselects the item; an item not selected stays so.
        /// </summary>
        public void UnselectItem(DataPoint item)
        {
            _selectedItems.Remove(item);
        }
    }

    /// <summary>
    /// The legend of a classic chart.
    /// </summary>
    public class ChartLegend : HeaderedItemsControl
    {
    }

    /// <summary>
    /// The title of a classic chart.
    /// </summary>
    public class ChartTitle : ContentControl
    {
        /// <summary>
        /// The thickness of the border around the title's own border.
        /// </summary>
        public static readonly DependencyProperty OuterBorderThicknessProperty = DependencyProperty.Register(
            "OuterBorderThickness", typeof(Thickness), typeof(ChartTitle), new PropertyMetadata(default(Thickness)));

        /// <summary>
        /// Gets or sets the thickness of the border around the title's own border.
        /// </summary>
        public Thickness OuterBorderThickness
        {
            get { return (Thickness)GetValue(OuterBorderThicknessProperty); }
            set { SetValue(OuterBorderThicknessProperty, value); }
        }
    }
}
