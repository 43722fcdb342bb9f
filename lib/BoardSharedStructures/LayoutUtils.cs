using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// Helpers on the axes of a layout.
    /// </summary>
    public static class LayoutUtils
    {
        /// <summary>
        /// Whether a grid with flattened groups hides the total rows of an entity. The flatten
        /// level counts the row entities from the last one backwards (level 0 is the last); the
        /// totals of the entity at that level and of every entity after it are hidden. An entity
        /// that is not on the rows keeps its totals.
        /// </summary>
        public static bool ShouldFlattenTotal(List<int> byRowIdx, int flattenLevel, int entityIdx)
        {
            if (byRowIdx == null || byRowIdx.Count == 0)
            {
                return false;
            }
            int position = byRowIdx.IndexOf(entityIdx);
            if (position < 0)
            {
                return false;
            }
            int level = Math.Max(0, Math.Min(flattenLevel, byRowIdx.Count - 1));
            return position >= byRowIdx.Count - 1 - level;
        }
    }
}
