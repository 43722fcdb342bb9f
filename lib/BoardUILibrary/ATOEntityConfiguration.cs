using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardUILibrary
{
    /// <summary>
    /// The dialog that sets, for each entity of the pagers of an ATO container, what its data entry
    /// controls may do: insert members (with codes given by the server or not), edit their
    /// descriptions, make new members visible to everybody, and which member is proposed by
    /// default. The caller stores <see cref="Configuration"/> when the dialog is closed with
    /// <see cref="ButtonOK"/>.
    /// </summary>
    public class ATOEntityConfiguration : UserControl
    {
        private readonly Button m_ButtonOK = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_ButtonCancel = DialogLayout.CreateButton("Cancel", false, true);
        private readonly List<EntityRow> m_Rows = new List<EntityRow>();

        /// <summary>
        /// Creates the dialog for the entities of the given pagers.
        /// </summary>
        /// <param name="tuners">The pagers of the container.</param>
        /// <param name="configuration">The settings kept so far; may be null.</param>
        /// <param name="currentTuner">The pager from which the dialog is opened, whose entity comes
        /// first; null when it is opened from the container.</param>
        public ATOEntityConfiguration(IEnumerable<ITunerState> tuners, ATOEntityConfigurationHashtable configuration, ITunerState currentTuner)
        {
            var ordered = new List<ITunerState>();
            if (currentTuner != null)
                ordered.Add(currentTuner);
            if (tuners != null)
                ordered.AddRange(tuners.Where(t => t != null && t != currentTuner));

            var grid = new Grid { Margin = new Thickness(10) };
            AddHeader(grid);
            foreach (var tuner in ordered)
            {
                var entity = tuner.SelectedEntity;
                if (entity == null || m_Rows.Any(r => r.Entity.Idx == entity.Idx))
                    continue;
                var settings = configuration != null && configuration.ContainsKey(entity.Idx) ? configuration[entity.Idx] : null;
                m_Rows.Add(new EntityRow(grid, m_Rows.Count + 1, entity, tuner.SelectedElement, settings));
            }

            UIElement content = grid;
            if (m_Rows.Count == 0)
                content = new TextBlock { Text = Localize.Me("The pagers of this container have no entity."), Margin = new Thickness(10) };

            Content = DialogLayout.Frame(new ScrollViewer { Content = content, VerticalScrollBarVisibility = ScrollBarVisibility.Auto }, m_ButtonOK, m_ButtonCancel);
        }

        /// <summary>
        /// Confirms the settings.
        /// </summary>
        public Button ButtonOK
        {
            get { return m_ButtonOK; }
        }

        /// <summary>
        /// The buttons that close the dialog: OK, then Cancel.
        /// </summary>
        public Button[] GetButtons()
        {
            return new[] { m_ButtonOK, m_ButtonCancel };
        }

        /// <summary>
        /// The settings as made in the dialog, one entry for each entity.
        /// </summary>
        public ATOEntityConfigurationHashtable Configuration
        {
            get
            {
                var configuration = new ATOEntityConfigurationHashtable();
                foreach (var row in m_Rows)
                    configuration[row.Entity.Idx] = row.ToSettings();
                return configuration;
            }
        }

        private static void AddHeader(Grid grid)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < 5; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            string[] titles = { "Entity", "Insert", "Automatic code", "Edit description", "Visible to all", "Default member" };
            for (int column = 0; column < titles.Length; column++)
            {
                var title = new TextBlock { Text = Localize.Me(titles[column]), FontWeight = FontWeights.Bold, Margin = new Thickness(4) };
                Grid.SetColumn(title, column);
                grid.Children.Add(title);
            }
        }

        /// <summary>
        /// The settings of one entity, as a row of the dialog.
        /// </summary>
        private class EntityRow
        {
            private readonly Element m_CurrentElement;
            private readonly int m_KeptDefaultElementIdx;
            private readonly CheckBox m_Insert = new CheckBox();
            private readonly CheckBox m_Incremental = new CheckBox();
            private readonly CheckBox m_Edit = new CheckBox();
            private readonly CheckBox m_Visible = new CheckBox();
            private readonly CheckBox m_Default = new CheckBox();

            public EntityRow(Grid grid, int rowIndex, Entity entity, Element currentElement, ATOEntityConfigurationStructure settings)
            {
                Entity = entity;
                m_CurrentElement = currentElement;
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var name = new TextBlock { Text = entity.Description, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
                Grid.SetRow(name, rowIndex);
                grid.Children.Add(name);

                if (settings != null)
                {
                    m_Insert.IsChecked = settings.Insert;
                    m_Incremental.IsChecked = settings.Incremental;
                    m_Edit.IsChecked = settings.Edit;
                    m_Visible.IsChecked = settings.DefaultVisibility;
                    m_KeptDefaultElementIdx = settings.DefaultElementIdx;
                    m_Default.IsChecked = settings.DefaultElementIdx != 0;
                }

                // The default member is the one the pager shows now, or the one kept before.
                m_Default.Content = currentElement != null ? currentElement.ToString() : Localize.Me("(kept)");
                m_Default.IsEnabled = currentElement != null || m_KeptDefaultElementIdx != 0;
                m_Incremental.IsEnabled = m_Insert.IsChecked == true;
                m_Insert.Click += (sender, e) => m_Incremental.IsEnabled = m_Insert.IsChecked == true;

                int column = 1;
                foreach (var box in new[] { m_Insert, m_Incremental, m_Edit, m_Visible, m_Default })
                {
                    box.Margin = new Thickness(4);
                    box.HorizontalAlignment = HorizontalAlignment.Center;
                    box.VerticalAlignment = VerticalAlignment.Center;
                    Grid.SetRow(box, rowIndex);
                    Grid.SetColumn(box, column++);
                    grid.Children.Add(box);
                }
            }

            public Entity Entity { get; private set; }

            public ATOEntityConfigurationStructure ToSettings()
            {
                int defaultElementIdx = 0;
                if (m_Default.IsChecked == true)
                    defaultElementIdx = m_CurrentElement != null ? m_CurrentElement.Idx : m_KeptDefaultElementIdx;

                return new ATOEntityConfigurationStructure
                {
                    EntityIdx = Entity.Idx,
                    Insert = m_Insert.IsChecked == true,
                    Incremental = m_Insert.IsChecked == true && m_Incremental.IsChecked == true,
                    Edit = m_Edit.IsChecked == true,
                    DefaultVisibility = m_Visible.IsChecked == true,
                    DefaultElementIdx = defaultElementIdx
                };
            }
        }
    }
}
