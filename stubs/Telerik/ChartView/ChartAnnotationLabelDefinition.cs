// Stand-in for Telerik UI for WPF (ChartView): how the label of a chart annotation (such as the
// value shown on a crosshair line) is placed and formatted. It holds its settings; nothing is drawn.
using System.Windows;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// The placement and text format of an annotation's label.
    /// </summary>
    public class ChartAnnotationLabelDefinition
    {
        /// <summary>
        /// Gets or sets the composite format of the label's value, such as "{0:#,##0.00}"; null
        /// shows the value as it is.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets where the label lies across the annotation.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; set; }
    }
}
