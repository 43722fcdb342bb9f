using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Linq;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Converter permettant de cacher le header d'un groupe dans le DXDataEntryControl.
    /// </summary>
    public sealed class DXDEViewGroupVisibilityConverter : AbstractFlatHeaderConverter<DXDEViewGroupVisibilityConverter>, IMultiValueConverter
    {
        #region Public Methods and Operators

        /// <summary>
        /// Méthode de conversion. 
        /// </summary>
        /// <param name="values">[GridGroupSummaryColumnData, Section, IsCollapsed]. </param>
        /// <param name="targetType"> Type de la propriété cible. </param>
        /// <param name="parameter"> Non utilisé. </param>
        /// <param name="culture"> Culture cible du convertisseur. </param>
        /// <returns> La Visibility.Visible si visible Visibility.Hidden sinon.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Index 2 is a bool. When it is false, the header is hidden before the other values
            // are read.
            if (!(bool)values[2])
            {
                return Visibility.Hidden;
            }

            // Index 0 must be a GridGroupSummaryColumnData and index 1 a DXGridControl. Any other
            // type throws an InvalidCastException.
            var cgs = (DevExpress.Xpf.Grid.GridGroupSummaryColumnData)values[0];
            var column = (BoardGridColumn)cgs.Column;
            var vue = (DXGridControl)values[1];
            if (null != vue.Layout && null != vue.Result)
            {
                // The group header is never shown on a DXDataEntryControl. It is only shown on
                // other grids that have at least two row entities.
                var inDEMode = values[1] is DXDataEntryControl;
                if (vue.Layout.CoreLayout.ByRowIdx.Count >= 2 && !inDEMode)
                {
                    // Only group rows at level Count - 2 qualify. For example, with three row
                    // entities only level 1 does, which is the innermost grouping above the detail
                    // rows.
                    if (cgs.GroupRowData.Level == vue.Layout.CoreLayout.ByRowIdx.Count - 2)
                    {
                        Block block = vue.Layout.CoreLayout.GetBlockByID(column.BlockID);
                        if (null != block)
                        {
                            // Uses the first attribute matching the block. Null entries in the
                            // list are skipped.
                            SpreadColAttribute sca = vue.Result.SpreadColAttributes.FirstOrDefault(x => null != x && x.BlockID == block.ID);
                            // Picture columns never get a header. Other types show one only when
                            // data entry is allowed on the block.
                            if (null != sca && sca.ColumnType != ColumnTypeEnum.Picture && DataViewAbstractControl.CanDoDataEntryOnBlock(vue.LastLayoutAnalysis, vue.Layout.CoreLayout, block, sca.ColumnType))
                            {
                                return Visibility.Visible;
                            }
                        }
                    }
                }
            }

            return Visibility.Hidden;
        }

        /// <summary>
        /// One-way converter; converting back is not supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion Public Methods and Operators
    }
}
