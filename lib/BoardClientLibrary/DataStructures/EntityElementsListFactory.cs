using System;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardClientLibrary.DataStructures
{
    /// <summary>
    /// Creates the member lists of entities, for the code that reads members without knowing the
    /// server.
    /// </summary>
    public class EntityElementsListFactory
    {
        /// <summary>
        /// Creates the list of the members of an entity that match a text.
        /// </summary>
        public EntityElementsList Create(Entity entity, string database, string searchText, SearchOption searchOption)
        {
            return new EntityElementsList(entity, database, searchText, searchOption);
        }
    }
}
