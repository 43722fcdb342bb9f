// Stand-in for Telerik UI for WPF: the element shown under the pointer while tree view items are
// dragged.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.TreeView
{
    /// <summary>
    /// Shows what is dragged and whether it can be dropped here.
    /// </summary>
    public class TreeViewDragCue : ContentControl
    {
        /// <summary>
        /// What the drop would do, as shown to the user.
        /// </summary>
        public static readonly DependencyProperty DragActionContentProperty = DependencyProperty.Register(
            "DragActionContent", typeof(object), typeof(TreeViewDragCue), new PropertyMetadata(null));

        /// <summary>
        /// Whether the payload can be dropped where the pointer is.
        /// </summary>
        public static readonly DependencyProperty IsDropPossibleProperty = DependencyProperty.Register(
            "IsDropPossible", typeof(bool), typeof(TreeViewDragCue), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets what the drop would do.
        /// </summary>
        public object DragActionContent
        {
            get { return GetValue(DragActionContentProperty); }
            set { SetValue(DragActionContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the payload can be dropped where the pointer is.
        /// </summary>
        public bool IsDropPossible
        {
            get { return (bool)GetValue(IsDropPossibleProperty); }
            set { SetValue(IsDropPossibleProperty, value); }
        }
    }
}
