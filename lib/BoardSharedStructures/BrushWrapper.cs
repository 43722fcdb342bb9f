using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// One band of an alert scale: the brush used for the values below the threshold held in
    /// <see cref="ValueWrapper"/>. The bands form a chain (brush, threshold, brush, threshold, ...,
    /// brush); the last band has no threshold and covers every value above the previous one.
    /// </summary>
    [Serializable]
    public class BrushWrapper : IEnumerable<BrushWrapper>
    {
        /// <summary>
        /// Creates an empty band.
        /// </summary>
        public BrushWrapper()
        {
        }

        /// <summary>
        /// Creates a band with its brush and, optionally, the threshold that closes it.
        /// </summary>
        public BrushWrapper(Brush brush, ValueWrapper valueWrapper = null)
        {
            Brush = brush;
            ValueWrapper = valueWrapper;
        }

        /// <summary>
        /// The brush of this band.
        /// </summary>
        public Brush Brush { get; set; }

        /// <summary>
        /// The threshold that closes this band and leads to the next one; null on the last band.
        /// </summary>
        public ValueWrapper ValueWrapper { get; set; }

        /// <summary>
        /// Walks this band and the ones after it, in order.
        /// </summary>
        public IEnumerator<BrushWrapper> GetEnumerator()
        {
            return new BrushWrapperEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
