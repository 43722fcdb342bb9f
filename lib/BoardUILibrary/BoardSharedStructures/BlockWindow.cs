using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardBaseClasses;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The dialog that sets one block (column) of a layout: what it shows (a cube, the members of
    /// an entity, or a formula on the other blocks) and how (heading, decimals, zeros, total,
    /// alerts, data entry). A new block takes the place of the empty position it was opened on.
    /// OK writes the block to the layout.
    /// </summary>
    public class BlockWindow : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly Block m_Block;
        private readonly Layout m_Layout;
        private readonly RadioButton m_CubeKind = new RadioButton { Content = Localize.Me("Cube"), GroupName = "BlockKind" };
        private readonly RadioButton m_EntityKind = new RadioButton { Content = Localize.Me("Entity"), GroupName = "BlockKind" };
        private readonly RadioButton m_FormulaKind = new RadioButton { Content = Localize.Me("Formula"), GroupName = "BlockKind" };
        private readonly ComboBox m_Cubes = new ComboBox();
        private readonly ComboBox m_Entities = new ComboBox { DisplayMemberPath = "Description" };
        private readonly TextBox m_Formula = new TextBox();
        private readonly TextBox m_Heading = new TextBox();
        private readonly TextBox m_DecDigits = new TextBox { Width = 40, HorizontalAlignment = HorizontalAlignment.Left };
        private readonly CheckBox m_HideZeros = new CheckBox { Content = Localize.Me("Hide zeros") };
        private readonly CheckBox m_Hidden = new CheckBox { Content = Localize.Me("Hidden") };
        private readonly CheckBox m_RowTotal = new CheckBox { Content = Localize.Me("Row total") };
        private readonly CheckBox m_AllowChanges = new CheckBox { Content = Localize.Me("Data entry") };
        private readonly ComboBox m_AlertType = new ComboBox();
        private readonly ComboBox m_AlertByBlock = new ComboBox();
        private readonly StackPanel m_AlertScale = new StackPanel();

        /// <summary>
        /// Creates the dialog for a block of a layout.
        /// </summary>
        /// <param name="block">The block; an empty position is a placeholder block.</param>
        /// <param name="canUseMultiValueAlert">Whether the alerts that compare several values are
        /// offered.</param>
        /// <param name="layout">The layout of the block.</param>
        /// <param name="isOfficeAddIn">Whether the dialog is shown in an Office add-in, where no
        /// data entry is done.</param>
        /// <param name="blocks">The blocks of the layout, which an alert can be based on.</param>
        public BlockWindow(Block block, bool canUseMultiValueAlert, Layout layout, bool isOfficeAddIn, IEnumerable<Block> blocks)
        {
            m_Block = block;
            m_Layout = layout;
            var dataDictionary = BoardContext.Current.GetDataDictionary(layout.CoreLayout.DatabaseName);
            if (dataDictionary != null)
            {
                foreach (var cube in dataDictionary.Cubes)
                    m_Cubes.Items.Add(cube);
                foreach (var entity in dataDictionary.Entities_Normal__UserView)
                    m_Entities.Items.Add(entity);
            }

            foreach (AlertTypeEnum alert in Enum.GetValues(typeof(AlertTypeEnum)))
            {
                if (!canUseMultiValueAlert && IsMultiValueAlert(alert))
                    continue;
                if (!m_AlertType.Items.Contains(alert))
                    m_AlertType.Items.Add(alert);
            }

            m_AlertByBlock.Items.Add(Localize.Me("(this block)"));
            foreach (var other in (blocks ?? Enumerable.Empty<Block>()).Where(b => b.ID != block.ID && !(b is PlaceholderBlock)))
                m_AlertByBlock.Items.Add(other);

            ShowBlock(block);
            ShowAlertScale(block.FirstAlert);

            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(DialogLayout.Label("What the block shows"));
            AddKind(form, m_CubeKind, m_Cubes);
            AddKind(form, m_EntityKind, m_Entities);
            AddKind(form, m_FormulaKind, m_Formula);
            form.Children.Add(DialogLayout.Label("Heading"));
            form.Children.Add(m_Heading);
            form.Children.Add(DialogLayout.Label("Decimals"));
            form.Children.Add(m_DecDigits);
            foreach (var box in new[] { m_HideZeros, m_Hidden, m_RowTotal, m_AllowChanges })
            {
                box.Margin = new Thickness(0, 4, 0, 0);
                form.Children.Add(box);
            }
            if (isOfficeAddIn)
                m_AllowChanges.Visibility = Visibility.Collapsed;
            form.Children.Add(DialogLayout.Label("Alert"));
            form.Children.Add(m_AlertType);
            form.Children.Add(DialogLayout.Label("Alert based on"));
            form.Children.Add(m_AlertByBlock);
            form.Children.Add(m_AlertScale);
            var addThreshold = new Button { Content = Localize.Me("Add threshold") };
            var removeThreshold = new Button { Content = Localize.Me("Remove threshold"), Margin = new Thickness(5, 0, 0, 0) };
            addThreshold.Click += (sender, e) => AddAlertThreshold(0, null);
            // The first colour, a threshold and the colour after it always stay.
            removeThreshold.Click += (sender, e) =>
            {
                if (m_AlertScale.Children.Count > 6)
                    m_AlertScale.Children.RemoveRange(m_AlertScale.Children.Count - 4, 4);
                Validate();
            };
            form.Children.Add(new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 4, 0, 0), Children = { addThreshold, removeThreshold } });

            m_Cubes.SelectionChanged += (sender, e) => Validate();
            m_Entities.SelectionChanged += (sender, e) => Validate();
            foreach (var kind in new[] { m_CubeKind, m_EntityKind, m_FormulaKind })
                kind.Checked += (sender, e) => Validate();
            Validate();

            m_OkButton.Click += OkButton_Click;
            Content = DialogLayout.Frame(new ScrollViewer { Content = form, VerticalScrollBarVisibility = ScrollBarVisibility.Auto }, m_OkButton, m_CancelButton);
        }

        /// <summary>
        /// Writes the block to the layout.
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
        /// OK is offered once the kind of block chosen has what it shows (a cube or an entity) and
        /// the alert scale can be read.
        /// </summary>
        private void Validate()
        {
            m_OkButton.IsEnabled = ((m_CubeKind.IsChecked == true && m_Cubes.SelectedItem != null)
                || (m_EntityKind.IsChecked == true && m_Entities.SelectedItem != null)
                || m_FormulaKind.IsChecked == true) && ReadAlertScale() != null;
        }

        private static bool IsMultiValueAlert(AlertTypeEnum alert)
        {
            return alert == AlertTypeEnum.Thermometer || alert == AlertTypeEnum.Arrow || alert == AlertTypeEnum.Numeric;
        }

        private static void AddKind(Panel form, RadioButton kind, Control detail)
        {
            kind.Margin = new Thickness(0, 4, 0, 2);
            detail.Margin = new Thickness(20, 0, 0, 0);
            detail.IsEnabled = kind.IsChecked == true;
            kind.Checked += (sender, e) => detail.IsEnabled = true;
            kind.Unchecked += (sender, e) => detail.IsEnabled = false;
            form.Children.Add(kind);
            form.Children.Add(detail);
        }

        private void ShowBlock(Block block)
        {
            var cubeBlock = block as InfocubeBlock;
            var entityBlock = block as EntityBlock;
            var formulaBlock = block as AlgorithmBlock;
            if (entityBlock != null)
            {
                m_EntityKind.IsChecked = true;
                m_Entities.SelectedItem = m_Entities.Items.OfType<Entity>().FirstOrDefault(e => e.Idx == entityBlock.EntityIdx);
            }
            else if (formulaBlock != null)
            {
                m_FormulaKind.IsChecked = true;
                m_Formula.Text = formulaBlock.Algorithm ?? string.Empty;
            }
            else
            {
                m_CubeKind.IsChecked = true;
                if (cubeBlock != null)
                    m_Cubes.SelectedItem = m_Cubes.Items.OfType<Cube>().FirstOrDefault(c => string.Equals(c.Name, cubeBlock.CubeName, StringComparison.OrdinalIgnoreCase));
            }

            m_Heading.Text = block.Heading ?? string.Empty;
            m_DecDigits.Text = block.DecDigits.ToString();
            m_HideZeros.IsChecked = block.HideZeros;
            m_Hidden.IsChecked = block.Hidden;
            m_RowTotal.IsChecked = block.RowTotal;
            m_AllowChanges.IsChecked = block.AllowChanges;
            m_AlertType.SelectedItem = m_AlertType.Items.Contains(block.AlertType) ? (object)block.AlertType : AlertTypeEnum.None;
            var alertBy = m_AlertByBlock.Items.OfType<Block>().FirstOrDefault(b => b.ID == block.AlertByBlockID);
            m_AlertByBlock.SelectedItem = (object)alertBy ?? m_AlertByBlock.Items[0];
        }

        /// <summary>
        /// Shows the colour of each band of the scale and the threshold that closes it.
        /// </summary>
        private void ShowAlertScale(BrushWrapper band)
        {
            AddAlertField("Alert colour below the threshold", band.BrushSerialize);
            do
            {
                var threshold = band.ValueWrapper ?? new ValueWrapper();
                band = threshold.BrushWrapper ?? new BrushWrapper();
                AddAlertThreshold(threshold.Value, band.BrushSerialize);
            } while (band.ValueWrapper != null);
        }

        private void AddAlertThreshold(double value, string colour)
        {
            AddAlertField("Alert threshold", value.ToString());
            AddAlertField("Alert colour from the threshold", colour);
        }

        private void AddAlertField(string label, string text)
        {
            var box = new TextBox { Text = text ?? string.Empty };
            box.TextChanged += (sender, e) => Validate();
            m_AlertScale.Children.Add(DialogLayout.Label(label));
            m_AlertScale.Children.Add(box);
        }

        /// <summary>
        /// The scale the fields give (colour, threshold, colour, ...), or null when a colour or a
        /// threshold cannot be read. An empty colour is a band without colour.
        /// </summary>
        private BrushWrapper ReadAlertScale()
        {
            var texts = m_AlertScale.Children.OfType<TextBox>().Select(box => box.Text.Trim()).ToList();
            var first = new BrushWrapper();
            var band = first;
            for (var i = 0; ; i += 2)
            {
                double value;
                if (!IsColour(texts[i]))
                    return null;
                band.BrushSerialize = texts[i].Length == 0 ? null : texts[i];
                if (i + 1 == texts.Count)
                    return first;
                if (!double.TryParse(texts[i + 1], out value))
                    return null;
                band.ValueWrapper = new ValueWrapper { Value = value, BrushWrapper = new BrushWrapper() };
                band = band.ValueWrapper.BrushWrapper;
            }
        }

        private static bool IsColour(string text)
        {
            try
            {
                return text.Length == 0 || ColorConverter.ConvertFromString(text) != null;
            }
            catch (Exception)
            {
                // The colour parser throws exceptions of several kinds on text it cannot read.
                return false;
            }
        }

        /// <summary>
        /// Makes the block of the kind chosen, keeping the block itself when its kind does not
        /// change, and puts it in the layout at the position of the block edited.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Block result;
            if (m_EntityKind.IsChecked == true)
            {
                var entity = m_Entities.SelectedItem as Entity;
                if (entity == null)
                    return;
                var entityBlock = m_Block as EntityBlock ?? new EntityBlock();
                entityBlock.EntityIdx = entity.Idx;
                result = entityBlock;
            }
            else if (m_FormulaKind.IsChecked == true)
            {
                var formulaBlock = m_Block as AlgorithmBlock ?? new AlgorithmBlock();
                formulaBlock.Algorithm = m_Formula.Text;
                result = formulaBlock;
            }
            else
            {
                var cube = m_Cubes.SelectedItem as Cube;
                if (cube == null)
                    return;
                var cubeBlock = m_Block as InfocubeBlock ?? new InfocubeBlock(m_Layout.CoreLayout.DatabaseName, cube.Name);
                cubeBlock.CubeName = cube.Name;
                result = cubeBlock;
            }

            if (!ReferenceEquals(result, m_Block))
            {
                result.ID = m_Block is PlaceholderBlock ? Guid.NewGuid() : m_Block.ID;
                result.Position = m_Block.Position;
                result.DatabaseName = m_Layout.CoreLayout.DatabaseName;
                m_Layout.CoreLayout.Blocks.Remove(m_Block.ID);
            }

            result.Heading = m_Heading.Text;
            int decDigits;
            if (int.TryParse(m_DecDigits.Text, out decDigits) && decDigits >= 0)
                result.DecDigits = decDigits;
            result.HideZeros = m_HideZeros.IsChecked == true;
            result.Hidden = m_Hidden.IsChecked == true;
            result.RowTotal = m_RowTotal.IsChecked == true;
            result.AllowChanges = m_AllowChanges.Visibility == Visibility.Visible ? m_AllowChanges.IsChecked == true : result.AllowChanges;
            result.AlertType = m_AlertType.SelectedItem is AlertTypeEnum ? (AlertTypeEnum)m_AlertType.SelectedItem : AlertTypeEnum.None;
            var alertBy = m_AlertByBlock.SelectedItem as Block;
            result.AlertByBlockID = alertBy == null ? Guid.Empty : alertBy.ID;
            result.FirstAlert = ReadAlertScale();

            m_Layout.CoreLayout.AddBlock(result);
        }
    }
}
