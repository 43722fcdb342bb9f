/*
 * Converters that turn a grid cell's BoardDataViewValue into display properties: text, alignment,
 * fonts, brushes, progress-bar ranges, images and visibility. The cell is found from the column
 * and row bound in values[0] and values[1]. Each cell converter calls GetValueFromDataRowView
 * first and returns a fixed fallback when no value is found, so unresolved cells still get a
 * usable result. Many look up the block named by the column attribute's BlockID in the owner's
 * core layout, and colour and editability rules go to DataViewUtils. The header-border converters
 * instead read the column and the DXGridControl directly.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Globalization;
using BoardSharedStructures;
using BoardClientLibrary;
using BoardUtilities;
using DevExpress.Utils;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Returns the resolved BoardDataViewValue unchanged, or null when none is found, so a template
    /// can bind to the cell object itself.
    /// </summary>
    public sealed class RowColumnToValueConverter : DXBaseMultiBindingConverter<RowColumnToValueConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            return GetValueFromDataRowView(values);
        }
    }

    public sealed class AlertBrushConverter : DXBaseMultiBindingConverter<AlertBrushConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            if (value == null)
                return null;
            // A brush is produced only for blocks whose alert type is Thermometer. Any other alert
            // type, a missing column attribute, a missing layout or an unknown block gives null.
            var layout = value.Owner.Layout.CoreLayout;
            if (value.ColumnAttribute != null && layout != null)
            {
                var block = layout.GetBlockByID(value.ColumnAttribute.BlockID);
                // Blank or whitespace formatted text counts as no value, so empty cells get no
                // alert brush.
                if (block != null && !String.IsNullOrWhiteSpace(value.FormattedValue))
                {
                    if (block.AlertType == AlertTypeEnum.Thermometer)
                        return block.GetAlertBrush(layout, value, value.Owner.Table, value.Owner.DataViewProperties.EnableAlertsDesaturation);
                }
            }
            return null;
        }
    }

    public sealed class DXProgressBarVisiblityConverter : DXBaseMultiBindingConverter<DXProgressBarVisiblityConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            // Only cells whose row attribute type is Column show the bar; every other row kind,
            // and any unresolved cell, collapses it.
            return (value != null && value.RowAttribute != null && value.RowAttribute.LTVGtype == LTVGenum.Column) ?
                Visibility.Visible : Visibility.Collapsed;
        }
    }

    public sealed class DXProgressBarMinimumConverter : DXBaseMultiBindingConverter<DXProgressBarMinimumConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);

            if (value != null && value.ColumnAttribute != null)
            {
                var owner = value.Owner;
                // The bar's minimum is the value of the block's first alert; without a block or
                // formatted text the range starts at 0.
                var colorBlock = owner.Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
                if (colorBlock != null && !String.IsNullOrWhiteSpace(value.FormattedValue))
                    return colorBlock.FirstAlert.ValueWrapper.Value;
            }

            return 0d;
        }
    }

    public sealed class DXProgressBarMaximumConverter : DXBaseMultiBindingConverter<DXProgressBarMaximumConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);

            if (value != null && value.ColumnAttribute != null)
            {
                var owner = value.Owner;
                // Uses the same guards as the minimum converter, but the maximum comes from
                // AlertUtils.RecursiveGetLastValue starting at the block's first alert, with 0 as
                // fallback.
                var colorBlock = owner.Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
                if (colorBlock != null && !String.IsNullOrWhiteSpace(value.FormattedValue))
                    return AlertUtils.RecursiveGetLastValue(colorBlock.FirstAlert, null);
            }

            return 0d;
        }
    }

    public sealed class DXProgressBarValueConverter : DXBaseMultiBindingConverter<DXProgressBarValueConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var cell = GetValueFromDataRowView(values);

            if (cell != null && cell.ColumnAttribute != null)
            {
                // When the column's BlockID does not resolve to a block in the layout, the bar
                // falls back to 0.
                var bx = cell.Owner.Layout.CoreLayout.GetBlockByID(cell.ColumnAttribute.BlockID);
                if (bx == null)
                    return 0d;

                var sourceCell = cell;
                // When the block's AlertByBlockID names a block of the layout, the bar value is
                // read from the cell the table finds for that block instead of from this cell.
                if (cell.Owner.Layout.CoreLayout.Blocks.ContainsKey(bx.AlertByBlockID))
                {
                    sourceCell = cell.Owner.Table.FindCellBasedOnBlockID(cell, bx.AlertByBlockID);
                }

                // An empty original value becomes "0". Non-empty text that BoardTryParseNumber
                // rejects still ends at the 0 return below.
                string value = sourceCell.OriginalValue.ToString() == string.Empty ? "0" : sourceCell.OriginalValue.ToString();
                if (value.BoardTryParseNumber(out double result))
                    return result;
            }
            return 0d;
        }
    }

    public sealed class DXImageConverter : DXBaseMultiBindingConverter<DXImageConverter>
    {
        /// <summary>
        /// A single static ValueToImageSourceConverter serves every call and receives the
        /// unformatted value plus the layout's database name.
        /// </summary>
        private static readonly ValueToImageSourceConverter _vticonverter = new ValueToImageSourceConverter();
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            if (value != null)
            {
                return _vticonverter.Convert(new Object[] { value.UnformattedValue, value.Owner.Layout.CoreLayout.DatabaseName }, targetType, parameter, culture);
            }
            return null;
        }
    }

    public sealed class DXMultipleImageConverter : DXBaseMultiBindingConverter<DXMultipleImageConverter>
    {
        private static readonly ValueToImageSourceConverter _vticonverter = new ValueToImageSourceConverter();
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            if (value == null || value.RowAttribute == null)
                return null;

            // Column-type rows get one image. Row or NewRow totals with ShowImagesOnTotals set get
            // a strip of images from the rows above, and all other cases return null.
            if (value.RowAttribute.LTVGtype == LTVGenum.Column)
            {
                Object resultImage = _vticonverter.Convert(new Object[] { value.UnformattedValue, value.Owner.Layout.CoreLayout.DatabaseName }, targetType, parameter, culture);
                // Named PART_Editor and stretched with Uniform, the single image fills the cell
                // while keeping its proportions.
                return new System.Windows.Controls.Image
                {
                    Source = (BitmapImage)resultImage,
                    Name = "PART_Editor",
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    Stretch = Stretch.Uniform
                };
            }
            else if (value.Owner.DataViewProperties.ShowImagesOnTotals && (value.RowAttribute.LTVGtype == LTVGenum.Row || value.RowAttribute.LTVGtype == LTVGenum.NewRow))
            {
                // The scan starts at index RowPosition - 1 and walks upward; for RowPosition 5 it
                // begins at index 4.
                var iCurrent = value.RowPosition - 1;
                var spreadRowAttributes = value.Owner.Result.SpreadRowAttributes;

                // The tooltip holds a second copy of each image, because a WPF element can have
                // only one visual parent.
                var tooltipPanel = new System.Windows.Controls.StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Center
                };

                var stackPanel = new System.Windows.Controls.StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    ToolTip = tooltipPanel
                };

                // The walk stops before index 0, at a null attribute, or at the first row with
                // this total's EntityIdx. Only Column-type rows in between add an image. Example:
                // starting at 4, with rows 4 and 3 being Column rows of other entities and row 2
                // matching, the images come from rows 4 and 3, in that order.
                while (iCurrent > 0 && spreadRowAttributes[iCurrent] != null && spreadRowAttributes[iCurrent].EntityIdx != value.RowAttribute.EntityIdx)
                {
                    if (spreadRowAttributes[iCurrent].LTVGtype == LTVGenum.Column)
                    {
                        // Each image is read from the same column of the earlier row, through
                        // GetBoardValueFromCoordinates.
                        var cellIter = value.Owner.Table.GetBoardValueFromCoordinates(iCurrent, value.ColumnPosition);
                        Object resultImage = _vticonverter.Convert(new Object[] { cellIter.UnformattedValue, cellIter.Owner.Layout.CoreLayout.DatabaseName }, targetType, parameter, culture);
                        stackPanel.Children.Add(GetImage(resultImage));
                        tooltipPanel.Children.Add(GetImage(resultImage));
                    }
                    iCurrent--;
                }
                return stackPanel;
            }
            return null;
        }

        /// <summary>
        /// Strip images keep their native size, with nearest-neighbour scaling and aliased edges,
        /// so small icons are not blurred by resampling.
        /// </summary>
        private static System.Windows.Controls.Image GetImage(Object source)
        {
            var image = new System.Windows.Controls.Image
            {
                Source = (BitmapImage)source,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Stretch = Stretch.None
            };
            RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.NearestNeighbor);
            RenderOptions.SetEdgeMode(image, EdgeMode.Aliased);
            return image;
        }
    }

    public sealed class DXCellPostTextConverter : DXBaseMultiBindingConverter<DXCellPostTextConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {    
            var value = GetValueFromDataRowView(values);
            // Returns the cell's PostSymbol, or null when no cell resolves.
            if (value != null)
                return value.PostSymbol;
            return null;
        }
    }

    public sealed class DXCellPreTextConverter : DXBaseMultiBindingConverter<DXCellPreTextConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            // Returns the cell's PreSymbol, or null when no cell resolves.
            if (value != null)
                return value.PreSymbol;
            return null;
        }
    }
    public sealed class DXCellEditorAlignmentConverter : DXBaseBindingConverter<DXCellEditorAlignmentConverter>
    {
        public override Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // This is the one single-binding converter here: it receives EditGridCellData and uses
            // GetValue. Like DXCellTextAlignmentConverter, it aligns unresolved cells to the
            // right.
            var bValue = GetValue(value);

            return bValue == null ? TextAlignment.Right : bValue.TextAlignment;
        }
    }

    public sealed class DXCellTextAlignmentConverter : DXBaseMultiBindingConverter<DXCellTextAlignmentConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);

            return value == null ? TextAlignment.Right : value.TextAlignment;
        }
    }

    public sealed class DXCellForegroundConverter : DXBaseMultiBindingConverter<DXCellForegroundConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);

            if (value == null)
            {
                return Brushes.Black;
            }
            // The owner is cast to both IDataEntryEngineHostAppearance and IDataEntryEngineHost,
            // so it must implement both.
            IBoardValueOwner owner = value.Owner;
            DataViewPropertiesStruct dataViewPropertiesStruct = owner.DataViewPropertiesStruct;

            // The editable flag is true only when the column's AllowEditing is True; Default and
            // False both pass false.
            return DataViewUtils.GetForeground((IDataEntryEngineHostAppearance)owner,
                                               ((BoardUtilities.IDataEntryEngineHost)owner).Layout.CoreLayout,
                                               value,
                                               ((BoardGridColumn)values[0]).AllowEditing == DefaultBoolean.True,
                                               ref dataViewPropertiesStruct,
                                               owner.RowFormatterSettings,
                                               ((IDataEntryEngineHost)owner).LastLayoutAnalysis,
                                               ((IDataEntryEngineHost)owner).Table);
        }
    }
    public sealed class DXCellBackgroundConverter : DXBaseMultiBindingConverter<DXCellBackgroundConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);

            // values[2] is an integer row index; while that binding is unset the cell falls back
            // to white.
            if (value == null || values[2] == DependencyProperty.UnsetValue)
            {
                return Brushes.White;
            }
            IBoardValueOwner owner = value.Owner;
            var dataViewPropertiesStruct = owner.DataViewPropertiesStruct;

            // Odd values of values[2] pass true as the fourth argument: 3 gives true and 4 gives
            // false.
            return DataViewUtils.GetBackground((IDataEntryEngineHostAppearance)owner,
                                               ((IDataEntryEngineHost)owner).Layout.CoreLayout,
                                               value,
                                               ((int)values[2] % 2) == 1,
                                               ((BoardGridColumn)values[0]).AllowEditing == DefaultBoolean.True,
                                               ref dataViewPropertiesStruct,
                                               owner.RowFormatterSettings,
                                               ((IDataEntryEngineHost)owner).LastLayoutAnalysis,
                                               ((IDataEntryEngineHost)owner).Table);
        }
    }

    public sealed class DXFontFamilyConverter : DXBaseMultiBindingConverter<DXFontFamilyConverter>
    {
        /// <summary>
        /// Shared default font, returned when no cell value resolves.
        /// </summary>
        private static readonly FontFamily _defaultFamily = new FontFamily("Tahoma");
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);

            if (value != null)
                return value.FontFamily;
            return _defaultFamily;
        }
    }

    public sealed class DXFontSizeConverter : DXBaseMultiBindingConverter<DXFontSizeConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);

            // Unresolved cells get a size of 12.
            return value == null ? 12d : value.FontSize;
        }
    }

    public sealed class DXBoolToItalicConverter : DXBaseMultiBindingConverter<DXBoolToItalicConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);

            // A missing cell and a non-italic cell both give Normal.
            return value == null ? FontStyles.Normal : value.IsItalic ? FontStyles.Italic : FontStyles.Normal;
        }
    }

    public sealed class DXBoolToBoldConverter : DXBaseMultiBindingConverter<DXBoolToBoldConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);

            // A missing cell and a non-bold cell both give Normal weight.
            return value == null ? FontWeights.Normal : value.IsBold ? FontWeights.Bold : FontWeights.Normal;
        }
    }

    public sealed class DXLogicBinaryToolTipConverter : DXBaseMultiBindingConverter<DXLogicBinaryToolTipConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            if (value == null)
                return null;
            // The tooltip comes from LogicBinaryToolTipConverter, a static helper given the
            // owner's layout and the value.
            return LogicBinaryToolTipConverter.GetToolTip(value.Owner.Layout, value);
        }
    }

    public sealed class DXLogicBinaryImageVisibilityConverter : DXBaseMultiBindingConverter<DXLogicBinaryImageVisibilityConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            if (value == null)
                return Visibility.Collapsed;
            // Visibility comes from LogicBinaryImageConverter, a static helper given the owner's
            // layout and the value; unresolved cells stay collapsed.
            return LogicBinaryImageConverter.GetImageVisibility(value.Owner.Layout, value);
        }
    }

    public sealed class DXBinaryImageConverter : DXBaseMultiBindingConverter<DXBinaryImageConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            if (value == null)
                return null;
            // The image comes from BinaryImageConverter's static GetImage, given the owner's
            // layout and the value.
            return BinaryImageConverter.GetImage(value.Owner.Layout, value);
        }
    }

    public class DXCellIsEditableToVisibilityConverter : DXBaseMultiBindingConverter<DXCellIsEditableToVisibilityConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            if (value != null && value.ColumnAttribute != null)
            {
                // The cell is shown only when the column's block exists and
                // DataViewUtils.CellIsEditable agrees. That check is given whether data entry is
                // allowed on the block for this column type and whether the owner has locked
                // totals on the block.
                var block = (Block)value.Owner.Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
                if (block != null && DataViewUtils.CellIsEditable(value, value.Owner.Layout.CoreLayout,
                                                                        DataViewAbstractControl.CanDoDataEntryOnBlock(value.Owner.LastLayoutAnalysis, value.Owner.Layout.CoreLayout,
                                                                                                                       block, value.ColumnAttribute.ColumnType,
                                                                                                                       false, null, null),
                                                                        false, value.Owner.LastLayoutAnalysis, value.Owner.Table, value.Owner.HasLockedTotals(block.ID), false))
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }
    }

    public class DXAddLabelVisibilityConverter : DXBaseMultiBindingConverter<DXAddLabelVisibilityConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // Returns label text, not a Visibility: "Replace" when the cell already has a valid
            // value, otherwise "Add".
            var value = GetValueFromDataRowView(values);
            if (value != null && value.HasValidValue())
            {
                return "Replace";
            }
            return "Add";
        }
    }

    public class DXHasValidValueVisibilityConverter : DXBaseMultiBindingConverter<DXHasValidValueVisibilityConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            // Visible only for a resolved cell whose HasValidValue returns true.
            return (value != null && value.HasValidValue()) ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    public sealed class DX3DHeaderToBorderThicknessConverter : DXBaseMultiBindingConverter<DX3DHeaderToBorderThicknessConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // Without a column, no edge is drawn.
            var column = values[0] as BoardGridColumn;

            if (column == null)
                return new Thickness(0d);

            var grid = values[1] as DXGridControl;
            if (grid != null && column.PositionInDataTable < grid.Table.Columns.Count)
            {
                // With a transparent header border, only the top edge is drawn, plus a right edge
                // on the last column. Otherwise, or when the grid or position check fails, the top
                // and right edges are drawn.
                if (grid.DataViewConfigurationProperties.HeaderBorder.IsTransparent())
                {
                    return column.IsLast ? new Thickness(0d, 1d, 1d, 0d) : new Thickness(0d, 1d, 0d, 0d);
                }

                return new Thickness(0d, 1d, 1d, 0d);
            }
            return new Thickness(0d, 1d, 1d, 0d);
        }
    }

    public sealed class DXHeaderToBorderThicknessConverter : DXBaseMultiBindingConverter<DXHeaderToBorderThicknessConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            var column = values[0] as BoardGridColumn;
            var grid = values[1] as DXGridControl;
            // A transparent header border, a missing grid or column, or an out-of-range position
            // removes all edges.
            if (column != null && grid != null && column.PositionInDataTable < grid.Table.Columns.Count)
            {
                if (grid.DataViewConfigurationProperties.HeaderBorder.IsTransparent())
                {
                    return new Thickness(0d);
                }
                // The first column gets a full frame, and later columns omit the left edge, since
                // the neighbour's right edge already covers it.
                return column.IsFirst ? new Thickness(1d) : new Thickness(0d, 1d, 1d, 1d);
            }
            return new Thickness(0d);
        }
    }

	public sealed class DXHeaderToBorderBrushConverter : DXBaseMultiBindingConverter<DXHeaderToBorderBrushConverter>
	{
		public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
		{
			var column = values[0] as BoardGridColumn;
			var grid = values[1] as DXGridControl;
			// Valid columns use the grid's configured header border brush; anything else falls
			// back to black.
			if (column != null && grid != null && column.PositionInDataTable < grid.Table.Columns.Count)
			{
				return grid.DataViewConfigurationProperties.HeaderBorder;
			}
			return Brushes.Black;
		}
	}
}
