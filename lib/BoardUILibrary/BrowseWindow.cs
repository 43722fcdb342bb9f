using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace BoardUILibrary
{
    /// <summary>
    /// Shows the records of a drill through: a table, under a line that tells which cell was
    /// drilled. The columns can be sorted and resized; nothing can be edited.
    /// </summary>
    public class BrowseWindow : UserControl
    {
        private readonly Button m_Close = DialogLayout.CreateButton("Close", true, true);

        /// <summary>
        /// Creates the window for the given records.
        /// </summary>
        /// <param name="records">The records, one row each.</param>
        /// <param name="description">What was drilled, shown above the records.</param>
        public BrowseWindow(DataTable records, string description)
        {
            var grid = new DataGrid
            {
                ItemsSource = records == null ? null : records.DefaultView,
                AutoGenerateColumns = true,
                IsReadOnly = true,
                CanUserAddRows = false,
                CanUserDeleteRows = false,
                Margin = new Thickness(10, 0, 10, 0)
            };

            var dock = new DockPanel();
            var header = new TextBlock { Text = description ?? string.Empty, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(10) };
            DockPanel.SetDock(header, Dock.Top);
            dock.Children.Add(header);
            dock.Children.Add(grid);
            Content = DialogLayout.Frame(dock, m_Close);
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        public Button Close
        {
            get { return m_Close; }
        }
    }
}
