// Stand-in for Telerik UI for WPF: the visual items of the classic chart (point marks, item
// labels). The stand-in creates none.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls.Charting
{
    /// <summary>
    /// The mark drawn at a point of a line series; its data context is the point.
    /// </summary>
    public class PointMark : Control
    {
        /// <summary>
        /// The fill of the mark.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            "Fill", typeof(Brush), typeof(PointMark), new PropertyMetadata(null));

        /// <summary>
        /// The shape of the mark.
        /// </summary>
        public static readonly DependencyProperty ShapeProperty = DependencyProperty.Register(
            "Shape", typeof(MarkerShape), typeof(PointMark), new PropertyMetadata(MarkerShape.Circle));

        /// <summary>
        /// Gets or sets the fill of the mark.
        /// </summary>
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shape of the mark.
        /// </summary>
        public MarkerShape Shape
        {
            get { return (MarkerShape)GetValue(ShapeProperty); }
            set { SetValue(ShapeProperty, value); }
        }
    }

    /// <summary>
    /// The label of a series item.
    /// </summary>
    public class SeriesItemLabel : ContentControl
    {
    }

    /// <summary>
    /// The shapes of point marks.
    /// </summary>
    public enum MarkerShape
    {
        /// <summary>A circle.</summary>
        Circle,

        /// <summary>A diamond.</summary>
        Diamond
    }
}
