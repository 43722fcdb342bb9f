/*
 * Computes the right and bottom border color and thickness of a grid value cell and exposes each
 * of the four results through its own converter. Every converter calls InitValue, which finds the
 * cell's BoardDataViewValue, its nearest visible right neighbour and the cell below it.
 * SetBorderOnValue then writes all four border properties onto the value, and the converter reads
 * back the one it needs. A cell draws only its right and bottom edges, plus a left edge in the
 * first visible column, so a neighbour's format or error state decides each shared edge.
 */
using System.Data;
using System.Windows;
using System;
using BoardSharedStructures;
using BoardUtilities;
using DevExpress.Xpf.Grid;
using System.Windows.Media;
using System.Data.Common;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Provides Border functionality for Gridcontrol cell content.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class DXBaseBorderConverter<T> : DXBaseMultiBindingConverter<T> where T : class, new()
    {
        /// <summary>
        /// One shared instance computes a cell's background brush. That brush colors the borders
        /// when the grid-wide border brush is transparent.
        /// </summary>
        private static readonly DXCellBackgroundConverter _backgroundConverter = new DXCellBackgroundConverter();
        /// <summary>
        /// Initialize the current BorderConverter with the current value, it's corresponding right-neihbour value and down-neighbour parsed from the current values array and the current rowdata
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        protected BoardDataViewValue InitValue(object[] values)
        {
            // values[0] is the column, values[1] the RowData, and values[2] is passed on to the
            // background converter. With no column there is no cell to resolve.
            if (values[0] == null)
                return null;

            BoardGridColumn column = (BoardGridColumn)values[0];

            RowData rowData = values[1] as RowData;

            // RowData or its row can be missing while the grid is still building rows; the caller
            // then falls back to its default border.
            if (rowData != null && rowData.Row != null)
            {
                System.Data.DataRowView rowView = (System.Data.DataRowView)rowData.Row;

                // Guards the indexer below: a column position beyond the row's table has no value,
                // so null is returned.
                if (column.PositionInDataTable < rowView.Row.Table.Columns.Count)
                {
                    BoardDataViewValue value = (BoardDataViewValue)rowView[column.PositionInDataTable];
                    IBoardValueOwner owner = value.Owner;

                    // Borders are recomputed only when the value belongs to this row's table.
                    // Otherwise the value is returned with the border properties it already
                    // carries.
                    if (owner.Table == rowView.Row.Table)
                    {
                        int rowhandle = rowData.RowHandle.Value;

                        SetBorderOnValue(value, owner.DataViewProperties, owner.RowFormatterSettings, owner.Layout.CoreLayout, GetRightValue(owner, rowData, column.PositionInDataTable),
                                                    GetDownValue(owner, column.PositionInDataTable, rowhandle), column.VisibleIndex == 0, values, rowView);

                    }

                    // The value itself is returned, carrying the border properties just written,
                    // whether or not they were recomputed.
                    return value;
                }
            }

            return null;
        }


        /// <summary>
        /// Get the current value which is the right neighbour of the passed value.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="rowData"></param>
        /// <param name="currentPositionInDataTable"></param>
        /// <returns></returns>
        protected BoardDataViewValue GetRightValue(IBoardValueOwner owner, RowData rowData, int currentPositionInDataTable)
        {
            System.Data.DataRowView rowView = (System.Data.DataRowView)rowData.Row;
            // Scans rightwards from the next column, skipping cells in hidden blocks, so the
            // border meets the next visible cell. Example: from position 2, if column 3 is in a
            // hidden block and column 4 is visible, column 4 is returned. Null means this is the
            // last visible column.
            for (int index = currentPositionInDataTable + 1; index < rowView.Row.Table.Columns.Count; index++)
            {
                BoardDataViewValue member = (BoardDataViewValue)rowView[index];
                // Cells without a column attribute are skipped as well as cells in hidden blocks.
                if (member.ColumnAttribute != null && owner.IsBlockVisible(member.ColumnAttribute.BlockID))
                    //break loop and return if the blockid of this member is set to visible
                    return member;
            }
            return null;
        }
        /// <summary>
        /// Get the current value which is the down neighbour of the passed value.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="column"></param>
        /// <param name="currentRow"></param>
        /// <returns></returns>
        protected BoardDataViewValue GetDownValue(IBoardValueOwner control, int column, int currentRow)
        {
            // The next row comes from the owner by row handle, so it follows the grid's displayed
            // order.
            DataRowView tmp = control.GetNextRow(currentRow);

            //last row
            if (tmp == null)
                return null;

            // The same table column is read in the next row, so this is the cell directly below.
            return (BoardDataViewValue)tmp[column];
        }
        /// <summary>
        /// Gets the row format from the specified RowFormatterSettings parameter by its element index
        /// </summary>
        /// <param name="rowFormatterSettings"></param>
        /// <param name="elementIdx"></param>
        /// <returns></returns>
        private static RowFormat GetRowFormat(RowFormatterSettings rowFormatterSettings, int elementIdx)
        {
            // A per-element format wins when one exists. With no RowFormatter dictionary or no
            // entry for the element, the default row format is used. The caller has already
            // checked that rowFormatterSettings is non-null.
            return rowFormatterSettings.RowFormatter == null || !rowFormatterSettings.RowFormatter.ContainsKey(elementIdx) ? rowFormatterSettings.DefaultRowFormat : rowFormatterSettings.RowFormatter[elementIdx];
        }

        /// <summary>
        /// Sets the border color and thickness on the specified value. 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="properties"></param>
        /// <param name="rowFormatterSettings"></param>
        /// <param name="cLayout"></param>
        /// <param name="rightValue"></param>
        /// <param name="downValue"></param>
        /// <param name="firstColumn"></param>
        /// <param name="values"></param>
        /// <param name="view"></param>
        protected static void SetBorderOnValue(BoardDataViewValue value,
                                                    IDataViewConfigurationProperties properties,
                                                    RowFormatterSettings rowFormatterSettings,
                                                    CoreLayout cLayout,
                                                    BoardDataViewValue rightValue,
                                                    BoardDataViewValue downValue,
                                                    bool firstColumn,
                                                    object[] values,
                                                    DataRowView view)
        {
            // drawRight and drawBottom record that an edge color is already chosen, so later,
            // lower-priority sources leave it alone.
            bool drawRight = false;
            bool drawBottom = false;

            // switchRight and switchDown record the same for thickness. Priority runs: grid lines
            // switched off, neighbour format, own format, then 1px defaults. The error overrides
            // at the end replace all of these.
            bool switchRight = false;
            bool switchDown = false;

            // Hidden horizontal lines fix the bottom thickness at 0 and lock it. Colors are still
            // chosen, and the error overrides below can still force a 1px line.
            if (!properties.ShowHorizontalLines)
            {
                value.BottomBorderThickness = new Thickness(0);
                switchDown = true;
            }

            if (!properties.ShowVerticalLines)
            {
                value.RightBorderThickness = new Thickness(0);
                switchRight = true;
            }

            // Format-based borders apply only in full-row formatting mode, and only to cells with
            // both row and column attributes.
            if (rowFormatterSettings != null && rowFormatterSettings.RowFormatterMode == RowFormatterMode.FullRowFormatting
                && value.RowAttribute != null && value.ColumnAttribute != null)
            {
                RowFormat format = GetRowFormat(rowFormatterSettings, value.RowAttribute.ElementIdx);

                if (format != null)
                {
                    // baseformat is this cell's own format, picked from its row format by the
                    // cell's column LTVG type.
                    CellFormat baseformat = format.GetBasedOnType(value.ColumnAttribute.LTVGtype);

                    if (rightValue != null && rightValue.ColumnAttribute != null)
                    {
                        // The right neighbour shares this row, so its format comes from the same
                        // row format, picked by the neighbour's column type. Its border color and
                        // left thickness decide the shared vertical edge.
                        CellFormat borderFormat = format.GetBasedOnType(rightValue.ColumnAttribute.LTVGtype);
                        if (!borderFormat.Border.IsTransparent())
                        {
                            value.RightBorderColor = borderFormat.Border;
                            drawRight = true;
                        }

                        // Only the first column draws a left edge. It uses the own format's left
                        // thickness, or 1 when none is set, and 0 elsewhere.
                        double thickness = 0;
                        //If this is the first column a leftborder must be affected, despite border-bottom is set
                        if (firstColumn) thickness = baseformat.BorderThickness != null ? baseformat.BorderThickness.Value.Left : 1;

                        //if right.borderthickness.left is set
                        if (!switchRight && borderFormat.BorderThickness != null && borderFormat.BorderThickness.Value.Left > 0)
                        {
                            // The neighbour's left thickness becomes this cell's right thickness.
                            // Example: first column, own Left 2, neighbour Left 3 gives
                            // Thickness(2, 0, 3, 0).
                            value.RightBorderThickness = new Thickness(thickness, 0, borderFormat.BorderThickness.Value.Left, 0);
                            switchRight = true;
                        }
                    }

                    // For the cell below, the format comes from that row's element, so a formatted
                    // row also styles the line above it.
                    if (downValue != null && downValue.RowAttribute != null)
                    {
                        RowFormat borderFormat = GetRowFormat(rowFormatterSettings, downValue.RowAttribute.ElementIdx);

                        if (borderFormat != null)
                        {
                            CellFormat format2 = borderFormat.GetBasedOnType(downValue.ColumnAttribute.LTVGtype);

                            if (!format2.Border.IsTransparent())
                            {
                                value.BottomBorderColor = format2.Border;
                                drawBottom = true;
                            }

                            // The lower cell's top thickness becomes this cell's bottom thickness,
                            // unless the bottom is already locked.
                            if (!switchDown && format2.BorderThickness != null && format2.BorderThickness.Value.Top > 0)
                            {
                                value.BottomBorderThickness = new Thickness(0, 0, 0, format2.BorderThickness.Value.Top);
                                switchDown = true;
                            }
                        }
                    }

                    // The cell's own border color fills only edges that no neighbour format has
                    // colored.
                    if (!baseformat.Border.IsTransparent())
                    {
                        if (!drawRight)
                        {
                            value.RightBorderColor = baseformat.Border;
                            drawRight = true;
                        }

                        if (!drawBottom)
                        {
                            value.BottomBorderColor = baseformat.Border;
                            drawBottom = true;
                        }
                    }

                    // The own thickness applies only where neither the grid settings nor a
                    // neighbour has set it. The left side is kept only in the first column.
                    if (baseformat.BorderThickness != null)
                    {
                        if (!switchRight)
                        {
                            value.RightBorderThickness = new Thickness(firstColumn ? baseformat.BorderThickness.Value.Left : 0, 0, baseformat.BorderThickness.Value.Right, 0);
                            switchRight = true;
                        }

                        if (!switchDown)
                        {
                            value.BottomBorderThickness = new Thickness(0, 0, 0, baseformat.BorderThickness.Value.Bottom);
                            switchDown = true;
                        }
                    }
                }
            }

            // Edges still without a color fall back to grid-wide settings. With a transparent grid
            // border they take the cell's own background brush; otherwise they take the grid's
            // border brush.
            if (properties.Border.IsTransparent())
            {
                // The background is computed from the column, the DataRowView and the third
                // binding value. This is the same converter the cell background uses.
                Brush background = (Brush)_backgroundConverter.Convert(new object[] { values[0], view, values[2] }, typeof(Brush), null, System.Globalization.CultureInfo.CurrentCulture);

                if (!drawRight)
                    value.RightBorderColor = background;

                if (!drawBottom)
                    value.BottomBorderColor = background;
            }
            else
            {
                if (!drawRight)
                    value.RightBorderColor = properties.Border;

                if (!drawBottom)
                    value.BottomBorderColor = properties.Border;
            }

            // Default thickness is 1px on the right, plus 1px on the left for the first column.
            if (!switchRight)
                value.RightBorderThickness = new Thickness(firstColumn ? 1 : 0, 0, 1, 0);

            // Default bottom thickness is 1px.
            if (!switchDown)
                value.BottomBorderThickness = new Thickness(0, 0, 0, 1);




            // Error markings are applied last so that they override every format and setting
            // above, including lines switched off.
            if (value.RowAttribute != null && value.ColumnAttribute != null)
            {
                // A locked total is marked only when the row or column is of type L or G.
                if (value.RowAttribute.LTVGtype == LTVGenum.L || value.RowAttribute.LTVGtype == LTVGenum.G
                    || (value.ColumnAttribute != null && (value.ColumnAttribute.LTVGtype == LTVGenum.L || value.ColumnAttribute.LTVGtype == LTVGenum.G)))
                {
                    if (value.IsLockedTotal)
                        SetBottomRightErrorBorder(value);
                }

                // A validation message marks the cell whatever its type.
                if (!string.IsNullOrWhiteSpace(value.ValidationErrorMessage))
                    SetBottomRightErrorBorder(value);
            }


            // A locked or invalid cell below turns this cell's bottom edge OrangeRed, because that
            // edge is the top edge of the cell below.
            if (downValue != null && downValue.RowAttribute != null && downValue.ColumnAttribute != null)
            {
                if (downValue.RowAttribute.LTVGtype == LTVGenum.L || downValue.RowAttribute.LTVGtype == LTVGenum.G
                    || downValue.ColumnAttribute != null && (downValue.ColumnAttribute.LTVGtype == LTVGenum.L || downValue.ColumnAttribute.LTVGtype == LTVGenum.G))
                {
                    if (downValue.IsLockedTotal)
                    {
                        value.BottomBorderColor = Brushes.OrangeRed;
                        value.BottomBorderThickness = new Thickness(0, 0, 0, 1);
                    }
                }

                if (!string.IsNullOrWhiteSpace(downValue.ValidationErrorMessage))
                {
                    value.BottomBorderColor = Brushes.OrangeRed;
                    value.BottomBorderThickness = new Thickness(0, 0, 0, 1);
                }
            }


            // A locked or invalid right neighbour turns this cell's right edge OrangeRed. This
            // runs after the own-cell check, so it replaces that thickness.
            if (rightValue != null && rightValue.RowAttribute != null && rightValue.ColumnAttribute != null)
            {
                if (rightValue.RowAttribute.LTVGtype == LTVGenum.L || rightValue.RowAttribute.LTVGtype == LTVGenum.G
                    || rightValue.ColumnAttribute != null && (rightValue.ColumnAttribute.LTVGtype == LTVGenum.L || rightValue.ColumnAttribute.LTVGtype == LTVGenum.G))
                {
                    if (rightValue.IsLockedTotal)
                    {
                        value.RightBorderColor = Brushes.OrangeRed;
                        // The locked-total case keeps the first column's left edge.
                        value.RightBorderThickness = new Thickness(firstColumn ? 1 : 0, 0, 1, 0);
                    }
                }

                if (!string.IsNullOrWhiteSpace(rightValue.ValidationErrorMessage))
                {
                    value.RightBorderColor = Brushes.OrangeRed;
                    // The validation case draws only the right edge, even in the first column.
                    value.RightBorderThickness = new Thickness(0, 0, 1, 0);
                }
            }
        }

        /// <summary>
        /// Sets the right and bottom border to red
        /// </summary>
        /// <param name="value"></param>
        private static void SetBottomRightErrorBorder(BoardDataViewValue value)
        {
            // Colors the right and bottom edges OrangeRed at 1px, with no left edge even in the
            // first column.
            value.RightBorderColor = Brushes.OrangeRed;
            value.BottomBorderColor = Brushes.OrangeRed;
            value.RightBorderThickness = new Thickness(0, 0, 1, 0);
            value.BottomBorderThickness = new Thickness(0, 0, 0, 1);
        }
    }

    /// <summary>
    /// Sets the LRBorderThickness.
    /// </summary>
    public sealed class DXLRBorderThicknessConverter : DXBaseBorderConverter<DXLRBorderThicknessConverter>
    {
        /// <summary>
        /// Sets the LRBorderThickness.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // InitValue recomputes all four border properties, and this converter reads only the
            // right thickness. With no value the default is a 1px right edge.
            BoardDataViewValue value = InitValue(values);
            return value == null ? new Thickness(0, 0, 1, 0) : value.RightBorderThickness;
        }
    }

    /// <summary>
    /// Sets the Right border color.
    /// </summary>
    public sealed class DXLRBorderBrushConverter : DXBaseBorderConverter<DXLRBorderBrushConverter>
    {
        /// <summary>
        /// Sets the Right border color.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BoardDataViewValue value = InitValue(values);
            // With no value the edge stays transparent.
            return value != null ? value.RightBorderColor : Brushes.Transparent;
        }
    }

    /// <summary>
    /// Sets the Bottom border thickness.
    /// </summary>
    public sealed class DXTDBorderThicknessConverter : DXBaseBorderConverter<DXTDBorderThicknessConverter>
    {
        /// <summary>
        /// Sets the Bottom border thickness.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BoardDataViewValue value = InitValue(values);
            // With no value the default is a 1px bottom edge.
            return value == null ? new Thickness(0, 0, 0, 1) : value.BottomBorderThickness;
        }
    }

    /// <summary>
    /// Sets the bottom border color.
    /// </summary>
    public sealed class DXTDBorderBrushConverter : DXBaseBorderConverter<DXTDBorderBrushConverter>
    {
        /// <summary>
        /// Sets the bottom border color.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BoardDataViewValue value = InitValue(values);
            // The color is the one SetBorderOnValue just stored, or the stored color when the
            // table did not match.
            if (value != null)
            {
                return value.BottomBorderColor;
            }
            return Brushes.Transparent;
        }

    }

}
