/*
 * Lets the user move one part of each chart (the chart, legend or title, chosen by ElementToMove)
 * to one of nine fixed positions inside its container. A button click supplies the target
 * position, taken either from the button's Tag or from DefaultElementPosition. UpdatePosition then
 * walks the NewChartControl items in ParentReferenceObjects, measures the chosen part against the
 * chart's container and writes the resulting BoardPointSize into the matching property of
 * NewChartConfigurationProperties. ParentReferenceObjects must be set before any click. A change
 * to either ElementToMove or DefaultElementPosition raises notifications for both.
 */
namespace BoardToolbox.Controls {
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using BoardBaseClasses;
    using BoardClientLibrary;
    using BoardUtilities;


    /// <summary>
    ///     Interaction logic for ElementPositionConfigurator.xaml
    /// </summary>
    public partial class ElementPositionConfigurator : BoardBindableUserControl {
        #region C'tors

        public ElementPositionConfigurator() {
            InitializeComponent();
        }

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Registered without metadata, so its default is null and no change callback runs;
        /// UpdatePosition enumerates it directly, so it has to be bound before a position is
        /// applied.
        /// </summary>
        public static readonly DependencyProperty ParentReferenceObjectsProperty =
            DependencyProperty.Register(
                "ParentReferenceObjects",
                typeof(ReadOnlyCollection<BoardBaseControl>),
                typeof(ElementPositionConfigurator));

        /// <summary>
        /// Defaults to ChartUI, which makes UpdatePosition move chart.Chart.
        /// </summary>
        public static readonly DependencyProperty ElementToMoveProperty =
            DependencyProperty.Register(
                "ElementToMove",
                typeof(NewChartPart),
                typeof(ElementPositionConfigurator),
                new FrameworkPropertyMetadata(
                    NewChartPart.ChartUI,
                    new PropertyChangedCallback(PropertyChangedCallback)));

        /// <summary>
        /// Defaults to TopLeft; the default-position button applies whatever value this holds at
        /// click time.
        /// </summary>
        public static readonly DependencyProperty DefaultElementPositionProperty =
            DependencyProperty.Register(
                "DefaultElementPosition",
                typeof(ElementPosition),
                typeof(ElementPositionConfigurator),
                new FrameworkPropertyMetadata(
                    ElementPosition.TopLeft,
                    new PropertyChangedCallback(PropertyChangedCallback)));

        #endregion

        #region Properties

        /// <summary>
        /// Both registered properties share this callback, and it cannot tell which one changed. It
        /// therefore raises notifications for both names through the base class, so a change to
        /// either property refreshes bindings on both.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs propertyChangedEventArgs) {
            var elementPositionConfigurator = dependencyObject as ElementPositionConfigurator;
            if (elementPositionConfigurator != null) {
                elementPositionConfigurator.NotifyPropertyChanged("ElementToMove");
                elementPositionConfigurator.NotifyPropertyChanged("DefaultElementPosition");
            }
        }

        public NewChartPart ElementToMove {
            get { return (NewChartPart)GetValue(ElementToMoveProperty); }
            set { SetValue(ElementToMoveProperty, value); }
        }

        public ElementPosition DefaultElementPosition {
            get { return (ElementPosition)GetValue(DefaultElementPositionProperty); }
            set { SetValue(DefaultElementPositionProperty, value); }
        }

        public ReadOnlyCollection<BoardBaseControl> ParentReferenceObjects
        {
            get { return (ReadOnlyCollection<BoardBaseControl>)GetValue(ParentReferenceObjectsProperty); }
            set { SetValue(ParentReferenceObjectsProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handler for the ribbon-style button that passes ExecuteRoutedEventArgs; it ignores the
        /// sender and applies DefaultElementPosition.
        /// </summary>
        private void DefaultElementPositionButton_OnClick(object sender, ExecuteRoutedEventArgs e) {
            UpdatePosition(DefaultElementPosition);
        }

        private void ElementPositionButton_OnClick(object sender, RoutedEventArgs e) {
            var imageButton = sender as ImageButton;
            if (imageButton == null)
                return;


            // The Tag must hold a boxed ElementPosition; a value of another type makes this cast
            // throw InvalidCastException, and a null Tag throws NullReferenceException on
            // unboxing.
            var elementPosition = (ElementPosition)imageButton.Tag;
            UpdatePosition(elementPosition);
        }

        private void UpdatePosition(ElementPosition position) {
            // OfType keeps only elements that are NewChartControl, so other controls in the
            // collection are skipped and every matching chart receives the same position.
            foreach (var chart in ParentReferenceObjects.OfType<NewChartControl>()) {
                if (chart == null)
                    return;

                // ElementToMove decides both which element is measured and which configuration
                // property is written; a value outside these three cases leaves the chart
                // unchanged.
                switch (ElementToMove) {
                    case NewChartPart.ChartUI:
                        chart.NewChartConfigurationProperties.ChartPointSize =
                            ConvertElementPositionToBoardPointSize(chart.ChartContainer, chart.Chart, position);
                        break;
                    case NewChartPart.Legend:
                        chart.NewChartConfigurationProperties.LegendPointSize =
                            ConvertElementPositionToBoardPointSize(chart.ChartContainer, chart.Legend, position);
                        break;
                    case NewChartPart.Title:
                        chart.NewChartConfigurationProperties.TitlePointSize =
                            ConvertElementPositionToBoardPointSize(chart.ChartContainer, chart.ChartTitle, position);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the child's top-left offset within the parent plus its current size, keeping a
        /// fixed 10-unit margin from any edge it aligns to. For a 400 by 300 parent and a 100 by 50
        /// child, BottomRight gives top 300-50-10=240 and left 400-100-10=290, and CenterCenter
        /// gives top 150-25=125 and left 200-50=150. A child larger than the parent yields negative
        /// offsets, for example top 40-50-10=-20.
        /// </summary>
        private static BoardPointSize ConvertElementPositionToBoardPointSize(
            FrameworkElement parent, FrameworkElement child, ElementPosition desiredPosition) {
            double top = 0;
            double left = 0;

            // Forces any pending layout pass so the ActualWidth and ActualHeight values read below
            // reflect current sizes rather than stale or zero values.
            parent.UpdateLayout();
            child.UpdateLayout();

            // A position not matched by any case keeps top and left at 0, the parent's corner with
            // no margin.
            switch (desiredPosition) {
                case ElementPosition.TopLeft:
                    top = 10;
                    left = 10;
                    break;
                case ElementPosition.LeftCenter:
                    top = ((parent.ActualHeight / 2) - (child.ActualHeight / 2));
                    left = 10;
                    break;
                case ElementPosition.BottomLeft:
                    top = (parent.ActualHeight - child.ActualHeight - 10);
                    left = 10;
                    break;
                case ElementPosition.TopCenter:
                    top = 10;
                    left = ((parent.ActualWidth / 2) - (child.ActualWidth / 2));
                    break;
                case ElementPosition.CenterCenter:
                    top = ((parent.ActualHeight / 2) - (child.ActualHeight / 2));
                    left = ((parent.ActualWidth / 2) - (child.ActualWidth / 2));
                    break;
                case ElementPosition.BottomCenter:
                    top = (parent.ActualHeight - child.ActualHeight - 10);
                    left = ((parent.ActualWidth / 2) - (child.ActualWidth / 2));
                    break;
                case ElementPosition.TopRight:
                    top = 10;
                    left = (parent.ActualWidth - child.ActualWidth - 10);
                    break;
                case ElementPosition.RightCenter:
                    top = ((parent.ActualHeight / 2) - (child.ActualHeight / 2));
                    left = (parent.ActualWidth - child.ActualWidth - 10);
                    break;
                case ElementPosition.BottomRight:
                    top = (parent.ActualHeight - child.ActualHeight - 10);
                    left = (parent.ActualWidth - child.ActualWidth - 10);
                    break;
            }

            // Width and Height come from the child's measured size, so the stored size matches the
            // element as it is currently laid out.
            return new BoardPointSize {
                X = left,
                Y = top,
                Height = child.ActualHeight,
                Width = child.ActualWidth
            };
        }

        #endregion
    }
}
