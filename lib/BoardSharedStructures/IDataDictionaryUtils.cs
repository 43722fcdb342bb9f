using System;
using System.Collections.Generic;
using System.Linq;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Queries over a data dictionary.
    /// </summary>
    public static class IDataDictionaryUtils
    {
        /// <summary>
        /// The cubes stored by the entity or by an entity it aggregates into (a cube by month is
        /// related to days), ordered by group and position.
        /// </summary>
        public static List<ICube> GetRelatedCubes(Entity entity, DataDictionary dataDictionary)
        {
            if (entity == null || dataDictionary == null)
            {
                return new List<ICube>();
            }
            var related = new HashSet<int> { entity.Idx };
            var pending = new Queue<Entity>(entity.MoreAggregate);
            while (pending.Count > 0)
            {
                var next = pending.Dequeue();
                if (next != null && related.Add(next.Idx))
                {
                    foreach (var upper in next.MoreAggregate)
                    {
                        pending.Enqueue(upper);
                    }
                }
            }
            return dataDictionary.Cubes
                .Where(c => c.Structure.Any(related.Contains))
                .OrderBy(c => c.AssignedGroup)
                .ThenBy(c => c.AssignedPosition)
                .Cast<ICube>()
                .ToList();
        }
    }
}
