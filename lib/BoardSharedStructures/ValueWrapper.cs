using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A threshold of an alert scale: values from <see cref="Value"/> upwards belong to the band
    /// in <see cref="BrushWrapper"/>.
    /// </summary>
    [Serializable]
    public class ValueWrapper
    {
        /// <summary>
        /// Creates an empty threshold.
        /// </summary>
        public ValueWrapper()
        {
        }

        /// <summary>
        /// The threshold value.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// The band that starts at this threshold.
        /// </summary>
        public BrushWrapper BrushWrapper { get; set; }
    }
}
