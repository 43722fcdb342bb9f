using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The dialog that sets how the user inserts new rows in a data view: whether he may, where
    /// the new row appears, whether its members are picked from a list instead of a combo box,
    /// and, for each entity by row, the cube whose members the new rows are based on. The settings
    /// are written to the layout as the user changes them.
    /// </summary>
    public class ConfigureInsertNewRowControl : UserControl
    {
        private readonly Button m_CloseButton = DialogLayout.CreateButton("Close", true, true);
        private readonly DataViewLayout m_Layout;
        private readonly DataDictionary m_DataDictionary;

        /// <summary>
        /// Creates the dialog for the given layout.
        /// </summary>
        /// <param name="layout">The layout of the data view, whose settings are changed.</param>
        /// <param name="dataDictionary">The data dictionary of the layout's database.</param>
        /// <param name="properties">The settings of the data view, which tell whether its groups are
        /// flattened, as inserting rows needs.</param>
        public ConfigureInsertNewRowControl(DataViewLayout layout, DataDictionary dataDictionary, IDataViewConfigurationProperties properties)
        {
            m_Layout = layout;
            m_DataDictionary = dataDictionary;
            if (m_Layout.InsertRowBasedOn == null)
                m_Layout.InsertRowBasedOn = new IntStringHashtable();

            var form = new StackPanel { Margin = new Thickness(10) };

            var allow = new CheckBox { Content = Localize.Me("Allow inserting new rows"), IsChecked = layout.AllowInsertNewRows, Margin = new Thickness(0, 2, 0, 2) };
            allow.Click += (sender, e) => m_Layout.AllowInsertNewRows = allow.IsChecked == true;
            form.Children.Add(allow);

            var list = new CheckBox { Content = Localize.Me("Pick the members from a list"), IsChecked = layout.ShowListInsteadOfComboInInsertRows, Margin = new Thickness(0, 2, 0, 2) };
            list.Click += (sender, e) => m_Layout.ShowListInsteadOfComboInInsertRows = list.IsChecked == true;
            form.Children.Add(list);

            form.Children.Add(DialogLayout.Label("Position of the new row"));
            var position = new ComboBox();
            position.Items.Add(NewRowPosition.Top);
            position.Items.Add(NewRowPosition.Bottom);
            position.SelectedItem = layout.InsertRowPosition;
            position.SelectionChanged += (sender, e) => m_Layout.InsertRowPosition = (NewRowPosition)position.SelectedItem;
            form.Children.Add(position);

            form.Children.Add(DialogLayout.Label("Members of the new rows based on"));
            form.Children.Add(CreateBasedOnGrid());

            if (properties != null && (!properties.FlattenGroups || properties.FlattenLevel != 0 || layout.CoreLayout.ByColIdx.Count > 0))
            {
                form.Children.Add(new TextBlock
                {
                    Text = Localize.Me("New rows can be inserted only in a data view with fully flattened groups and no entity by column."),
                    Foreground = Brushes.Firebrick,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 8, 0, 0)
                });
            }

            Content = DialogLayout.Frame(form, m_CloseButton);
            MinWidth = 380;
        }

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        public Button CloseButton
        {
            get { return m_CloseButton; }
        }

        private UIElement CreateBasedOnGrid()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int row = 0;
            foreach (int entityIdx in m_Layout.CoreLayout.ByRowIdx)
            {
                var entity = m_DataDictionary.GetEntity(entityIdx);
                if (entity == null)
                    continue;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var name = new TextBlock { Text = entity.Extended, Margin = new Thickness(0, 2, 8, 2), VerticalAlignment = VerticalAlignment.Center };
                Grid.SetRow(name, row);
                grid.Children.Add(name);

                var cubes = new ComboBox { Margin = new Thickness(0, 2, 0, 2) };
                cubes.Items.Add(Localize.Me("(none)"));
                foreach (var cube in m_DataDictionary.Cubes.Where(c => c.Structure != null && c.Structure.Contains(entityIdx)))
                    cubes.Items.Add(cube);
                cubes.SelectedIndex = 0;
                if (m_Layout.InsertRowBasedOn.ContainsKey(entityIdx))
                {
                    var current = m_DataDictionary.GetCube(m_Layout.InsertRowBasedOn[entityIdx]);
                    if (current != null && cubes.Items.Contains(current))
                        cubes.SelectedItem = current;
                }

                int idx = entityIdx;
                cubes.SelectionChanged += (sender, e) => SetBasedOn(idx, cubes.SelectedItem as Cube);
                Grid.SetRow(cubes, row);
                Grid.SetColumn(cubes, 1);
                grid.Children.Add(cubes);
                row++;
            }
            return grid;
        }

        private void SetBasedOn(int entityIdx, Cube cube)
        {
            if (cube == null)
            {
                if (m_Layout.InsertRowBasedOn.ContainsKey(entityIdx))
                    m_Layout.InsertRowBasedOn.Remove(entityIdx);
                return;
            }
            m_Layout.InsertRowBasedOn[entityIdx] = cube.Name;
        }
    }
}
