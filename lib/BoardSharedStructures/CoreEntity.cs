using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The stored definition of an entity, as the database keeps it.
    /// </summary>
    [Serializable]
    public class CoreEntity
    {
        /// <summary>
        /// Creates an empty definition showing codes.
        /// </summary>
        public CoreEntity()
        {
            Display = DisplayEnum.Code;
        }

        /// <summary>
        /// The description of the entity.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The largest number of members the entity may hold.
        /// </summary>
        public int ItemNumber { get; set; }

        /// <summary>
        /// The entity rolls up members of another one and holds none of its own.
        /// </summary>
        public bool IsRollupEntity { get; set; }

        /// <summary>
        /// Width, in characters, of the member descriptions.
        /// </summary>
        public int DescWidth { get; set; }

        /// <summary>
        /// How the members are shown by default.
        /// </summary>
        public DisplayEnum Display { get; set; }
    }
}
