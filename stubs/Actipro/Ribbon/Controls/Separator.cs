// Stand-in for Actipro's ribbon control library: the separator between ribbon menu items.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A separator between menu items, which may carry a title; a WPF separator.
    /// </summary>
    public class Separator : System.Windows.Controls.Separator
    {
        /// <summary>
        /// Identifies the <see cref="Label"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(Separator));

        /// <summary>
        /// Creates a separator without a title.
        /// </summary>
        public Separator()
        {
        }

        /// <summary>
        /// Creates a separator with a title.
        /// </summary>
        /// <param name="label">The title of the items that follow.</param>
        public Separator(string label)
        {
            Label = label;
        }

        /// <summary>
        /// The title of the items that follow; null when there is none.
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }
}
