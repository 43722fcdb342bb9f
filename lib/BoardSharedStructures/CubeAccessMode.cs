using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The restriction the security profile puts on a cube.
    /// </summary>
    public enum CubeAccessMode
    {
        /// <summary>
        /// No restriction: the cube can be read and written.
        /// </summary>
        None,
    }
}
