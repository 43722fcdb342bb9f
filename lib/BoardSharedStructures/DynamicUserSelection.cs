using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A time selection worked out again each time it is applied (for example, the last months
    /// up to today) instead of naming fixed members.
    /// </summary>
    [Serializable]
    public class DynamicUserSelection : UserSelection
    {
        /// <summary>
        /// Creates a dynamic time selection.
        /// </summary>
        public DynamicUserSelection()
        {
            IsTemporal = true;
        }
    }
}
