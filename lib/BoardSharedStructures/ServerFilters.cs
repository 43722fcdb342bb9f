using System;
using System.Collections.Generic;
using System.Linq;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The restrictions the server worked out from the selections, by database: for each entity,
    /// the members that stay active.
    /// </summary>
    [Serializable]
    public class ServerFilters
    {
        /// <summary>
        /// Creates empty restrictions.
        /// </summary>
        public ServerFilters()
        {
            Selections = new GenericSerializableHashtable<string, List<FilterParams>>();
        }

        /// <summary>
        /// The restrictions of each database; null for a database with none.
        /// </summary>
        public GenericSerializableHashtable<string, List<FilterParams>> Selections { get; set; }

        /// <summary>
        /// The restriction of an entity of a database; null when it is not restricted.
        /// </summary>
        public FilterParams GetSelectionFilter(string databaseName, int entityIdx)
        {
            if (Selections == null || databaseName == null)
            {
                return null;
            }
            var list = Selections[databaseName];
            return list == null ? null : list.FirstOrDefault(f => f != null && f.EntityIdx == entityIdx);
        }
    }
}
