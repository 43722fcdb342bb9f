using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How the server restricts an entity.
    /// </summary>
    public enum FiltersTypeEnum
    {
        /// <summary>
        /// To a list of members.
        /// </summary>
        Element,

        /// <summary>
        /// To the members that have data in a cube.
        /// </summary>
        Cube,

        /// <summary>
        /// Not at all.
        /// </summary>
        None,
    }
}
