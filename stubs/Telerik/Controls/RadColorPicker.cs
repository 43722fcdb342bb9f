// Stand-in for Telerik UI for WPF: the colour picker. It holds the selected colour; no palette
// is drawn.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Lets the user pick a colour.
    /// </summary>
    public class RadColorPicker : Control
    {
        /// <summary>
        /// The picked colour; binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(RadColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    }
}
