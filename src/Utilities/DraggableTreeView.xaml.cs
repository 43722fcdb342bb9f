/*
 * A tree view that starts a move drag of an item's content when the left mouse button goes down on
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BoardToolbox.Utilities
{
    /// <summary>
    /// Interaction logic for DraggableTreeView.xaml
    /// </summary>
    public partial class DraggableTreeView : TreeView
    {
        public DraggableTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Senders that are not a ContentPresenter are ignored; WPF's DoDragDrop blocks until the
        /// drop ends.
        /// </summary>
        public void TreeViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is ContentPresenter)
            {
                DragDrop.DoDragDrop(sender as DependencyObject, (sender as ContentPresenter).Content, DragDropEffects.Move);
            }
        }
    }
}
