/*
 * Builds a layout on a copy of the caller's layout, across tab pages that all edit the same
 * m_Layout: a block list with add, edit, remove and reorder; an axes page that moves entities
 * between the available, by-row and by-column lists; a tile page, for tile layouts only; and an
 * options page, created the first time OptionsTabContent is set. Each edit rebuilds the affected
 * lists from m_Layout, then calls CheckLayout, which sets the bottom line and enables OK and
 * Apply. RefreshBlocks also refills the options block list and the tile page, so those always show
 * the current blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities.Globalization;

namespace BoardLayoutConfigurator
{
    /// <summary>
    /// The window in which the user builds the layout of a control: its blocks (the columns of
    /// data), the entities by row and by column, and what only that kind of layout has, on a page
    /// the control adds through <see cref="OptionsTabContent"/>, beside a list of the blocks to drag
    /// onto it; a tile layout also gets a page for its label block and value blocks. The window
    /// works on a copy of the layout; the caller takes <see cref="PersistentUserLayout"/> when the
    /// window is closed with OK or Apply. A line at the bottom tells whether the layout can run.
    /// </summary>
    public class LayoutWindow : UserControl, IDisposable
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly Button m_ApplyButton = DialogLayout.CreateButton("Apply", false, false);
        private readonly TabControl m_Tabs = new TabControl();
        private readonly ListBox m_Blocks = new ListBox { MinHeight = 150 };
        private readonly ListBox m_Available = new ListBox { MinHeight = 150, DisplayMemberPath = "Description" };
        private readonly ListBox m_Rows = new ListBox { MinHeight = 70, DisplayMemberPath = "Description" };
        private readonly ListBox m_Columns = new ListBox { MinHeight = 70, DisplayMemberPath = "Description" };
        private readonly ListBox m_OptionsBlocks = new ListBox { MinWidth = 150, Margin = new Thickness(0, 0, 10, 0) };
        private readonly ContentControl m_OptionsPage = new ContentControl();
        private readonly ComboBox m_TileLabel = new ComboBox { Margin = new Thickness(0, 2, 0, 2) };
        private readonly ListBox m_TileValues = new ListBox { MinHeight = 70, SelectionMode = SelectionMode.Multiple };
        private readonly TextBlock m_Stoplight = new TextBlock { Margin = new Thickness(10, 0, 10, 0), TextWrapping = TextWrapping.Wrap };
        private readonly Layout m_Layout;
        private readonly DataDictionary m_DataDictionary;
        private readonly List<int> m_PagerEntities;
        private readonly bool m_CanUseMultiValueAlert;
        private TabItem m_OptionsTab;
        private LayoutOptionUserControl m_OptionsTabContent;
        private bool m_IsReadingTile;

        /// <summary>
        /// Creates the window for a layout.
        /// </summary>
        /// <param name="layout">The layout to build on; it is left unchanged.</param>
        /// <param name="isOfficeAddIn">Whether the window is shown in an Office add-in.</param>
        /// <param name="title">The name of the control the layout belongs to.</param>
        /// <param name="pagerEntities">The entities that pagers of the screen set; they are not
        /// offered as rows or columns. May be null.</param>
        /// <param name="canUseMultiValueAlert">Whether the blocks may use the alerts that compare
        /// several values.</param>
        public LayoutWindow(Layout layout, bool isOfficeAddIn, string title, List<int> pagerEntities, bool canUseMultiValueAlert)
        {
            // Every page edits what Clone returns, and PersistentUserLayout hands that same object
            // back, so the caller's layout is never touched here.
            m_Layout = layout.Clone();
            IsOfficeAddIn = isOfficeAddIn;
            // A null list becomes empty, so the Contains check in RefreshAxes needs no null test.
            m_PagerEntities = pagerEntities ?? new List<int>();
            m_CanUseMultiValueAlert = canUseMultiValueAlert;
            // This may be null; RefreshAxes then shows no entities and CheckLayout reports that
            // the database is not available.
            m_DataDictionary = BoardContext.Current.GetDataDictionary(m_Layout.CoreLayout.DatabaseName);

            m_Tabs.Items.Add(new TabItem { Header = Localize.Me("Blocks"), Content = CreateBlocksPage() });
            m_Tabs.Items.Add(new TabItem { Header = Localize.Me("Axes"), Content = CreateAxesPage() });
            // Only a TileLayout gets this page; RefreshTile and WriteTile return at once for any
            // other layout.
            if (m_Layout is TileLayout)
                m_Tabs.Items.Add(new TabItem { Header = Localize.Me("Tile"), Content = CreateTilePage() });
            m_Tabs.SelectedIndex = 0;

            // The tab control is added last, so the DockPanel gives it the space left between the
            // header at the top and the stoplight at the bottom.
            var header = new TextBlock { Text = title ?? string.Empty, FontWeight = FontWeights.Bold, FontSize = 14, Margin = new Thickness(10, 10, 10, 5) };
            var content = new DockPanel();
            DockPanel.SetDock(header, Dock.Top);
            DockPanel.SetDock(m_Stoplight, Dock.Bottom);
            content.Children.Add(header);
            content.Children.Add(m_Stoplight);
            content.Children.Add(m_Tabs);

            Content = DialogLayout.Frame(content, m_OkButton, m_ApplyButton, m_CancelButton);
            // The tile page must already exist here, because RefreshBlocks fills its lists through
            // RefreshTile.
            RefreshBlocks();
            RefreshAxes();
            CheckLayout();
        }

        /// <summary>
        /// Confirms the layout.
        /// </summary>
        public Button OkButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Leaves the layout as it was.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// Confirms the layout, as OK does.
        /// </summary>
        public Button ApplyButton
        {
            get { return m_ApplyButton; }
        }

        /// <summary>
        /// Whether the window is shown in an Office add-in, where the blocks take no data entry.
        /// </summary>
        public bool IsOfficeAddIn { get; set; }

        /// <summary>
        /// The layout as built in the window.
        /// </summary>
        public Layout PersistentUserLayout
        {
            get { return m_Layout; }
        }

        /// <summary>
        /// The page of what only the control's kind of layout has; it works on the same copy of the
        /// layout as the window.
        /// </summary>
        public LayoutOptionUserControl OptionsTabContent
        {
            get { return m_OptionsTabContent; }
            set
            {
                // The old page is unhooked first, so a page that has been replaced can no longer
                // trigger a refresh of this window.
                if (m_OptionsTabContent != null)
                    m_OptionsTabContent.StoplightChanged -= OptionsTabContent_StoplightChanged;
                m_OptionsTabContent = value;
                // The Options tab is built on the first set only, even when the value is null;
                // later sets just swap the page's content.
                if (m_OptionsTab == null)
                {
                    var page = new DockPanel { Margin = new Thickness(10) };
                    DockPanel.SetDock(m_OptionsBlocks, Dock.Left);
                    page.Children.Add(m_OptionsBlocks);
                    page.Children.Add(m_OptionsPage);
                    // Blocks can be dragged from this list onto the options page.
                    m_OptionsBlocks.PreviewMouseMove += DragBlock;
                    m_OptionsTab = new TabItem { Header = Localize.Me("Options"), Content = page };
                    m_Tabs.Items.Add(m_OptionsTab);
                }
                m_OptionsPage.Content = value;
                if (value != null)
                {
                    // The page edits the window's own copy, so what it changes is what
                    // PersistentUserLayout returns.
                    value.TempUserLayout = m_Layout;
                    value.StoplightChanged += OptionsTabContent_StoplightChanged;
                }
                // A new page can change which blocks exist, so readiness is checked again.
                CheckLayout();
            }
        }

        /// <summary>
        /// Lets go of the options page.
        /// </summary>
        public void Dispose()
        {
            // Unhooks the page and takes the layout back from it; m_Layout itself stays readable
            // through PersistentUserLayout.
            if (m_OptionsTabContent != null)
            {
                m_OptionsTabContent.StoplightChanged -= OptionsTabContent_StoplightChanged;
                m_OptionsTabContent.TempUserLayout = null;
            }
            m_OptionsPage.Content = null;
            m_OptionsTabContent = null;
        }

        #region Blocks

        private UIElement CreateBlocksPage()
        {
            var add = DialogLayout.CreateButton("Add...", false, false);
            var edit = DialogLayout.CreateButton("Edit...", false, false);
            var remove = DialogLayout.CreateButton("Remove", false, false);
            var up = DialogLayout.CreateButton("Up", false, false);
            var down = DialogLayout.CreateButton("Down", false, false);
            // Add opens the block dialog at a position no block holds yet, so EditBlock creates a
            // placeholder there.
            add.Click += (sender, e) => EditBlock(NextPosition());
            edit.Click += (sender, e) => { var block = m_Blocks.SelectedItem as Block; if (block != null) EditBlock(block.Position); };
            m_Blocks.MouseDoubleClick += (sender, e) => { var block = m_Blocks.SelectedItem as Block; if (block != null) EditBlock(block.Position); };
            remove.Click += (sender, e) => RemoveBlock(m_Blocks.SelectedItem as Block);
            up.Click += (sender, e) => MoveBlock(m_Blocks.SelectedItem as Block, -1);
            down.Click += (sender, e) => MoveBlock(m_Blocks.SelectedItem as Block, 1);

            var buttons = new StackPanel { Margin = new Thickness(5, 0, 0, 0) };
            foreach (var button in new[] { add, edit, remove, up, down })
            {
                button.Margin = new Thickness(0, 0, 0, 4);
                buttons.Children.Add(button);
            }
            var page = new DockPanel { Margin = new Thickness(10) };
            DockPanel.SetDock(buttons, Dock.Right);
            page.Children.Add(buttons);
            page.Children.Add(m_Blocks);
            return page;
        }

        private int NextPosition()
        {
            var blocks = m_Layout.CoreLayout.Blocks.Values;
            // One past the highest position, not the count: with positions 0, 1 and 4 the next is
            // 5; with no blocks it is 0.
            return blocks.Count == 0 ? 0 : blocks.Max(b => b.Position) + 1;
        }

        private void EditBlock(int position)
        {
            // A free position has no block, so a placeholder is created at it for the dialog to
            // fill in.
            var block = m_Layout.CoreLayout.GetBlockByPos(position)
                ?? new PlaceholderBlock(m_Layout.CoreLayout.DatabaseName, m_Layout.CoreLayout.RowTotals) { Position = position };
            var dialog = new BlockWindow(block, m_CanUseMultiValueAlert, m_Layout, IsOfficeAddIn, m_Layout.CoreLayout.Blocks.Values.ToList());
            var window = new BoardModalWindow(dialog, dialog.OkButton, dialog.CancelButton) { Title = Localize.Me("Block Configuration") };
            // The dialog's answer is not read; the lists below are rebuilt from m_Layout whichever
            // button closed it.
            window.ShowDialog(600, 655, true);
            // Disposing unhooks the dialog's buttons from the modal window.
            window.Dispose();
            RefreshBlocks();
            CheckLayout();
        }

        private void RemoveBlock(Block block)
        {
            if (block == null)
                return;
            // Blocks are keyed by ID; the other blocks keep their positions, so a gap may remain,
            // which NextPosition and MoveBlock both handle.
            m_Layout.CoreLayout.Blocks.Remove(block.ID);
            RefreshBlocks();
            CheckLayout();
        }

        private void MoveBlock(Block block, int step)
        {
            if (block == null)
                return;
            // Neighbours are found in position order, and their Position values are swapped rather
            // than renumbered. Moving the block at 2 up among positions 0, 2 and 5 gives index 1
            // and target 0, so it takes position 0 and the other block takes 2. Gaps are kept.
            var ordered = m_Layout.CoreLayout.Blocks.Values.OrderBy(b => b.Position).ToList();
            int index = ordered.IndexOf(block);
            int target = index + step;
            // Moving the first block up or the last down does nothing.
            if (target < 0 || target >= ordered.Count)
                return;
            var other = ordered[target];
            int position = block.Position;
            block.Position = other.Position;
            other.Position = position;
            // CheckLayout is not called, because its checks do not depend on block order.
            RefreshBlocks();
            // Rebuilding the list clears its items, so the moved block is selected again to let
            // the user keep moving it.
            m_Blocks.SelectedItem = block;
        }

        private void RefreshBlocks()
        {
            // The list is rebuilt in position order, so the Position values, not insertion order,
            // decide what the user sees.
            m_Blocks.Items.Clear();
            foreach (var block in m_Layout.CoreLayout.Blocks.Values.OrderBy(b => b.Position))
                m_Blocks.Items.Add(block);
            // The options list gets its own List rather than the ItemCollection of m_Blocks.
            m_OptionsBlocks.ItemsSource = m_Blocks.Items.OfType<Block>().ToList();
            RefreshTile();
        }

        /// <summary>
        /// Drags the block pressed in the list, as the options pages take a dropped block.
        /// </summary>
        private static void DragBlock(object sender, MouseEventArgs e)
        {
            var list = (ListBox)sender;
            var block = list.SelectedItem as Block;
            // A drag starts only while the left button is down over an item's container, not over
            // empty space or the scroll bar. DoDragDrop does not return until the drop ends.
            if (e.LeftButton == MouseButtonState.Pressed && block != null && ItemsControl.ContainerFromElement(list, (DependencyObject)e.OriginalSource) != null)
                DragDrop.DoDragDrop(list, block, DragDropEffects.Copy | DragDropEffects.Move);
        }

        #endregion

        #region Axes

        private UIElement CreateAxesPage()
        {
            var toRows = DialogLayout.CreateButton("By row >", false, false);
            var toColumns = DialogLayout.CreateButton("By column >", false, false);
            var back = DialogLayout.CreateButton("< Remove", false, false);
            // By row and By column append the entity to the end of that axis.
            toRows.Click += (sender, e) => MoveEntity(m_Available.SelectedItem as Entity, m_Layout.CoreLayout.ByRowIdx);
            toColumns.Click += (sender, e) => MoveEntity(m_Available.SelectedItem as Entity, m_Layout.CoreLayout.ByColIdx);
            back.Click += (sender, e) =>
            {
                // When both axis lists have a selection, the by-row entity is the one removed.
                var entity = (m_Rows.SelectedItem ?? m_Columns.SelectedItem) as Entity;
                if (entity == null)
                    return;
                // Removing from both axes is harmless, since List.Remove does nothing for an index
                // that is not in the list.
                m_Layout.CoreLayout.ByRowIdx.Remove(entity.Idx);
                m_Layout.CoreLayout.ByColIdx.Remove(entity.Idx);
                RefreshAxes();
                CheckLayout();
            };

            var buttons = new StackPanel { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5) };
            foreach (var button in new[] { toRows, toColumns, back })
            {
                button.Margin = new Thickness(0, 0, 0, 4);
                buttons.Children.Add(button);
            }

            var axes = new StackPanel();
            axes.Children.Add(DialogLayout.Label("By row"));
            axes.Children.Add(m_Rows);
            axes.Children.Add(DialogLayout.Label("By column"));
            axes.Children.Add(m_Columns);

            var available = new DockPanel();
            var availableLabel = DialogLayout.Label("Entities");
            DockPanel.SetDock(availableLabel, Dock.Top);
            available.Children.Add(availableLabel);
            available.Children.Add(m_Available);

            var page = new Grid { Margin = new Thickness(10) };
            page.ColumnDefinitions.Add(new ColumnDefinition());
            page.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            page.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(buttons, 1);
            Grid.SetColumn(axes, 2);
            page.Children.Add(available);
            page.Children.Add(buttons);
            page.Children.Add(axes);
            return page;
        }

        private void MoveEntity(Entity entity, List<int> axis)
        {
            if (entity == null)
                return;
            // An entity is first taken off both axes, so it is never on both, and moving it within
            // its own axis puts it at the end.
            m_Layout.CoreLayout.ByRowIdx.Remove(entity.Idx);
            m_Layout.CoreLayout.ByColIdx.Remove(entity.Idx);
            axis.Add(entity.Idx);
            RefreshAxes();
            CheckLayout();
        }

        private void RefreshAxes()
        {
            m_Available.Items.Clear();
            m_Rows.Items.Clear();
            m_Columns.Items.Clear();
            if (m_DataDictionary == null)
                return;

            // Rows and columns keep their stored order; an index the dictionary cannot resolve
            // stays in the layout but is not listed.
            foreach (var idx in m_Layout.CoreLayout.ByRowIdx)
                AddEntity(m_Rows, idx);
            foreach (var idx in m_Layout.CoreLayout.ByColIdx)
                AddEntity(m_Columns, idx);
            // The available list holds the user-view entities, in dictionary order, minus those
            // already on an axis and those set by pagers.
            foreach (var entity in m_DataDictionary.Entities_Normal__UserView)
            {
                if (!m_Layout.CoreLayout.ByRowIdx.Contains(entity.Idx) && !m_Layout.CoreLayout.ByColIdx.Contains(entity.Idx) && !m_PagerEntities.Contains(entity.Idx))
                    m_Available.Items.Add(entity);
            }
        }

        private void AddEntity(ListBox list, int entityIdx)
        {
            var entity = m_DataDictionary.GetEntity(entityIdx);
            if (entity != null)
                list.Items.Add(entity);
        }

        #endregion

        #region Tile

        private UIElement CreateTilePage()
        {
            // Every change of the label or value selection is written straight into the tile
            // layout, except while RefreshTile is filling the lists.
            m_TileLabel.SelectionChanged += (sender, e) => WriteTile();
            m_TileValues.SelectionChanged += (sender, e) => WriteTile();
            var page = new StackPanel { Margin = new Thickness(10) };
            page.Children.Add(DialogLayout.Label("Label block"));
            page.Children.Add(m_TileLabel);
            page.Children.Add(DialogLayout.Label("Value blocks"));
            page.Children.Add(m_TileValues);
            return page;
        }

        private void RefreshTile()
        {
            var tile = m_Layout as TileLayout;
            if (tile == null)
                return;
            // Setting ItemsSource and clearing SelectedItems raise SelectionChanged; without this
            // flag WriteTile would store the half-filled selection, for example an empty set of
            // value blocks.
            m_IsReadingTile = true;
            var blocks = m_Blocks.Items.OfType<Block>().ToList();
            m_TileLabel.ItemsSource = blocks;
            // A label block ID that matches no block leaves the combo box empty.
            m_TileLabel.SelectedItem = blocks.FirstOrDefault(b => b.ID == tile.LabelBlockId);
            m_TileValues.ItemsSource = blocks;
            m_TileValues.SelectedItems.Clear();
            foreach (var block in blocks.Where(b => tile.ValueBlocksIds.Contains(b.ID)))
                m_TileValues.SelectedItems.Add(block);
            m_IsReadingTile = false;
        }

        private void WriteTile()
        {
            var tile = m_Layout as TileLayout;
            if (m_IsReadingTile || tile == null)
                return;
            var label = m_TileLabel.SelectedItem as Block;
            // With no label block selected, the ID stored is Guid.Empty.
            tile.LabelBlockId = label == null ? Guid.Empty : label.ID;
            // The value list is replaced as a whole, in the order the blocks are selected.
            tile.ValueBlocksIds = new BoardUtilities.GuidList(m_TileValues.SelectedItems.OfType<Block>().Select(b => b.ID));
        }

        #endregion

        #region Stoplight

        private void OptionsTabContent_StoplightChanged(object sender, EventArgs e)
        {
            // The options page may have added or changed blocks, so the block lists are rebuilt
            // before the check.
            RefreshBlocks();
            CheckLayout();
        }

        /// <summary>
        /// Tells whether the layout can run: it needs a database the server holds and at least one
        /// block; OK and Apply are offered only then.
        /// </summary>
        private void CheckLayout()
        {
            string problem = null;
            if (m_DataDictionary == null)
                problem = Localize.Me("The database of the layout is not available.");
            else if (m_Layout.CoreLayout.Blocks.Values.All(b => b is PlaceholderBlock))
                problem = Localize.Me("Add at least one block.");

            bool ready = problem == null;
            m_Stoplight.Text = ready ? Localize.Me("The layout is ready.") : problem;
            m_Stoplight.Foreground = ready ? Brushes.DarkGreen : Brushes.Firebrick;
            // OK and Apply are both disabled while there is a problem, so neither can hand back a
            // layout that cannot run; Cancel stays enabled.
            m_OkButton.IsEnabled = ready;
            m_ApplyButton.IsEnabled = ready;
        }

        #endregion
    }
}
