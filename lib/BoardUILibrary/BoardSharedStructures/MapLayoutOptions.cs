/*
 * Links the coordinate and block settings of a map layout to two combo boxes and two multi-select
 * lists. When the page loads, ReadLayout fills all four from the blocks of the layout and selects
 * the current settings. A flag keeps the selection events from writing back while it does so.
 * After that, each selection change writes straight to the layout: either combo rewrites both
 * coordinate IDs, and each list adds or removes only the blocks that changed. Every write then
 * calls NotifyStoplightChanged, and writes do nothing when the edited layout is not a MapLayout.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardUILibrary;
using BoardUtilities.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The map's page of the layout window: which blocks of the layout give the latitude and the
    /// longitude of the spots, which blocks size them (value blocks) and which colour them (colour
    /// blocks). The page reads the layout being edited when it is shown, and every change tells
    /// the window that the layout must be checked again.
    /// </summary>
    public class MapLayoutOptions : LayoutOptionUserControl
    {
        private readonly ComboBox m_Latitude = new ComboBox { DisplayMemberPath = "Label", Margin = new Thickness(0, 2, 0, 2) };
        private readonly ComboBox m_Longitude = new ComboBox { DisplayMemberPath = "Label", Margin = new Thickness(0, 2, 0, 2) };
        private readonly ListBox m_ValueBlocks = new ListBox { DisplayMemberPath = "Label", SelectionMode = SelectionMode.Multiple, Margin = new Thickness(0, 2, 0, 2) };
        private readonly ListBox m_ColorBlocks = new ListBox { DisplayMemberPath = "Label", SelectionMode = SelectionMode.Multiple, Margin = new Thickness(0, 2, 0, 2) };
        /// <summary>
        /// True only while ReadLayout fills the controls; the write handlers return at once while
        /// it is set, since filling the controls raises the same SelectionChanged events as a
        /// user's click.
        /// </summary>
        private bool m_IsReading;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public MapLayoutOptions()
        {
            // Captions sit in an auto-sized first column and the fields take the rest of the
            // width.
            var grid = new Grid { Margin = new Thickness(4) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            AddField(grid, 0, "Latitude", m_Latitude);
            AddField(grid, 1, "Longitude", m_Longitude);
            AddField(grid, 2, "Size", m_ValueBlocks);
            AddField(grid, 3, "Color", m_ColorBlocks);
            Content = grid;

            // Either combo writes both coordinates, so the unchanged one is written again with its
            // current value.
            m_Latitude.SelectionChanged += (sender, e) => WriteCoordinates();
            m_Longitude.SelectionChanged += (sender, e) => WriteCoordinates();
            // Each list passes its own add and remove calls, so one WriteBlocks serves both value
            // blocks and colour blocks.
            m_ValueBlocks.SelectionChanged += (sender, e) => WriteBlocks(e, (layout, block) => layout.AddValueBlock(block), (layout, block) => layout.RemoveValueBlock(block));
            m_ColorBlocks.SelectionChanged += (sender, e) => WriteBlocks(e, (layout, block) => layout.AddColorBlock(block), (layout, block) => layout.RemoveColorBlock(block));
            // Reading waits for Loaded, so the page shows the layout as it is when displayed, and
            // it reads again each time Loaded fires.
            Loaded += (sender, e) => ReadLayout();
        }

        /// <summary>
        /// Appends one row definition per call, so callers pass rows 0, 1, 2 and 3 in order to
        /// match the rows added.
        /// </summary>
        private static void AddField(Grid grid, int row, string label, FrameworkElement field)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var text = new TextBlock { Text = Localize.Me(label), Margin = new Thickness(0, 2, 6, 2), VerticalAlignment = VerticalAlignment.Center };
            Grid.SetRow(text, row);
            Grid.SetRow(field, row);
            Grid.SetColumn(field, 1);
            grid.Children.Add(text);
            grid.Children.Add(field);
        }

        /// <summary>
        /// Shows the blocks of the layout being edited and selects those the map uses; the page
        /// is disabled when the layout is not a map layout.
        /// </summary>
        private void ReadLayout()
        {
            var layout = TempUserLayout as MapLayout;
            IsEnabled = layout != null && layout.CoreLayout != null;
            if (!IsEnabled)
                return;

            m_IsReading = true;
            // The four controls share one list built from the block dictionary's values.
            var blocks = layout.CoreLayout.Blocks.Values.ToList();
            m_Latitude.ItemsSource = blocks;
            m_Longitude.ItemsSource = blocks;
            m_ValueBlocks.ItemsSource = blocks;
            m_ColorBlocks.ItemsSource = blocks;
            // A stored ID that matches no block, such as Guid.Empty, leaves the combo with no
            // selection.
            m_Latitude.SelectedItem = blocks.FirstOrDefault(b => b.ID == layout.CoordinatesLatitudeFieldID);
            m_Longitude.SelectedItem = blocks.FirstOrDefault(b => b.ID == layout.CoordinatesLongitudeFieldID);
            // Clearing first drops any selection left from an earlier read before the layout's
            // blocks are selected.
            m_ValueBlocks.SelectedItems.Clear();
            foreach (var block in layout.ValueBlocks)
                m_ValueBlocks.SelectedItems.Add(block);
            m_ColorBlocks.SelectedItems.Clear();
            foreach (var block in layout.ColorBlocks)
                m_ColorBlocks.SelectedItems.Add(block);
            m_IsReading = false;
        }

        private void WriteCoordinates()
        {
            var layout = TempUserLayout as MapLayout;
            if (m_IsReading || layout == null)
                return;
            var latitude = m_Latitude.SelectedItem as Block;
            var longitude = m_Longitude.SelectedItem as Block;
            // An empty combo stores Guid.Empty, which ReadLayout later shows as no selection.
            layout.CoordinatesLatitudeFieldID = latitude == null ? Guid.Empty : latitude.ID;
            layout.CoordinatesLongitudeFieldID = longitude == null ? Guid.Empty : longitude.ID;
            NotifyStoplightChanged();
        }

        private void WriteBlocks(SelectionChangedEventArgs e, Action<MapLayout, Block> add, Action<MapLayout, Block> remove)
        {
            var layout = TempUserLayout as MapLayout;
            if (m_IsReading || layout == null)
                return;
            // Only the difference is applied: ticking block A calls add for A alone, and unticking
            // B calls remove for B alone, so the other chosen blocks stay as they are.
            foreach (var block in e.AddedItems.OfType<Block>())
                add(layout, block);
            foreach (var block in e.RemovedItems.OfType<Block>())
                remove(layout, block);
            NotifyStoplightChanged();
        }
    }
}
