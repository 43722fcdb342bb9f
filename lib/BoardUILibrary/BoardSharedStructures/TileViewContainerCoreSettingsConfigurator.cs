/*
 * Shows and edits two whole-number settings, "ItemsPerCol" and "ItemsPerRow", on the configured
 * controls. Whenever the selection changes, ReferenceObjsIsChanged reads each setting's common
 * value into its text box. Each edit in a box parses the text and writes it back to every
 * configured control through ConfigurationControlUtilities. m_IsReading is set while the boxes are
 * being filled, so filling them does not write the values back.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The panel that sets how many tiles the selected tile views show across and down (their
    /// "ItemsPerCol" and "ItemsPerRow" settings).
    /// </summary>
    public class TileViewContainerCoreSettingsConfigurator : BoardRibbonConfigurationControl
    {
        private readonly TextBox m_ItemsPerCol = new TextBox { Width = 40 };
        private readonly TextBox m_ItemsPerRow = new TextBox { Width = 40 };
        private bool m_IsReading;

        /// <summary>
        /// Creates the panel.
        /// </summary>
        public TileViewContainerCoreSettingsConfigurator()
        {
            var grid = new Grid { Margin = new Thickness(4) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            AddField(grid, 0, "Tiles across", m_ItemsPerCol, "ItemsPerCol");
            AddField(grid, 1, "Tiles down", m_ItemsPerRow, "ItemsPerRow");
            Content = grid;
            // The selection starts empty, so this call clears both boxes and disables the panel
            // until controls are handed over.
            ReferenceObjsIsChanged();
        }

        /// <summary>
        /// Shows the numbers of the new selection.
        /// </summary>
        public override void ReferenceObjsIsChanged()
        {
            base.ReferenceObjsIsChanged();
            m_IsReading = true;
            m_ItemsPerCol.Text = ReadNumber("ItemsPerCol");
            m_ItemsPerRow.Text = ReadNumber("ItemsPerRow");
            m_IsReading = false;
            // The panel is disabled when nothing is selected, since there is nothing to read or
            // write.
            IsEnabled = ReferenceObjs.Count > 0;
        }

        private void AddField(Grid grid, int row, string label, TextBox field, string propertyName)
        {
            var text = new TextBlock { Text = Localize.Me(label), Margin = new Thickness(0, 2, 6, 2), VerticalAlignment = VerticalAlignment.Center };
            Grid.SetRow(text, row);
            Grid.SetRow(field, row);
            Grid.SetColumn(field, 1);
            field.Margin = new Thickness(0, 2, 0, 2);
            // The handler captures field and propertyName, so each box writes only its own
            // setting.
            field.TextChanged += (sender, e) => WriteNumber(field, propertyName);
            grid.Children.Add(text);
            grid.Children.Add(field);
        }

        private string ReadNumber(string propertyName)
        {
            var value = ConfigurationControlUtilities.GetCommonValue(propertyName, this);
            // GetCommonValue returns null when the controls differ, for example two tile views
            // holding 3 and 4, and the box is then left empty rather than showing one of the
            // values.
            return value == null ? string.Empty : System.Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private void WriteNumber(TextBox field, string propertyName)
        {
            if (m_IsReading)
                return;
            int number;
            // Text that is not a whole number above zero, such as "0", "-2" or an entry still
            // being typed, is ignored, and the controls keep their current value.
            if (int.TryParse(field.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out number) && number > 0)
                ConfigurationControlUtilities.SetCommonValue(propertyName, number, this);
        }
    }
}
