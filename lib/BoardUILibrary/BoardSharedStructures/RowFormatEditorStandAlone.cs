using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardUILibrary;

namespace BoardSharedStructures
{
    /// <summary>
    /// The dialog in which the user picks the row format of a grid: one of the entities on its
    /// rows, then one of the row formats the data dictionary holds for that entity. The pick is
    /// kept only when the dialog is closed with OK (the first of <see cref="ClosingButtons"/>);
    /// otherwise <see cref="SelectedStyleName"/> stays empty.
    /// </summary>
    public class RowFormatEditorStandAlone : UserControl
    {
        private readonly Button m_ButtonOk = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_ButtonCancel = DialogLayout.CreateButton("Cancel", false, true);
        private readonly ListBox m_Entities = new ListBox { MinHeight = 120, MinWidth = 180, Margin = new Thickness(10, 0, 5, 0) };
        private readonly ListBox m_Styles = new ListBox { MinHeight = 120, MinWidth = 180, Margin = new Thickness(5, 0, 10, 0) };
        private readonly DataDictionary m_DataDictionary;
        private Entity m_SelectedEntity;
        private string m_SelectedStyleName = string.Empty;

        /// <summary>
        /// Creates the dialog for the row entities of a grid of the given database; the first
        /// entity is picked.
        /// </summary>
        public RowFormatEditorStandAlone(string databaseName, List<Entity> rowEntities)
        {
            m_DataDictionary = BoardContext.Current.GetDataDictionary(databaseName);
            if (rowEntities != null)
            {
                foreach (var entity in rowEntities.Where(e => e != null))
                    m_Entities.Items.Add(entity);
            }
            m_Entities.SelectionChanged += (sender, e) => FillStyles();
            m_Styles.SelectionChanged += (sender, e) => m_ButtonOk.IsEnabled = m_Styles.SelectedItem != null;
            m_Styles.MouseDoubleClick += (sender, e) =>
            {
                if (m_Styles.SelectedItem != null)
                    m_ButtonOk.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, m_ButtonOk));
            };
            m_ButtonOk.Click += (sender, e) =>
            {
                m_SelectedEntity = m_Entities.SelectedItem as Entity;
                m_SelectedStyleName = m_SelectedEntity != null ? (m_Styles.SelectedItem as string ?? string.Empty) : string.Empty;
            };
            m_Entities.SelectedIndex = m_Entities.Items.Count > 0 ? 0 : -1;
            FillStyles();

            var lists = new Grid { Margin = new Thickness(0, 10, 0, 0) };
            lists.ColumnDefinitions.Add(new ColumnDefinition());
            lists.ColumnDefinitions.Add(new ColumnDefinition());
            lists.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            lists.RowDefinitions.Add(new RowDefinition());
            AddCell(lists, Caption("Entity", new Thickness(10, 0, 5, 4)), 0, 0);
            AddCell(lists, Caption("Row format", new Thickness(5, 0, 10, 4)), 0, 1);
            AddCell(lists, m_Entities, 1, 0);
            AddCell(lists, m_Styles, 1, 1);
            Content = DialogLayout.Frame(lists, m_ButtonOk, m_ButtonCancel);
        }

        /// <summary>
        /// The buttons that close the dialog: OK, then Cancel.
        /// </summary>
        public Button[] ClosingButtons
        {
            get { return new[] { m_ButtonOk, m_ButtonCancel }; }
        }

        /// <summary>
        /// The entity whose row format was picked; null until the dialog is closed with OK.
        /// </summary>
        public Entity SelectedEntity
        {
            get { return m_SelectedEntity; }
        }

        /// <summary>
        /// The name of the row format picked; empty until the dialog is closed with OK on a format.
        /// </summary>
        public string SelectedStyleName
        {
            get { return m_SelectedStyleName; }
        }

        private void FillStyles()
        {
            m_Styles.Items.Clear();
            var entity = m_Entities.SelectedItem as Entity;
            List<string> names;
            if (entity != null && m_DataDictionary != null && m_DataDictionary.EntityRowFormats != null &&
                m_DataDictionary.EntityRowFormats.TryGetValue(entity.Idx, out names) && names != null)
            {
                foreach (var name in names)
                    m_Styles.Items.Add(name);
            }
            m_Styles.SelectedIndex = m_Styles.Items.Count > 0 ? 0 : -1;
            m_ButtonOk.IsEnabled = m_Styles.SelectedItem != null;
        }

        private static TextBlock Caption(string text, Thickness margin)
        {
            var caption = DialogLayout.Label(text);
            caption.Margin = margin;
            return caption;
        }

        private static void AddCell(Grid grid, UIElement element, int row, int column)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            grid.Children.Add(element);
        }
    }
}
