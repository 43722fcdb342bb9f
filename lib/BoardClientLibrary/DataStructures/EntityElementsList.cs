using System;
using System.Collections.Generic;
using System.Linq;
using BoardServer;
using BoardServerInterface;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardClientLibrary.DataStructures
{
    /// <summary>
    /// The members of an entity that match a search, read from the server, and those of them a
    /// selection leaves active.
    /// </summary>
    public class EntityElementsList
    {
        private readonly Entity m_Entity;
        private readonly string m_Database;
        private readonly string m_SearchText;
        private readonly SearchOption m_SearchOption;
        private List<Element> m_Elements;

        /// <summary>
        /// Creates the list of the members of an entity that match a text.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="database">The database of the entity.</param>
        /// <param name="searchText">The text to match (none when null or empty).</param>
        /// <param name="searchOption">How the text matches: at the start of the code or
        /// description, or anywhere in them.</param>
        public EntityElementsList(Entity entity, string database, string searchText, SearchOption searchOption = SearchOption.AllRecords)
        {
            m_Entity = entity;
            m_Database = database;
            m_SearchText = searchText;
            m_SearchOption = searchOption;
        }

        /// <summary>
        /// Gets or sets the filters that decide which members are active.
        /// </summary>
        public ClientFilters ClientFilters { get; set; }

        /// <summary>
        /// Gets the members of the entity that match the search, in the server's order.
        /// </summary>
        public List<Element> Elements
        {
            get
            {
                if (m_Elements == null)
                {
                    m_Elements = InProcessServer.Current.Execute(m_Database, db =>
                        db.GetEntity(m_Entity.Idx).Members.Select(ServerTranslation.ToElement).Where(Matches).ToList());
                }
                return m_Elements;
            }
        }

        /// <summary>
        /// Returns the members that the filters (<see cref="ClientFilters"/>) leave active.
        /// </summary>
        public List<Element> GetActiveElements()
        {
            var selection = ServerTranslation.ToSelection(ClientFilters, m_Database);
            var active = new HashSet<int>(InProcessServer.Current.Execute(m_Database, db => db.SelectMembers(m_Entity.Idx, selection)));
            return Elements.Where(e => active.Contains(e.Idx)).ToList();
        }

        /// <summary>
        /// Returns the members that a server filter leaves active (all of them without a filter).
        /// </summary>
        public List<Element> GetActiveElements(FilterParams filter)
        {
            return GetActiveElements(filter, Elements);
        }

        /// <summary>
        /// Returns the given members that a server filter leaves active (all of them without a
        /// filter).
        /// </summary>
        public List<Element> GetActiveElements(FilterParams filter, List<Element> elements)
        {
            if (elements == null)
            {
                return null;
            }
            if (filter == null || filter.FilterMode == FiltersTypeEnum.None || filter.ElementIdxList == null)
            {
                return elements.ToList();
            }
            var active = new HashSet<int>(filter.ElementIdxList);
            return elements.Where(e => e != null && active.Contains(e.Idx)).ToList();
        }

        private bool Matches(Element element)
        {
            if (string.IsNullOrEmpty(m_SearchText))
            {
                return true;
            }
            var code = element.Code ?? string.Empty;
            var description = element.Description ?? string.Empty;
            if (m_SearchOption == SearchOption.BeginsWith)
            {
                return code.StartsWith(m_SearchText, StringComparison.CurrentCultureIgnoreCase)
                    || description.StartsWith(m_SearchText, StringComparison.CurrentCultureIgnoreCase);
            }
            return code.IndexOf(m_SearchText, StringComparison.CurrentCultureIgnoreCase) >= 0
                || description.IndexOf(m_SearchText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
