using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardUILibrary
{
    /// <summary>
    /// Lists the members of an entity, by code and description, to pick from; a search field
    /// narrows the list. The members that <see cref="UserSelection"/> picks on the entity start picked. The members are
    /// read once both <see cref="DatabaseName"/> and <see cref="EntityIdx"/> are set.
    /// </summary>
    public class ElementsControl : UserControl
    {
        /// <summary>
        /// Handles a double click on a member.
        /// </summary>
        /// <param name="element">The member double-clicked.</param>
        public delegate void ElementDoubleClickedHandler(Element element);

        private readonly ListBox m_List = new ListBox { DisplayMemberPath = "CodeAndDesc" };
        private readonly TextBox m_Search = new TextBox { Margin = new Thickness(0, 0, 0, 4) };
        private readonly List<Element> m_Elements = new List<Element>();
        private string m_DatabaseName;
        private int m_EntityIdx = -1;
        private List<UserSelection> m_UserSelection;

        /// <summary>
        /// Raised when the user double-clicks a member.
        /// </summary>
        public event ElementDoubleClickedHandler ElementDoubleClicked;

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public ElementsControl()
        {
            m_Search.TextChanged += (sender, e) => Fill();
            m_List.MouseDoubleClick += List_MouseDoubleClick;
            var dock = new DockPanel();
            DockPanel.SetDock(m_Search, Dock.Top);
            dock.Children.Add(m_Search);
            dock.Children.Add(m_List);
            Content = dock;
        }

        /// <summary>
        /// Whether one member or several can be picked.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return m_List.SelectionMode; }
            set { m_List.SelectionMode = value; }
        }

        /// <summary>
        /// The selections whose members of the listed entity start picked; may be null.
        /// </summary>
        public List<UserSelection> UserSelection
        {
            get { return m_UserSelection; }
            set
            {
                m_UserSelection = value;
                Fill();
            }
        }

        /// <summary>
        /// The database of the entity.
        /// </summary>
        public string DatabaseName
        {
            get { return m_DatabaseName; }
            set
            {
                m_DatabaseName = value;
                Load();
            }
        }

        /// <summary>
        /// The entity whose members are listed.
        /// </summary>
        public int EntityIdx
        {
            get { return m_EntityIdx; }
            set
            {
                m_EntityIdx = value;
                Load();
            }
        }

        /// <summary>
        /// The members picked.
        /// </summary>
        public List<Element> SelectedElements
        {
            get { return m_List.SelectedItems.OfType<Element>().ToList(); }
        }

        private void Load()
        {
            m_Elements.Clear();
            if (!string.IsNullOrEmpty(m_DatabaseName) && m_EntityIdx >= 0)
            {
                var dataDictionary = BoardContext.Current.GetDataDictionary(m_DatabaseName);
                var entity = dataDictionary == null ? null : dataDictionary.GetEntity(m_EntityIdx);
                if (entity != null)
                    m_Elements.AddRange(new EntityElementsList(entity, m_DatabaseName, string.Empty, SearchOption.AllRecords).Elements);
            }
            Fill();
        }

        private void Fill()
        {
            var picked = new HashSet<int>(SelectedElements.Select(e => e.Idx));
            if (m_UserSelection != null && picked.Count == 0)
            {
                foreach (var selection in m_UserSelection.Where(s => s != null && s.EntityIdx == m_EntityIdx && s.ElementsList != null))
                    foreach (var element in selection.ElementsList)
                        picked.Add(element.ElementIdx);
            }

            m_List.Items.Clear();
            string search = m_Search.Text;
            foreach (var element in m_Elements)
            {
                if (!string.IsNullOrEmpty(search) && (element.CodeAndDesc ?? string.Empty).IndexOf(search, StringComparison.CurrentCultureIgnoreCase) < 0)
                    continue;
                m_List.Items.Add(element);
                if (picked.Contains(element.Idx))
                {
                    if (m_List.SelectionMode == SelectionMode.Single)
                        m_List.SelectedItem = element;
                    else
                        m_List.SelectedItems.Add(element);
                }
            }
        }

        private void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = ItemsControl.ContainerFromElement(m_List, e.OriginalSource as DependencyObject) as ListBoxItem;
            var element = item == null ? null : item.Content as Element;
            var handler = ElementDoubleClicked;
            if (element != null && handler != null)
                handler(element);
        }
    }
}
