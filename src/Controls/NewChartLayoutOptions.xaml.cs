/*
 * Code-behind for a WPF layout options control that edits the NewChartLayout held in
 * TempUserLayout through drag and drop. Pressing an item starts a drag that carries its bound
 * object. A drop on the value-block list adds a value block, and a drop on the coordinates target
 * sets ColorBlockId. Delete buttons remove a value block or reset ColorBlockId, and checkboxes add
 * or remove block ids in CustomSeriesAttributesBlockIds. Every handler except the checkbox handler
 * calls NotifyStoplightChanged after changing the layout.
 */
using System;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using BoardUILibrary;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for NewChartLayoutOptions.xaml
    /// </summary>
    public partial class NewChartLayoutOptions : LayoutOptionUserControl
    {
        /// <summary>
        /// ctor
        /// </summary>
        public NewChartLayoutOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A drag starts only when the press lands on a ContentPresenter, either directly or as the
        /// child of a Border. Presses anywhere else return before the item is selected or a drag
        /// begins. The presenter's parent is the drag source.
        /// </summary>
        private void ListViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContentPresenter content = null;
            if (e.Source is ContentPresenter)
            {
                content = (ContentPresenter)e.Source;
            }
            else if (e.Source is Border && ((Border)e.Source).Child is ContentPresenter)
            {
                content = (ContentPresenter)((Border)e.Source).Child;
            }
            if (content == null)
            {
                return;
            }
            ((ListViewItem)sender).IsSelected = true;
            // This cast throws if the presented content is not a BoardBindableClass.
            var obj = (BoardBindableClass)content.Content;
            var parent = content.Parent;
            DragDrop.DoDragDrop(parent, obj, DragDropEffects.Move);
        }

        /// <summary>
        /// Shared drop handling: the target predicate decides whether the drop is accepted. The
        /// payload is read from the first format the data object reports and is cast with "as", so
        /// a non-Block payload reaches the action as null. Only accepted drops notify and set
        /// Handled.
        /// </summary>
        private void ListViewDrop(Func<bool> target, Action<Block> action, DragEventArgs e)
        {
            if (target.Invoke())
            {
                var block = e.Data.GetData(e.Data.GetFormats()[0]) as Block;
                action.Invoke(block);
                NotifyStoplightChanged();
                e.Handled = true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private void ListViewNewChartValueBlocks_Drop(object sender, DragEventArgs e)
        {
            // Drops are accepted only on ListViewNewChartBlocksTarget, and only while
            // TempUserLayout is a NewChartLayout, so the cast inside the action cannot fail.
            ListViewDrop(
                () => sender == ListViewNewChartBlocksTarget && TempUserLayout is NewChartLayout,
                block => ((NewChartLayout) TempUserLayout).AddValueBlock(block),
                e);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private void NewChartBlockRemove_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // The button's Tag carries the block to remove. Its id is also removed from
            // CustomSeriesAttributesBlockIds, so the custom-attribute list does not keep an id for
            // a removed block.
            var deleteButton = (DeleteButton)sender;
            var layout = (NewChartLayout)TempUserLayout;
            var block = (Block) deleteButton.Tag;
            layout.RemoveValueBlock(block);
            NotifyStoplightChanged();
            layout.CustomSeriesAttributesBlockIds.Remove(block.ID);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var checkbox = (CheckBox)sender;
            var block = (Block)checkbox.Tag;
            var layout = (NewChartLayout)TempUserLayout;
            // IsChecked is nullable, so an indeterminate (null) state counts as unchecked and
            // removes the id.
            if (checkbox.IsChecked == true)
                layout.CustomSeriesAttributesBlockIds.Add(block.ID);
            else
                layout.CustomSeriesAttributesBlockIds.Remove(block.ID);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private void CoordinatesLatitude_Drop(object sender, DragEventArgs e)
        {
            // The drop is ignored unless the data offers exactly one format, unlike the
            // value-block drop, which takes the first of any number.
            if (e.Data.GetFormats().GetLength(0) != 1)
            {
                return;
            }

            Block draggedBlock = e.Data.GetData(e.Data.GetFormats()[0]) as Block;
            if (draggedBlock == null)
            {
                return;
            }
            ((NewChartLayout) TempUserLayout).ColorBlockId = draggedBlock.ID;
            NotifyStoplightChanged();
            e.Handled = true;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private void DeleteButton_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            ((NewChartLayout) TempUserLayout).ColorBlockId = Guid.Empty;
            // Notifies in the same way as the drop handlers after ColorBlockId is reset.
            NotifyStoplightChanged();
        }
    }
}
