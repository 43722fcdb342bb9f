// Stand-in for Telerik UI for WPF: the drop-down button. A click opens a popup under the button
// with its drop-down content, which takes the button's data context.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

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

        private Popup _dropDown;

        /// <summary>
        /// Gets or sets what the drop-down shows.
        /// </summary>
        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }

        /// <summary>
        /// Opens the drop-down; a click outside it closes it.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            if (_dropDown == null)
            {
                _dropDown = new Popup { PlacementTarget = this, StaysOpen = false, Child = DropDownContent as UIElement };
                _dropDown.SetBinding(DataContextProperty, new Binding("DataContext") { Source = this });
            }
            _dropDown.IsOpen = true;
        }
    }
}
