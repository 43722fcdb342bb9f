using System;
using System.Collections.Generic;
using BoardSharedStructures;

namespace BoardBaseClasses
{
    /// <summary>
    /// The row that a master control (a grid, a chart, a map) has picked on its screen: the member
    /// of each of its entities. The other controls of the screen filter their layouts by it.
    /// </summary>
    public class MasterSelection
    {
        /// <summary>
        /// Creates the selection a master control has made.
        /// </summary>
        /// <param name="entitiesByPage">The member picked in each entity.</param>
        /// <param name="database">The database of the master control's layout.</param>
        /// <param name="sourceControlId">The id of the master control.</param>
        public MasterSelection(List<LayoutEntityByPage> entitiesByPage, string database, Guid sourceControlId)
        {
            EntitiesByPage = entitiesByPage ?? new List<LayoutEntityByPage>();
            Database = database;
            SourceControlId = sourceControlId;
        }

        /// <summary>
        /// Gets the member picked in each entity.
        /// </summary>
        public List<LayoutEntityByPage> EntitiesByPage { get; private set; }

        /// <summary>
        /// Gets the database of the master control's layout.
        /// </summary>
        public string Database { get; private set; }

        /// <summary>
        /// Gets the id of the master control (whose own layout is not filtered by it).
        /// </summary>
        public Guid SourceControlId { get; private set; }
    }
}
