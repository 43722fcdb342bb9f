using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// A binary object (document, picture) attached to a cell, given by the elements it is
    /// attached to.
    /// </summary>
    [Serializable]
    public class BLOBType
    {
        private List<TypedPair<int, int>> _blobEntities = new List<TypedPair<int, int>>();

        /// <summary>
        /// The (entity index, element index) pairs the object is attached to.
        /// </summary>
        public List<TypedPair<int, int>> BLOBEntities
        {
            get { return _blobEntities; }
            set { _blobEntities = value ?? new List<TypedPair<int, int>>(); }
        }

        /// <summary>
        /// The name of the cube the object is stored in.
        /// </summary>
        public string CubeName { get; set; }
    }
}
