using System;
using System.Collections.ObjectModel;

namespace BoardSharedStructures
{
    /// <summary>
    /// The entities of a data dictionary, found by index.
    /// </summary>
    [Serializable]
    public class EntityCollection : KeyedCollection<int, Entity>
    {
        /// <summary>
        /// True when an entity with the index is present.
        /// </summary>
        public bool ContainsKey(int idx)
        {
            return Contains(idx);
        }

        /// <summary>
        /// The entity with the index, or null.
        /// </summary>
        public Entity Find(int idx)
        {
            Entity entity;
            return Dictionary != null ? (Dictionary.TryGetValue(idx, out entity) ? entity : null) : FindLinear(idx);
        }

        /// <summary>
        /// An entity is keyed by its index.
        /// </summary>
        protected override int GetKeyForItem(Entity item)
        {
            return item.Idx;
        }

        private Entity FindLinear(int idx)
        {
            foreach (var entity in Items)
            {
                if (entity.Idx == idx)
                {
                    return entity;
                }
            }
            return null;
        }
    }
}
