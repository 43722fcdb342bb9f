using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardServerInterface.ServerActions;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardSelectionConfigurator
{
    /// <summary>
    /// The window in which the user sets the selection of a database entity by entity: the
    /// entities are listed with the number of members selected, and the members of the entity
    /// chosen can be picked. The window works on a copy of the filters; <see cref="ClientFilters"/>
    /// holds the result. When it works on the selection of a screen, OK writes the selection to
    /// the screen's filters and refreshes the screen.
    /// </summary>
    public class SelectionConfigurationWindow : UserControl
    {
        private readonly Button m_ButtonOk = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_ButtonCancel = DialogLayout.CreateButton("Cancel", false, true);
        private readonly bool m_ApplyToScreen;
        private readonly ClientFilters m_OriginalFilters;
        private readonly ClientFilters m_Filters;
        private readonly string m_Database;
        private readonly ActionSource m_Source;
        private readonly ListBox m_Entities = new ListBox { MinWidth = 180 };
        private readonly ContentControl m_MembersHost = new ContentControl { Margin = new Thickness(10, 0, 0, 0) };
        private SelectMembersWindow m_Members;

        /// <summary>
        /// Creates the window for the selection of a database.
        /// </summary>
        /// <param name="applyToScreen">Whether OK writes the selection to the given filters and
        /// refreshes the screen they belong to.</param>
        /// <param name="filters">The filters whose selection is set.</param>
        /// <param name="database">The database whose selection is set.</param>
        public SelectionConfigurationWindow(bool applyToScreen, ClientFilters filters, string database)
            : this(applyToScreen, filters, database, null)
        {
        }

        /// <summary>
        /// Creates the window for the selection of a database.
        /// </summary>
        /// <param name="applyToScreen">Whether OK writes the selection to the given filters and
        /// refreshes the screen they belong to.</param>
        /// <param name="filters">The filters whose selection is set.</param>
        /// <param name="database">The database whose selection is set.</param>
        /// <param name="source">Where the selection is made: the screen refreshed.</param>
        public SelectionConfigurationWindow(bool applyToScreen, ClientFilters filters, string database, ActionSource source)
        {
            m_ApplyToScreen = applyToScreen;
            m_OriginalFilters = filters ?? new ClientFilters();
            m_Filters = Cloner.Clone(m_OriginalFilters) ?? new ClientFilters();
            if (!m_Filters.Selections.ContainsKey(database) || m_Filters.Selections[database] == null)
                m_Filters.Selections[database] = new List<UserSelection>();
            m_Database = database;
            m_Source = source;

            var dataDictionary = BoardContext.Current.GetDataDictionary(database);
            if (dataDictionary != null)
            {
                foreach (var entity in dataDictionary.Entities_Normal__UserView)
                    m_Entities.Items.Add(new ListBoxItem { Tag = entity });
            }
            RefreshEntityNames();
            m_Entities.SelectionChanged += (sender, e) => ShowMembers();

            var body = new DockPanel { Margin = new Thickness(10) };
            DockPanel.SetDock(m_Entities, Dock.Left);
            body.Children.Add(m_Entities);
            body.Children.Add(m_MembersHost);

            m_ButtonOk.Click += ButtonOk_Click;
            Content = DialogLayout.Frame(body, m_ButtonOk, m_ButtonCancel);
            if (m_Entities.Items.Count > 0)
                m_Entities.SelectedIndex = 0;
        }

        /// <summary>
        /// Confirms the selection.
        /// </summary>
        public Button Button_Ok
        {
            get { return m_ButtonOk; }
        }

        /// <summary>
        /// Leaves the selection as it was.
        /// </summary>
        public Button Button_Cancel
        {
            get { return m_ButtonCancel; }
        }

        /// <summary>
        /// The filters with the selection as set in the window.
        /// </summary>
        public ClientFilters ClientFilters
        {
            get { return m_Filters; }
        }

        /// <summary>
        /// Whether the window is shown in an Office add-in, where the member lists show no
        /// extended tools.
        /// </summary>
        public bool IsOfficeAddIn { get; set; }

        private List<UserSelection> Selections
        {
            get { return m_Filters.Selections[m_Database]; }
        }

        private void ShowMembers()
        {
            if (m_Members != null)
            {
                m_Members.ItemsSelected -= Members_ItemsSelected;
                m_Members.Dispose();
            }
            m_MembersHost.Content = null;
            m_Members = null;

            var item = m_Entities.SelectedItem as ListBoxItem;
            var entity = item == null ? null : item.Tag as Entity;
            if (entity == null)
                return;

            var current = Selections.FirstOrDefault(s => s != null && s.EntityIdx == entity.Idx);
            m_Members = new SelectMembersWindow(entity.Idx, current, null, m_Database, preSelectElements: Selections, showActiveCount: true, usedInsidePopupWindow: true)
            {
                IsOfficeAddIn = IsOfficeAddIn,
                SelectButtonVisibility = Visibility.Collapsed,
                CancelButtonVisibility = Visibility.Collapsed,
                SelectorEmbeddedButtonsVisibility = Visibility.Visible
            };
            m_Members.ItemsSelected += Members_ItemsSelected;
            m_MembersHost.Content = m_Members;
        }

        private void Members_ItemsSelected(object sender, ItemsSelectedEventArgs e)
        {
            var selection = e.NewUserSelection;
            Selections.RemoveAll(s => s == null || s.EntityIdx == selection.EntityIdx);
            if (selection.HasElements)
                Selections.Add(selection);
            RefreshEntityNames();
        }

        private void RefreshEntityNames()
        {
            foreach (ListBoxItem item in m_Entities.Items)
            {
                var entity = (Entity)item.Tag;
                var selection = Selections.FirstOrDefault(s => s != null && s.EntityIdx == entity.Idx);
                int count = selection == null || selection.ElementsList == null ? 0 : selection.ElementsList.Count;
                item.Content = count == 0 ? entity.Description : string.Format("{0} ({1})", entity.Description, count);
            }
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            if (!m_ApplyToScreen)
                return;

            m_OriginalFilters.Selections[m_Database] = Selections.Select(s => s.Copy()).ToList();
            var screen = m_Source != null ? m_Source.OwnerScreen : (BoardContext.Current.CurrentScreen == null ? Guid.Empty : BoardContext.Current.CurrentScreen.Guid);
            if (screen != Guid.Empty)
                WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(screen, Guid.Empty, m_Database), BoardContext.Current.MainWindow);
        }
    }
}
