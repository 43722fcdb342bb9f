/*
 * Computes horizontal offsets and left margins for rows in grids with unbalanced hierarchies.
 * GetOffset walks up the group-row ancestors and adds 24 for each one whose child count is other
 * than exactly one. The margin converter subtracts that offset from the row's nominal indent of 24
 * per level.
 */
using System;
using System.Globalization;
using System.Windows;
using BoardSharedStructures;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{
    public abstract class DXRowWidthAbstractConverter<T> : DXUnbalancedHierarchiesConverter<T> where T : class, new()
    {
        /// <summary>
        /// useMyself starts the walk at the row itself instead of at its parent. NaN signals a null
        /// control or a grid without unbalanced hierarchies.
        /// </summary>
        protected static double GetOffset(DXGridControl control, int rowHandle, bool useMyself)
        {
            if (control != null && DXUtils.HasUnbalancedHierarchies(control))
            {
                GridControl grid = control.Grid;
                int currentRowHandle =  useMyself ? rowHandle : grid.GetParentRowHandle(rowHandle);
                int offset = 0;
                for (; grid.IsValidRowHandle(currentRowHandle) && grid.IsGroupRowHandle(currentRowHandle);
                    currentRowHandle = grid.GetParentRowHandle(currentRowHandle))
                {
                    if (grid.IsValidRowHandle(currentRowHandle))
                    {
                        if (grid.GetChildRowCount(currentRowHandle) != 1)
                            offset += 1;
                    }
                }
                return 24 * offset;
            }
            return double.NaN;
        }
    }

    public class DXRowMarginConverter : DXRowWidthAbstractConverter<DXRowMarginConverter>
    {
        public override object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (!(values[0] is int))
                return double.NaN;

            var rowHandle = (int)values[0];
            var control = values[1] as DXGridControl;
            
            // Example: a row at level 3 with one ancestor that has several children gets a left
            // margin of 72 - 24 = 48. When GetOffset returns NaN, the margin is zero.
            var offset = GetOffset(control, rowHandle, false);
            if (control != null && !double.IsNaN(offset))
            {
                int rowLevel = control.Grid.GetRowLevelByRowHandle(rowHandle);
                int rowMargin = rowLevel * 24;
                return new Thickness(rowMargin - offset, 0, 0, 0);
            }
            
            return new Thickness(0);
        }
    }

    public class DXRowOffsetConverter : DXRowWidthAbstractConverter<DXRowOffsetConverter>
    {
        public override object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            // A non-int row handle gives NaN, as does a grid without unbalanced hierarchies.
            if (!(values[0] is int))
                return double.NaN;

            var rowHandle = (int)values[0];
            var control = values[1] as DXGridControl;
            return GetOffset(control, rowHandle, false);
        }
    }

}
