using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Formulas kept per member of the deepest row entity: each row of the block has its own
    /// formula, the total rows share the block's total formula, and the block's formula serves
    /// the rows that have none of their own.
    /// </summary>
    public class DeepestEntityPaCProvider : PointAndClickProvider
    {
        /// <summary>
        /// Creates the provider of a block.
        /// </summary>
        public DeepestEntityPaCProvider(Block block)
            : base(block)
        {
        }

        /// <summary>
        /// The formula of the cell's row member, the total formula on a total row, or the
        /// block's formula.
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
            string formula = value.RowAttribute != null && Block.DeepestEntityFormulas != null
                ? Block.DeepestEntityFormulas[value.RowAttribute.ElementIdx] : null;
            if (!string.IsNullOrEmpty(formula))
            {
                return formula;
            }
            return Block.PointAndClickFormula;
        }

        /// <summary>
        /// Stores the formula of the cell's row member, or the total formula on a total row.
        /// </summary>
        public override void SetFormula(BoardDataViewValue value, string formula)
        {
            if (value == null || Block == null)
            {
                return;
            }
            if (IsTotalRow(value))
            {
                Block.PointAndClickTotalFormula = string.IsNullOrWhiteSpace(formula) ? null : formula;
                return;
            }
            if (value.RowAttribute == null)
            {
                return;
            }
            if (Block.DeepestEntityFormulas == null)
            {
                Block.DeepestEntityFormulas = new IntStringHashtable();
            }
            if (string.IsNullOrWhiteSpace(formula))
            {
                Block.DeepestEntityFormulas.Remove(value.RowAttribute.ElementIdx);
            }
            else
            {
                Block.DeepestEntityFormulas[value.RowAttribute.ElementIdx] = formula;
            }
        }
    }
}
