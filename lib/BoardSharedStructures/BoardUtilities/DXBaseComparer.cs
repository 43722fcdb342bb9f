using System;
using BoardClientLibrary.ToolboxControls.Dataview;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// Decides how the values of a grid column are compared when the column is sorted.
    /// </summary>
    public static class DXBaseComparer
    {
        /// <summary>
        /// The compare mode of the column described by <paramref name="reference"/>: numbers for
        /// numeric columns, dates for date columns and for the members of a time entity (whose
        /// order is the order of time), text otherwise.
        /// </summary>
        /// <param name="reference">The column of the layout result; null gives text.</param>
        /// <param name="block">The block shown in the column, or null for a member column.</param>
        /// <param name="dataDictionary">The data dictionary of the layout's database.</param>
        /// <param name="coreLayout">The layout.</param>
        public static CompareMode GetCompareMode(SpreadColAttribute reference, Block block, DataDictionary dataDictionary, CoreLayout coreLayout)
        {
            if (reference == null)
            {
                return CompareMode.Text;
            }
            switch (reference.ColumnType)
            {
                case ColumnTypeEnum.Number:
                case ColumnTypeEnum.PartialNumber:
                    return CompareMode.Number;
                case ColumnTypeEnum.Date:
                case ColumnTypeEnum.DateTime:
                    return CompareMode.Date;
            }
            return IsTimeEntity(GetShownEntity(reference, block, coreLayout), dataDictionary) ? CompareMode.Date : CompareMode.Text;
        }

        /// <summary>
        /// The entity whose members the column shows: the entity of an entity block, otherwise
        /// the row entity the column stands for; -1 when there is none.
        /// </summary>
        private static int GetShownEntity(SpreadColAttribute reference, Block block, CoreLayout coreLayout)
        {
            EntityBlock entityBlock = block as EntityBlock;
            if (entityBlock != null)
            {
                return entityBlock.EntityIdx;
            }
            if (block == null && reference.EntityIdx > 0 && coreLayout != null && coreLayout.ByRowIdx.Contains(reference.EntityIdx))
            {
                return reference.EntityIdx;
            }
            return -1;
        }

        private static bool IsTimeEntity(int entityIdx, DataDictionary dataDictionary)
        {
            if (entityIdx < 0 || dataDictionary == null)
            {
                return false;
            }
            Entity entity = dataDictionary.GetEntity(entityIdx);
            return entity != null && entity.IsTemporal;
        }
    }
}
