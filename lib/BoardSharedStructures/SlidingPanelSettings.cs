using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Which tabs the sliding panel of a capsule shows.
    /// </summary>
    [Serializable]
    public class SlidingPanelSettings
    {
        /// <summary>
        /// The cart tab is shown.
        /// </summary>
        public bool IsCartTabVisible { get; set; }
    }
}
