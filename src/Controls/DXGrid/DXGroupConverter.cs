/*
 * Reads a grid's group summary for a column and exposes parts of it to bindings. The shared base
 * reaches the DXSummary through the group summary column data in values[1]. Each sealed subclass
 * returns one part: the summary value, its visual summary, or a foreground brush. ConvertBack
 * throws, so these converters serve one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BoardSharedStructures;
using DevExpress.Xpf.Grid;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{
    public abstract class DXGroupConverter<T> : BaseConverter<T>, IMultiValueConverter where T : class, new()
    {
        /// <summary>
        /// values[1] must be GridGroupSummaryColumnData. The column's Summary reference is checked
        /// with IsAlive before its Target is read as the summary item. The group's value for that
        /// item is then fetched by the group row's handle. A missing or dead reference, or a value
        /// that is not a DXSummary, yields null.
        /// </summary>
        protected DXSummary GetSummary(object[] values)
        {
            GridGroupSummaryColumnData groupSummary =
                    (GridGroupSummaryColumnData)values[1];

            BoardGridColumn bgc = (BoardGridColumn)groupSummary.Column;
            GridControl grid = (GridControl)groupSummary.View.DataControl;
            if (bgc.Summary != null && bgc.Summary.IsAlive)
            {
                var summaryItem = (GridSummaryItem)bgc.Summary.Target;
                var summaryValue = grid.GetGroupSummaryValue(groupSummary.GroupRowData.RowHandle.Value, summaryItem);
                return summaryValue as DXSummary;
            }
            return null;
        }

        public abstract object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture);

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public sealed class DXGroupValueSummary : DXGroupConverter<DXGroupValueSummary>
    {
        public override object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            DXSummary summary = GetSummary(values);
            if (summary == null) return null;
            return summary.Value;
        }
    }

    public sealed class DXGroupVisualSummary : DXGroupConverter<DXGroupVisualSummary>
    {
        public override object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            DXSummary summary = GetSummary(values);
            if (summary == null) return null;
            return summary.VisualSummary;
        }
    }

    public sealed class DXGroupForegroundSummary : DXGroupConverter<DXGroupForegroundSummary>
    {
        public override object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            DXSummary summary = GetSummary(values);
            // Without a summary value, the foreground is plain black.
            if (summary == null || summary.Value == null) return System.Windows.Media.Brushes.Black;
            var bv = summary.Value.Owner;
            if (summary.Value.ColumnAttribute != null &&
                bv.Layout.CoreLayout.Blocks.ContainsKey(summary.Value.ColumnAttribute.BlockID))
            {
                Block block = bv.Layout.CoreLayout.Blocks[summary.Value.ColumnAttribute.BlockID];
                // A block without alerts uses the view's group-by foreground. Blocks with alerts,
                // and values with no matching block, are coloured by DataViewUtils.GetForeground.
                if (block.AlertType == BoardUtilities.AlertTypeEnum.NoAlert)
                    return bv.DataViewProperties.GroupByForeground;
            }
            // The properties are copied to a local because a property cannot be passed by ref.
            var propertiesStruct = bv.DataViewPropertiesStruct;
            // The editable flag is true only when the column's AllowEditing is explicitly True;
            // Default and False both pass false.
            return DataViewUtils.GetForeground(bv, bv.Layout.CoreLayout, summary.Value,
                                               ((GridGroupSummaryColumnData) values[1]).Column.AllowEditing ==
                                               DevExpress.Utils.DefaultBoolean.True, ref propertiesStruct, bv.RowFormatterSettings, bv.LastLayoutAnalysis, bv.Table);
        }
    }
}
