using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The special kinds of algorithm block, as the codes held by
    /// <see cref="AlgorithmBlock.AlgorithmType"/>.
    /// </summary>
    public static class AlgorithmType
    {
        /// <summary>
        /// A plain formula.
        /// </summary>
        public const int Normal = 0;

        /// <summary>
        /// The value names an image that is drawn instead of the text.
        /// </summary>
        public const int ImageFromValues = 1;

        /// <summary>
        /// The value is a binary image.
        /// </summary>
        public const int BinaryImage = 2;
    }
}
