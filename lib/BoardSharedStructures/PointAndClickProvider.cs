using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Reads and writes the point-and-click formulas of the cells of one block. Each point-and-
    /// click mode keeps the formulas in its own place.
    /// </summary>
    public abstract class PointAndClickProvider
    {
        /// <summary>
        /// Creates the provider of a block.
        /// </summary>
        protected PointAndClickProvider(Block block)
        {
            Block = block;
        }

        /// <summary>
        /// The block whose cells the provider serves.
        /// </summary>
        public Block Block { get; private set; }

        /// <summary>
        /// Whether a cell can carry a formula: a value or total cell of the provider's block.
        /// </summary>
        public virtual bool CanHostFormula(BoardDataViewValue value)
        {
            return value != null && Block != null && value.GetBlockID() == Block.ID && value.IsLTVGValueOrTotal();
        }

        /// <summary>
        /// The formula of a cell; null or empty when it has none.
        /// </summary>
        public abstract string GetFormula(BoardDataViewValue value);

        /// <summary>
        /// Stores the formula of a cell; an empty formula removes it.
        /// </summary>
        public abstract void SetFormula(BoardDataViewValue value, string formula);

        /// <summary>
        /// Whether the cell lies on a total row (subtotal or grand total).
        /// </summary>
        protected static bool IsTotalRow(BoardDataViewValue value)
        {
            return value != null && value.RowAttribute != null && value.RowAttribute.LTVGtype.IsTotal();
        }
    }
}
