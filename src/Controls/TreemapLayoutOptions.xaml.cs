/*
 * Lets the user edit a treemap layout's value blocks and color blocks by drag and drop. A
 * left-button press on a list item starts a Move drag that carries the item's bound object.
 * Dropping on one of two target lists passes the dragged Block to the matching add method of
 * TempUserLayout, and delete buttons remove the Block held in their Tag. Each add or remove is
 * followed by NotifyStoplightChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUILibrary;
using UserControl = BoardUILibrary.LayoutOptionUserControl;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for TreemapLayoutOptions.xaml
    /// </summary>
    public partial class TreemapLayoutOptions : UserControl
    {
        public TreemapLayoutOptions()
        {
            InitializeComponent();
        }

        #region Treemap Customization

        /// <summary>
        /// Only presses that land on the item's ContentPresenter, either directly or as the child
        /// of a Border, start a drag; any other source returns without selecting the item.
        /// </summary>
        private void ListViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContentPresenter source = null;

            if (e.Source is ContentPresenter)
            {
                source = (ContentPresenter)e.Source;
            }
            else if (e.Source is Border && ((Border)e.Source).Child is ContentPresenter)
            {
                source = (ContentPresenter)((Border)e.Source).Child;
            }

            if (source == null)
                return;

            ((ListViewItem)sender).IsSelected = true;
            BoardBaseClasses.BoardBindableClass item = (BoardBaseClasses.BoardBindableClass)source.Content;
            // The drag starts from the presenter's parent, carries the bound content as its data
            // and allows only the Move effect.
            DependencyObject d = source.Parent;
            DragDrop.DoDragDrop(d, item, DragDropEffects.Move);
        }

        /// <summary>
        /// target guards the drop; when it returns false the event stays unhandled and the layout
        /// is left unchanged.
        /// </summary>
        private void ListViewDrop(Func<bool> target, Action<Block> action, DragEventArgs e)
        {
            if (!target())
                return;

            // Reads the payload in the first format the drag data reports.
            Block block = e.Data.GetData(e.Data.GetFormats()[0]) as Block;

            action(block);

            NotifyStoplightChanged();

            e.Handled = true;
        }

        private void ListViewTreemapValueBlocks_Drop(object sender, DragEventArgs e)
        {
            // Accepts only drops on the value-block list, and only while the layout being edited
            // is a TreemapLayout.
            ListViewDrop(() => sender == ListViewTreeampBlocksTarget && TempUserLayout is TreemapLayout, block => { ((TreemapLayout)TempUserLayout).AddValueBlock(block); }, e);
        }

        private void ListViewTreemapColorBlocks_Drop(object sender, DragEventArgs e)
        {
            ListViewDrop(() => sender == ListViewTreeampBlocksColor && TempUserLayout is TreemapLayout, block => { ((TreemapLayout)TempUserLayout).AddColorBlock(block); }, e);
        }

        private void TreemapBlockRemove_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // The Block to remove is carried in the delete button's Tag.
            DeleteButton button = (DeleteButton)sender;
            ((TreemapLayout)TempUserLayout).RemoveValueBlock((Block)button.Tag);
            NotifyStoplightChanged();
        }

        private void TreemapColorBlockRemove_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            DeleteButton button = (DeleteButton)sender;
            ((TreemapLayout)TempUserLayout).RemoveColorBlock((Block)button.Tag);
            NotifyStoplightChanged();
        }

        #endregion Treemap Customization
    }
}
