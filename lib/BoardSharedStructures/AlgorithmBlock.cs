using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A block computed from the other blocks by a formula.
    /// </summary>
    [Serializable]
    public class AlgorithmBlock : Block
    {
        /// <summary>
        /// Creates an algorithm block with a new identifier.
        /// </summary>
        public AlgorithmBlock()
        {
        }

        /// <summary>
        /// Always <see cref="BlockTypeEnum.ALGO"/>.
        /// </summary>
        public override BlockTypeEnum BlockType
        {
            get { return BlockTypeEnum.ALGO; }
        }

        /// <summary>
        /// The formula of the block.
        /// </summary>
        public string Algorithm { get; set; }

        /// <summary>
        /// The formula that writes an edited value back to the cubes it reads ("target=expression");
        /// empty when the block cannot be edited.
        /// </summary>
        public string ReverseAlgorithm { get; set; }

        /// <summary>
        /// The kind of value the formula gives (number, text, boolean, date, image).
        /// </summary>
        public AlgoTypeEnum AlgoType { get; set; }

        /// <summary>
        /// The special algorithm kind, one of the <see cref="BoardSharedStructures.AlgorithmType"/>
        /// codes; 0 for a plain formula.
        /// </summary>
        public int AlgorithmType { get; set; }

        /// <summary>
        /// The formula, when there is one.
        /// </summary>
        protected override string DefaultLabel
        {
            get { return string.IsNullOrEmpty(Algorithm) ? base.DefaultLabel : Algorithm; }
        }
    }
}
