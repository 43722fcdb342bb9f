using BoardSharedStructures;
using BoardUtilities;
using Infragistics.Windows.DataPresenter;
using System;
using System.Linq;

namespace BoardToolbox.Controls
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Contains methods to calculate the visibility of a de view on the dataviews
    /// </summary>
    public class DeViewVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target
        /// </summary>
        /// <param name="values">Values from binding sources</param>
        /// <param name="targetType">Value type at binding target</param>
        /// <param name="param">Optional parameter</param>
        /// <param name="culture">Culture Info</param>
        /// <returns>Value format for binding target</returns>
        public object Convert(object[] values, Type targetType, object param, CultureInfo culture)
        {
            // A third binding value marks a group-by row; it is expected to be the
            // GroupByRecordPresenter.
            bool isGroupBy = values.Length > 2;

            var field = values[0] as Field;
            var parentControl = values[1] as DataViewAbstractControl;

            // The field's Tag must hold the block ID as a Guid; fields without it never show the
            // data-entry view.
            if (field != null && field.Tag is Guid && parentControl != null && parentControl.Layout != null && parentControl.Result != null)
            {
                // outside a group-by row, data entry is only shown when there is at most one row entity
                if (!isGroupBy && parentControl.Layout.CoreLayout.ByRowIdx.Count > 1)
                {
                    return false;
                }

                // if it is a groupby, check the level 
                if (isGroupBy)
                {
                    var groupByRecordPresenter = values[2] as GroupByRecordPresenter;

                    // Only group-by records at depth ByRowIdx.Count - 2 qualify; with 3 row
                    // entities that is depth 1. If the presenter is missing the level check is
                    // skipped.
                    if (groupByRecordPresenter != null && groupByRecordPresenter.Record.NestingDepth != (parentControl.Layout.CoreLayout.ByRowIdx.Count - 2))
                    {
                        return false;
                    }
                }
                
                // get block and attribute
                var block = parentControl.Layout.CoreLayout.GetBlockByID((Guid)field.Tag);
                if (block != null)
                {
                    // The first column attribute of this block decides the column type; a block
                    // with no attribute never shows the view.
                    var attribute = parentControl.Result.SpreadColAttributes.FirstOrDefault(x => x != null && x.BlockID == block.ID);
                    
                    // if it is not categorical and can do Data entry, cell is editable
                    if (attribute != null && attribute.ColumnType != ColumnTypeEnum.Categorical && DataViewAbstractControl.CanDoDataEntryOnBlock(parentControl.LastLayoutAnalysis, parentControl.Layout.CoreLayout, block, attribute.ColumnType))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
