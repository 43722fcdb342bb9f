/*
 * Lets a user rearrange the heatmap layout's value blocks by drag and drop. A left mouse press on
 * a list item starts a move drag that carries the item's bound data. A drop on the value-block
 * target list adds the dragged Block to TempUserLayout, and a delete button removes one. Both the
 * add and the remove paths call NotifyStoplightChanged after they change the layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardUILibrary;

namespace BoardToolbox.BoardToolboxControls.HeatmapControl.LayoutWinCustomization
{
    /// <summary>
    /// Logica di interazione per HeatmapLayoutOptions.xaml
    /// </summary>
    public partial class HeatmapLayoutOptions
    {
        public HeatmapLayoutOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Finds the clicked ContentPresenter, either directly or as the child of a Border, and
        /// ignores presses anywhere else in the item. The item is selected before DoDragDrop
        /// because that call blocks until the drag ends.
        /// </summary>
        private void ListViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContentPresenter contentPresenter = null;

            if (e.Source is ContentPresenter)
            {
                contentPresenter = e.Source as ContentPresenter;
            }

            else if (e.Source is Border && ((Border)e.Source).Child is ContentPresenter)
            {
                contentPresenter = ((Border)e.Source).Child as ContentPresenter;
            }

            if (contentPresenter == null)
            {
                return;
            }

            ((ListViewItem)sender).IsSelected = true;
            // The cast throws if the presenter's content is not a BoardBindableClass; the
            // presenter's logical parent is used as the drag source.
            var data = (BoardBindableClass)contentPresenter.Content;
            var source = contentPresenter.Parent;

            DragDrop.DoDragDrop(source, data, DragDropEffects.Move);
        }

        /// <summary>
        /// Shared drop routine: the target predicate decides whether the drop applies. Only then is
        /// the payload read in the first format the data object lists, cast to Block (null if it is
        /// not one), passed to action, and the event marked handled.
        /// </summary>
        private void ListViewDrop(Func<bool> target, Action<Block> action, DragEventArgs e)
        {
            if (target())
            {
                var block = e.Data.GetData(e.Data.GetFormats()[0]) as Block;
                action(block);
                NotifyStoplightChanged();
                e.Handled = true;
            }
        }

        #region Heatmap Values ListView Event Handling

        private void ListViewHeatmapValueBlocks_Drop(object sender, DragEventArgs e)
        {
            // Accepts the drop only on ListViewHeatmapBlocksTarget and only while the temporary
            // layout is a HeatmapLayout, which makes the cast in the action valid.
            ListViewDrop(() => sender == ListViewHeatmapBlocksTarget && TempUserLayout is HeatmapLayout,
                        block => ((HeatmapLayout)TempUserLayout).AddValueBlock(block), e);
        }

        #endregion

        private void HeatmapBlockRemove_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The Block to remove travels in the delete button's Tag; this path casts
            // TempUserLayout to HeatmapLayout without the type check used on drop.
            var deleteButton = (DeleteButton)sender;
            ((HeatmapLayout)TempUserLayout).RemoveValueBlock((Block)deleteButton.Tag);
            NotifyStoplightChanged();
        }
    }
}
