// Stand-in for Telerik UI for WPF (chart view model): points, rectangles and value ranges of the
// chart layout.
namespace Telerik.Charting
{
    /// <summary>
    /// A point of the chart layout.
    /// </summary>
    public struct RadPoint
    {
        /// <summary>
        /// Creates the point at x, y.
        /// </summary>
        public RadPoint(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// The horizontal position.
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// The vertical position.
        /// </summary>
        public double Y { get; private set; }
    }

    /// <summary>
    /// A rectangle of the chart layout, from its top-left corner.
    /// </summary>
    public struct RadRect
    {
        /// <summary>
        /// Creates the rectangle at x, y with the width and height.
        /// </summary>
        public RadRect(double x, double y, double width, double height) : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// The left edge.
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// The top edge.
        /// </summary>
        public double Y { get; private set; }

        /// <summary>
        /// The width.
        /// </summary>
        public double Width { get; private set; }

        /// <summary>
        /// The height.
        /// </summary>
        public double Height { get; private set; }

        /// <summary>
        /// The right edge.
        /// </summary>
        public double Right
        {
            get { return X + Width; }
        }
    }

    /// <summary>
    /// The values from <see cref="Minimum"/> to <see cref="Maximum"/>.
    /// </summary>
    public struct ValueRange<T>
    {
        /// <summary>
        /// Creates the range from minimum to maximum.
        /// </summary>
        public ValueRange(T minimum, T maximum) : this()
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        /// <summary>
        /// The lowest value.
        /// </summary>
        public T Minimum { get; private set; }

        /// <summary>
        /// The highest value.
        /// </summary>
        public T Maximum { get; private set; }
    }

    /// <summary>
    /// A node of the chart layout that has a slot: the rectangle it is arranged in.
    /// </summary>
    public class LayoutNode
    {
        /// <summary>
        /// The rectangle the node is arranged in.
        /// </summary>
        public RadRect LayoutSlot { get; internal set; }
    }

    /// <summary>
    /// The model of one axis label: its content, its index among the labels and where it is
    /// arranged.
    /// </summary>
    public class AxisLabelModel : LayoutNode
    {
        /// <summary>
        /// The axis the label belongs to.
        /// </summary>
        public LayoutNode Parent { get; private set; }

        /// <summary>
        /// The index of the label among the axis' labels.
        /// </summary>
        public int CollectionIndex { get; private set; }

        /// <summary>
        /// Gets or sets what the label shows.
        /// </summary>
        public object Content { get; set; }

        /// <summary>
        /// Arranges the label in the rectangle. With <paramref name="shouldRoundLayout"/> the
        /// rectangle is rounded to whole units.
        /// </summary>
        public void Arrange(RadRect rect, bool shouldRoundLayout)
        {
            LayoutSlot = shouldRoundLayout
                ? new RadRect(System.Math.Round(rect.X), System.Math.Round(rect.Y), System.Math.Round(rect.Width), System.Math.Round(rect.Height))
                : rect;
        }
    }
}
