using System;
using BoardSharedStructures;

namespace BoardClientLibrary
{
    /// <summary>
    /// Keeps the point-and-click formulas of a block in a text cube block of the same layout:
    /// the formula of a cell is the text of the formula block's cell on the same row and column
    /// member.
    /// </summary>
    public class TextCubeBlockPaCProvider : PointAndClickProvider
    {
        private readonly IBoardValueOwner m_Owner;
        private readonly Guid m_FormulasBlockId;

        /// <summary>
        /// Creates the provider of a block whose formulas are kept in another block.
        /// </summary>
        /// <param name="owner">The grid that shows the layout.</param>
        /// <param name="formulasBlockId">The text cube block that keeps the formulas.</param>
        /// <param name="block">The block whose cells the provider serves.</param>
        public TextCubeBlockPaCProvider(IBoardValueOwner owner, Guid formulasBlockId, Block block)
            : base(block)
        {
            m_Owner = owner;
            m_FormulasBlockId = formulasBlockId;
        }

        /// <summary>
        /// Returns the formula of a cell: the text of its cell in the formula block.
        /// </summary>
        public override string GetFormula(BoardDataViewValue value)
        {
            var cell = FormulaCell(value);
            return cell == null || cell.UnformattedValue == null ? null : cell.UnformattedValue.ToString();
        }

        /// <summary>
        /// Writes the formula of a cell into its cell of the formula block, as data entry.
        /// </summary>
        public override void SetFormula(BoardDataViewValue value, string formula)
        {
            var cell = FormulaCell(value);
            if (cell == null)
            {
                return;
            }
            var formulasBlock = m_Owner.Layout == null ? null : m_Owner.Layout.CoreLayout.GetBlockByID(m_FormulasBlockId);
            cell.SetUnformattedValue(formulasBlock, formula ?? string.Empty);
            m_Owner.PostValueToDataEntryEngine(cell);
        }

        private BoardDataViewValue FormulaCell(BoardDataViewValue value)
        {
            if (value == null || m_Owner == null)
            {
                return null;
            }
            if (value.GetBlockID() == m_FormulasBlockId)
            {
                return value;
            }
            return m_Owner.Table == null ? null : m_Owner.Table.FindCellBasedOnBlockID(value, m_FormulasBlockId);
        }
    }
}
