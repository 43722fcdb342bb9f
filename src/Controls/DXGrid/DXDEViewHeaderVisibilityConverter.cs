using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Linq;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Converter permettant de cacher le header d'un bloc dans le DXDataEntryControl.
    /// </summary>
    public sealed class DXDEViewHeaderVisibilityConverter : AbstractFlatHeaderConverter<DXDEViewHeaderVisibilityConverter>, IMultiValueConverter
    {
        #region Public Methods and Operators

        /// <summary>
        /// Méthode de conversion. 
        /// </summary>
        /// <param name="values">[GridColumnData, Section, IsCollapsed]. </param>
        /// <param name="targetType"> Type de la propriété cible. </param>
        /// <param name="parameter"> Non utilisé. </param>
        /// <param name="culture"> Culture cible du convertisseur. </param>
        /// <returns> La Visibility.Visible si visible Visibility.Collapsed sinon.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Index 2 is a bool. When it is false, the header collapses before the other values
            // are read.
            if (!(bool)values[2])
            {
                return Visibility.Collapsed;
            }

            var column = (BoardGridColumn)((DevExpress.Xpf.Grid.GridColumnData)values[0]).Column;
            var vue = (DXGridControl)values[1];
            // The block header is shown only when there is at most one row entity. With two or
            // more, the group header converter handles it instead.
            if (null != vue.Layout && null != vue.Result && vue.Layout.CoreLayout.ByRowIdx.Count <= 1)
            {
                // Like the group converter, Layout and Result are checked for null before use,
                // so both are set here.
                Block block = vue.Layout.CoreLayout.GetBlockByID(column.BlockID);
                if (null != block)
                {
                    // Uses the first attribute matching the block. Null entries in the list are
                    // skipped.
                    SpreadColAttribute sca = vue.Result.SpreadColAttributes.FirstOrDefault(x => null != x && x.BlockID == block.ID);
                    // Picture columns never get a header. Other types show one only when data
                    // entry is allowed on the block.
                    if (null != sca && sca.ColumnType != ColumnTypeEnum.Picture && DataViewAbstractControl.CanDoDataEntryOnBlock(vue.LastLayoutAnalysis, vue.Layout.CoreLayout, block, sca.ColumnType))
                    {
                        return Visibility.Visible;
                    }
                }
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion Public Methods and Operators
    }
}
