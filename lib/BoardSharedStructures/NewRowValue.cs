using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A cell of the row for inserting a new member: either the member of a row entity or a value
    /// of a block.
    /// </summary>
    public class NewRowValue : BoardDataViewValue
    {
        private int _entityIdx;

        /// <summary>
        /// Creates an empty cell with blank row and column descriptions.
        /// </summary>
        public NewRowValue()
        {
            ColumnAttribute = new SpreadColAttribute();
            RowAttribute = new SpreadRowAttribute();
        }

        /// <summary>
        /// The row entity whose member the cell holds; 0 for a block value.
        /// </summary>
        public int EntityIdx
        {
            get { return _entityIdx; }
            set { SetField(ref _entityIdx, value, "EntityIdx"); }
        }
    }
}
