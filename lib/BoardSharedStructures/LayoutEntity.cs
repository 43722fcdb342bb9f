using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// An entity a layout is built on, and where it sits (rows or columns).
    /// </summary>
    [Serializable]
    public class LayoutEntity
    {
        /// <summary>
        /// Creates an empty entry.
        /// </summary>
        public LayoutEntity()
        {
        }

        /// <summary>
        /// Creates the entry of an entity in the given place.
        /// </summary>
        public LayoutEntity(int entityIdx, EntityAxis axis)
        {
            EntityIdx = entityIdx;
            Axis = axis;
        }

        /// <summary>
        /// The entity.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// Where the entity sits.
        /// </summary>
        public EntityAxis Axis { get; set; }
    }
}
