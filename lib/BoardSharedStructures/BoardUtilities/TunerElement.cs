using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// The position of a pager: its database, the entity it pages and the element it is on.
    /// </summary>
    [Serializable]
    public class TunerElement
    {
        /// <summary>
        /// Records the position of a pager.
        /// </summary>
        public TunerElement(string databaseName, Entity entity, Element element)
        {
            DatabaseName = databaseName;
            Entity = entity;
            Element = element;
        }

        /// <summary>
        /// Name of the database of the pager.
        /// </summary>
        public string DatabaseName { get; private set; }

        /// <summary>
        /// The entity paged.
        /// </summary>
        public Entity Entity { get; private set; }

        /// <summary>
        /// The element the pager is on.
        /// </summary>
        public Element Element { get; private set; }
    }
}
