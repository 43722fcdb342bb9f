using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// One formula for every row of the block, which an algorithm block also runs as its
    /// algorithm, and one for its total rows.
    /// </summary>
    public class AlgorithmBlockPaCProvider : PointAndClickProvider
    {
        /// <summary>
        /// Creates the provider of a block.
        /// </summary>
        public AlgorithmBlockPaCProvider(Block block)
            : base(block)
        {
        }

        /// <summary>
        /// The total formula on a total row; otherwise the block's formula or, when it has
        /// none, its algorithm.
        /// </summary>
        public override string GetFormula(BoardDataViewValue value)
        {
            if (value == null || Block == null)
            {
                return null;
            }
            if (IsTotalRow(value))
            {
                return Block.PointAndClickTotalFormula;
            }
            if (!string.IsNullOrEmpty(Block.PointAndClickFormula))
            {
                return Block.PointAndClickFormula;
            }
            var algorithmBlock = Block as AlgorithmBlock;
            return algorithmBlock == null ? null : algorithmBlock.Algorithm;
        }

        /// <summary>
        /// Stores the total formula on a total row; otherwise the block's formula, which an
        /// algorithm block also takes as its algorithm.
        /// </summary>
        public override void SetFormula(BoardDataViewValue value, string formula)
        {
            if (value == null || Block == null)
            {
                return;
            }
            string stored = string.IsNullOrWhiteSpace(formula) ? null : formula;
            if (IsTotalRow(value))
            {
                Block.PointAndClickTotalFormula = stored;
                return;
            }
            Block.PointAndClickFormula = stored;
            var algorithmBlock = Block as AlgorithmBlock;
            if (algorithmBlock != null)
            {
                algorithmBlock.Algorithm = stored ?? string.Empty;
            }
        }
    }
}
