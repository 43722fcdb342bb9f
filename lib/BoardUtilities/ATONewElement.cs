using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// A new member to insert into an entity, together with the members of the more aggregate
    /// entities it belongs to.
    /// </summary>
    [Serializable]
    public class ATONewElement
    {
        private List<ATONewElement> _moreAggElements = new List<ATONewElement>();

        /// <summary>
        /// Index of the entity the member belongs to.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// The member itself.
        /// </summary>
        public Element ThisElement { get; set; }

        /// <summary>
        /// Its parents in the more aggregate entities.
        /// </summary>
        public List<ATONewElement> MoreAggElements
        {
            get { return _moreAggElements; }
            set { _moreAggElements = value ?? new List<ATONewElement>(); }
        }
    }
}
