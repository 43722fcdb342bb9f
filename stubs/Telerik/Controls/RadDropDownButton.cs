// Stand-in for Telerik UI for WPF: the drop-down button. It holds its drop-down content; no
// popup is drawn.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A button that opens a drop-down with its own content.
    /// </summary>
    public class RadDropDownButton : Button
    {
        /// <summary>
        /// What the drop-down shows.
        /// </summary>
        public static readonly DependencyProperty DropDownContentProperty = DependencyProperty.Register(
            "DropDownContent", typeof(object), typeof(RadDropDownButton), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets what the drop-down shows.
        /// </summary>
        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }
    }
}
