using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// An entity of a layout restricted to one member ("by page"): drill-downs, masters and
    /// trellis cells add these to a layout.
    /// </summary>
    [Serializable]
    public class LayoutEntityByPage
    {
        /// <summary>
        /// The entity.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// The member the layout is restricted to.
        /// </summary>
        public int CurrentElementIdx { get; set; }

        /// <summary>
        /// The description of that member.
        /// </summary>
        public string CurrentElementDescription { get; set; }

        /// <summary>
        /// Where the restriction comes from.
        /// </summary>
        public EntityGroup Group { get; set; }

        /// <summary>
        /// The entity is the one the layout is drilled by.
        /// </summary>
        public bool IsDrillBy { get; set; }
    }
}
