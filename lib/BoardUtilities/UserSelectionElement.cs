using System;

namespace BoardUtilities
{
    /// <summary>
    /// One selected element of a user selection.
    /// </summary>
    [Serializable]
    public class UserSelectionElement
    {
        /// <summary>
        /// Creates an empty entry, for serialization.
        /// </summary>
        public UserSelectionElement()
        {
        }

        /// <summary>
        /// Selects the element of index <paramref name="elementIdx"/>.
        /// </summary>
        public UserSelectionElement(int elementIdx)
        {
            ElementIdx = elementIdx;
        }

        /// <summary>
        /// Selects <paramref name="element"/>.
        /// </summary>
        public UserSelectionElement(Element element)
            : this(element.Idx)
        {
        }

        /// <summary>
        /// Index of the selected element.
        /// </summary>
        public int ElementIdx { get; set; }
    }
}
