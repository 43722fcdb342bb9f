using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How the server restricts one entity after applying the selections: the members that stay
    /// active.
    /// </summary>
    [Serializable]
    public class FilterParams
    {
        /// <summary>
        /// Creates a restriction to no member.
        /// </summary>
        public FilterParams()
        {
            FilterMode = FiltersTypeEnum.Element;
            ElementIdxList = new int[0];
        }

        /// <summary>
        /// The entity.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// How the entity is restricted.
        /// </summary>
        public FiltersTypeEnum FilterMode { get; set; }

        /// <summary>
        /// The active members, when restricted by members.
        /// </summary>
        public int[] ElementIdxList { get; set; }
    }
}
