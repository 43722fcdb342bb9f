/*
 * Extension methods on blocks that turn a table cell into an alert colour and classify blocks as
 * binary, blob or algorithm types. The alert path runs from the cell to an alert value (possibly
 * read from another block's cell), then to a brush. When desaturation applies, the column's min
 * and max are read from the table so the colour can be faded within a range.
 */
using BoardClientLibrary;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace BoardSharedStructures
{
    public static class BlockExtension2
    {
        public static double GetAlertValue(this Block block, CoreLayout coreLayout, BoardDataViewValue value, BoardUtilities.IBoardDataTable table)
        {
            // Starts from the given cell. It is swapped for the cell of the block named by
            // AlertByBlockID only when the layout holds that block.
            BoardDataViewValue alertValue = value;
            if (coreLayout.Blocks.ContainsKey(block.AlertByBlockID))
            {
                // The table may return null here. In that case the method falls through to NaN.
                alertValue = table.FindCellBasedOnBlockID(value, block.AlertByBlockID);
            }
            if (alertValue != null)
            {
                double dvalue;
                // An empty original value counts as "0". So a blank cell parses to 0.0 and gets
                // the alert colour for zero rather than NaN and no brush.
                string svalue = alertValue.OriginalValue.ToString() == string.Empty ? "0" : alertValue.OriginalValue.ToString();
                if (svalue.BoardTryParseNumber(out dvalue))
                    return dvalue;
            }

            // NaN marks "no alert value". The brush overloads test for it and then yield no brush.
            return double.NaN;
        }
        public static bool GetAlertBrush(this Block block, CoreLayout coreLayout, BoardDataViewValue value, BoardUtilities.IBoardDataTable table, out Brush brush, bool useAlertsDesaturation)
        {
            double alertValue = GetAlertValue(block, coreLayout, value, table);

            // The column min and max are fetched from the table on every call. GetColumnValue only
            // passes them on when desaturation applies.
            return GetAlertBrush(block, coreLayout, alertValue, value.RowAttribute.LTVGtype, GetColumnValue(coreLayout, value.RowAttribute.LTVGtype, table.GetColumnMinValue(value.ColumnPosition), useAlertsDesaturation), GetColumnValue(coreLayout, value.RowAttribute.LTVGtype, table.GetColumnMaxValue(value.ColumnPosition), useAlertsDesaturation), out brush, useAlertsDesaturation);
        }
        private static bool CanUseDesaturation (CoreLayout coreLayout, LTVGenum rowType, bool useAlertsDesaturation)
        {
            // Desaturation needs all three conditions: the flag is set, the row type is
            // ResultGreen, and the layout is vertical. With any one missing, plain alert colours
            // are used.
            return useAlertsDesaturation && rowType == LTVGenum.ResultGreen && coreLayout.Align == BoardUtilities.AlignDirection.Vertical;
        }
        private static double GetColumnValue (CoreLayout coreLayout, LTVGenum rowType, double boundaryValue, bool useAlertsDesaturation)
        {
            if (CanUseDesaturation(coreLayout, rowType, useAlertsDesaturation))
                return boundaryValue;

            // double.MinValue stands in for a boundary that the plain-colour branch never reads.
            return double.MinValue;
        }
        public static bool GetAlertBrush(this Block block, CoreLayout coreLayout, double cellValue, LTVGenum rowType, double columnMinValue, double columnMaxValue, out Brush brush, bool useAlertsDesaturation)
        {
            // A NaN cell value leaves the brush null and returns false. Any other value returns
            // true, though the brush itself comes from the alert utilities.
            if (!double.IsNaN(cellValue))
            {
                if (CanUseDesaturation(coreLayout, rowType, useAlertsDesaturation))
                {
                    // Returns a tuple: Item1 is the colour, and Item2 and Item3 are the data range
                    // that the colorizer fades across.
                    var brushAndRange = AlertUtils.GetBrushAndRangeBasedOnValue(block.FirstAlert, cellValue, columnMinValue, columnMaxValue);
                    brush = BoardClientLibrary.BrushExtension.ToBrush(brushAndRange.Item1);

                    // Only solid colours are faded. Any other brush type is returned as the alerts
                    // gave it.
                    if (brush is SolidColorBrush)
                    {
                        // create colorizer
                        var converter = new BoardClientLibrary.Utilities.BoardDesaturationColorizer()
                        {
                            DataMinimum =  brushAndRange.Item2,
                            DataMaximum =  brushAndRange.Item3
                        };

                        var color = ((SolidColorBrush)brush).Color;
                        // The colorizer maps the cell value within the range to a faded version of
                        // the alert colour.
                        brush = (new SolidColorBrush(converter.GetColor(color, cellValue))).ToBrush();
                    }
                }
                else
                {
                    brush = AlertUtils.GetBrushBasedOnValue(block.FirstAlert, cellValue).ToBrush();
                }

                return true;
            }
            brush = null;
            return false;
        }
        public static Brush GetAlertBrush(this Block block, CoreLayout coreLayout, BoardDataViewValue value, BoardUtilities.IBoardDataTable table, bool useAlertsDesaturation)
        {
            Brush brush;
            // The success flag is dropped, so a cell without an alert value yields a null brush
            // here.
            GetAlertBrush(block, coreLayout, value, table, out brush, useAlertsDesaturation);
            return brush;
        }
        public static Brush GetAlertBrushForCharts(this Block block, double cellValue, Brush defaultBrush)
        {
            // With no block, charts keep their default colour.
            if (block == null)
            {
                return defaultBrush;
            }

            if (block != null && block.AlertType != BoardUtilities.AlertTypeEnum.None)
            {
                Brush b = AlertUtils.GetBrushBasedOnValue(block.FirstAlert, cellValue).ToBrush();
                // A transparent alert colour counts as no colour, so the chart falls back to the
                // default brush.
                if (!b.IsTransparent())
                    return b;
            }

            return defaultBrush;
        }
        public static bool IsBinary(this Block block)
        {
            InfocubeBlock infoBlock = block as InfocubeBlock;
            // Requires an InfocubeBlock whose cube is present and reports binary. Other block
            // kinds are never binary.
            return infoBlock != null && infoBlock.Cube != null && infoBlock.Cube.IsBinary();
        }
        public static bool IsBlobOfType(this Block block, DataTypeEnum type)
        {
            InfocubeBlock infoBlock = block as InfocubeBlock;
            // The cast may yield null, but IsBinary has already confirmed the cast and the cube.
            return IsBinary(block) && infoBlock.Cube != null && infoBlock.Cube.DataType == type;
        }
        public static string GetBlobExtension(this Block block, DataDictionary dd)
        {
            // Sets the dictionary on the block before the binary check and the extension read.
            // This changes the block even when null is returned.
            block.SetDataDictionary(dd);
            if (!block.IsBinary())
                return null;
            return ((InfocubeBlock)block).Cube.BLOBExtension;
        }
        public static bool IsExternalBlob(this Block block)
        {
            // Every binary cube counts as external except those of type Algorithm3.
            return IsBinary(block) && ((InfocubeBlock)block).Cube.DataType != DataTypeEnum.Algorithm3;
        }
        public static bool IsLogicalBlob(this Block block, Dictionary<Guid, LayoutBlockParams> lla)
        {
            // A binary block counts as logical only when its layout parameters exist, are non-null
            // and have Logic set.
            return IsBinary(block) && lla.ContainsKey(block.ID) && lla[block.ID] != null && lla[block.ID].Logic;
        }
        public static bool IsAlgorithmOfType(this Block block, BoardUtilities.AlgoTypeEnum type)
        {
            return (block is AlgorithmBlock && ((AlgorithmBlock)block).AlgoType == type);
        }
        /// <summary>
        /// The alert colour of a cell with no fading: the colour the block's alerts give its
        /// alert value. False, with no brush, when the cell has no alert value.
        /// </summary>
        public static bool GetAlertBrush(this Block block, CoreLayout coreLayout, BoardDataViewValue value, BoardUtilities.IBoardDataTable table, out Brush brush)
        {
            // With the flag false, the column bounds become double.MinValue and only the plain
            // alert colour path runs.
            return GetAlertBrush(block, coreLayout, value, table, out brush, false);
        }
    }
}
