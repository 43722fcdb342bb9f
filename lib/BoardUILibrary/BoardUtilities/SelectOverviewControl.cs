using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// A toolbox control that shows, for one entity of a database, the members the selection of
    /// its screen holds now.
    /// </summary>
    public class SelectOverviewControl : BoardBaseControl
    {
        private readonly ListBox m_Members = new ListBox { IsHitTestVisible = false };
        private readonly TextBlock m_Title = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(2) };

        /// <summary>
        /// Creates the control with no entity chosen.
        /// </summary>
        public SelectOverviewControl()
        {
            ConfigurationProperties = new SelectOverviewConfigurationProperties();
            var dock = new DockPanel();
            DockPanel.SetDock(m_Title, Dock.Top);
            dock.Children.Add(m_Title);
            dock.Children.Add(m_Members);
            Content = dock;
            PropertyChanged += SelectOverviewControl_PropertyChanged;
            Loaded += (sender, e) => RefreshMembers();
        }

        /// <summary>
        /// The settings of the control: the database and the entity shown.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectOverviewConfigurationProperties SelectOverviewConfigurationProperties
        {
            get { return ConfigurationProperties as SelectOverviewConfigurationProperties; }
        }

        /// <summary>
        /// The page designer of the screen of the control; null when the screen is not open.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IBoardPageDesigner PageDesigner
        {
            get
            {
                var screen = OwnerScreenObj;
                return screen == null ? null : screen.PageDesigner;
            }
        }

        private void SelectOverviewControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MemberListControl" || e.PropertyName == "ConfigurationProperties")
                RefreshMembers();
        }

        /// <summary>
        /// Lists the members the selection of the screen holds for the entity.
        /// </summary>
        private void RefreshMembers()
        {
            m_Members.Items.Clear();
            var settings = SelectOverviewConfigurationProperties;
            if (settings == null || string.IsNullOrEmpty(settings.SelectedDatabase) || settings.SelectedEntityIdx < 0)
            {
                m_Title.Text = Localize.Me("No entity chosen");
                return;
            }

            var dataDictionary = BoardContext.Current.GetDataDictionary(settings.SelectedDatabase);
            var entity = dataDictionary == null ? null : dataDictionary.GetEntity(settings.SelectedEntityIdx);
            m_Title.Text = entity == null ? string.Empty : entity.Description;
            var filters = CurrentScreenFilters;
            var selection = filters == null ? null : filters.GetClientSelection(settings.SelectedDatabase, settings.SelectedEntityIdx);
            if (entity == null || selection == null || !selection.HasElements)
            {
                m_Members.Items.Add(Localize.Me("All"));
                return;
            }

            var selected = new HashSet<int>(selection.ElementsList.Select(e => e.ElementIdx));
            foreach (var element in new EntityElementsList(entity, settings.SelectedDatabase, string.Empty).Elements.Where(e => selected.Contains(e.Idx)))
                m_Members.Items.Add(element.CodeAndDesc);
        }
    }
}
