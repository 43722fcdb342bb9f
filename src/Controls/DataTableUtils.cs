/*
 * Builds the tables a toolbox control shows from a layout and its query response, and converts
 * layout attributes and compressed tables for transport. GetDataTable picks a builder from the
 * layout alignment and builds a DataTable of data view values. It then works out which columns
 * allow data entry and feeds both to a CompressedDataTableCreator, whose sealed result is the
 * compressed table. FillDataTable runs that and stores the compressed table and the edit flags on
 * the target control. GetEditableColumns uses the column attribute of each cell in the first row
 * to check its block against the layout analysis and the database security settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities;
using BoardSilverlightSharedStructures;
using LayoutAnalysis;
using DravaBex.Controls;

namespace BoardToolbox.Controls
{
    public static class DataTableUtils
    {
        /// <summary>
        /// Returns two forms of one result: dataTable is the built table and compressedDataTable
        /// the sealed compressed copy made from it.
        /// </summary>
        public static void GetDataTable(
            out CompressedDataTable compressedDataTable,
            out DataTable dataTable,
            Layout Layout,
            LayoutResponse Result,
            DataViewConfigurationProperties DataViewConfigurationProperties,
            RowFormatterSettings rowFormatterSettings,
            bool keepFormatting,
            Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis,
            bool isHtml,
            ClientFilters clientFilters,
            List<int> ATOtuners)
        {
            // Both outputs are still assigned on this path: a missing layout, core layout or
            // response, or values that are all null, give new empty tables and nothing is built.
            if (Layout == null || Layout.CoreLayout == null || Result == null || CheckValuesNull(Result.Values))
            {
                compressedDataTable = new CompressedDataTable();
                dataTable = new DataTable();
                return;
            }

            var viewPropertiesStruct = new DataViewPropertiesStruct(DataViewConfigurationProperties);

            AbstractDataTableBuilder dataTableBuilder;
            // A horizontal layout uses the default builder; any other alignment comes back
            // transposed and needs the vertical one, as in the grids.
            if (Layout.CoreLayout.Align != AlignDirection.Horizontal)
            {
                dataTableBuilder = new DefaultVerticalDataTableBuilder();
            }
            else
            {
                dataTableBuilder = new DefaultDataTableBuilder();
            }


            // The build has to run first, because the creator below takes the table's column names
            // and the builder's GroupDescriptions.
            var table = dataTableBuilder.BuildDataStructure(null, Layout.CoreLayout, Result, DataViewConfigurationProperties, rowFormatterSettings, lastLayoutAnalysis, null);

            // One edit flag per column of the built table, handed to GenerateCells with the other
            // settings.
            var editableColumns = GetEditableColumns(table, Layout.CoreLayout, clientFilters, ATOtuners);

            var generator = new CompressedDataTableCreator(Result.SpreadRowAttributes, Result.SpreadColAttributes, table.GetColumnNames(), dataTableBuilder.GroupDescriptions);
            generator.GenerateCells(table, Layout.CoreLayout, Result, viewPropertiesStruct, editableColumns, rowFormatterSettings, keepFormatting, lastLayoutAnalysis, isHtml);
            compressedDataTable = generator.SealDataTable();
            // The sealed table takes the first label column position from the built table.
            compressedDataTable.FirstLabelColumnPosition = table.FirstLabelColumnPosition;

            dataTable = table;
        }

        /// <summary>
        /// True for a null array and for one whose every element is null, so an empty array also
        /// counts as null; false as soon as any element is set.
        /// </summary>
        public static bool CheckValuesNull(object[,] values )
        {
            if (values == null) 
                return true;
            else
            {
                foreach (object obj in values)
                {
                    if (obj != null)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Extension that fills a control: the compressed table goes to CompressedDataTable, the
        /// edit flags to EditableColumns, and the compressed table is returned.
        /// </summary>
        public static CompressedDataTable FillDataTable(this ITransitToolboxControlWithLayout targetControl, Layout Layout, LayoutResponse Result, DataViewConfigurationProperties DataViewConfigurationProperties, RowFormatterSettings rowFormatter, bool keepFormatting, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, bool isHtml, ClientFilters clientFilters, List<int> ATOtuners)
        {
            CompressedDataTable table = null;
            DataTable originalTable = null;

            GetDataTable(out table, out originalTable, Layout, Result, DataViewConfigurationProperties, rowFormatter, keepFormatting, lastLayoutAnalysis, isHtml, clientFilters, ATOtuners);

            if (table == null)
                table = new CompressedDataTable();
            if (originalTable == null)
                originalTable = new DataTable();

            targetControl.CompressedDataTable = table;

            // Without a core layout there is nothing to check blocks against, so the flags are
            // empty; otherwise they come from the built table, and an empty table gives a
            // zero-length array.
            if (Layout == null || Layout.CoreLayout == null)
            {
                targetControl.EditableColumns = new bool[0];
            }
            else
            {
                targetControl.EditableColumns = GetEditableColumns(originalTable, Layout.CoreLayout, clientFilters, ATOtuners);
            }

            return table;
        }

        /// <summary>
        /// Flags start false, one per column, and stay false when the table has no rows.
        /// </summary>
        public static bool[] GetEditableColumns(this DataTable layoutResultsDataTable, CoreLayout coreLayout, ClientFilters clientFilters, List<int> ATOtuners)
        {
            var result = new bool[layoutResultsDataTable.Columns.Count];
            if (layoutResultsDataTable.Rows.Count > 0)
            {
                // The data dictionary and the analysis of the whole layout are fetched once,
                // before the column loop, and only when there is a row to read.
                var dataDictionary = BoardBaseClasses.BoardContext.Current.GetDataDictionary(coreLayout.DatabaseName);
                var lastLayoutAnalysis = LayoutAnalysis.LayoutAnalysis.GetLayoutAnalysisAll(dataDictionary, coreLayout, clientFilters, ATOtuners, null);
                for (var i = 0; i < layoutResultsDataTable.Columns.Count; i++)
                {
                    // Every cell in row 0 must be a BoardDataViewValue, since the direct cast
                    // throws otherwise; a column with no attribute, or whose block is not in the
                    // layout, stays false.
                    var attribute = ((BoardDataViewValue)layoutResultsDataTable.Rows[0][i]).ColumnAttribute;
                    if (attribute != null && coreLayout.Blocks.ContainsKey(attribute.BlockID))
                    {
                        var block = coreLayout.Blocks[attribute.BlockID];
                        // A column is editable when CanDoDataEntryOnBlock accepts its block and
                        // column type under the analysis and the database security settings
                        // fetched here.
                        if (DataViewAbstractControl.CanDoDataEntryOnBlock(() => { }, lastLayoutAnalysis, coreLayout, block, attribute.ColumnType, false, false, BoardBaseClasses.BoardContext.Current.GetDbSecuritySettings(coreLayout.DatabaseName), dataDictionary))
                            result[i] = true;
                    }                    
                }
            }
            return result;
        }


        /// <summary>
        /// Copies a spread row attribute field by field; LTVGtype is cast between the two enum
        /// types by numeric value, and null maps to null.
        /// </summary>
        public static DataCellRowAttribute ToRowAttribute(SpreadRowAttribute rowAttribute)
        {
            if (rowAttribute == null)
                return null;
            return new DataCellRowAttribute()
            {
                BreakRowCounter = rowAttribute.BreakRowCounter,
                ElementDescription = rowAttribute.ElementDescription,
                ElementIdx = rowAttribute.ElementIdx,
                EntityDDe = rowAttribute.EntityDDe,
                EntityIdx = rowAttribute.EntityIdx,
                EntityOrdinalPosition = rowAttribute.EntityOrdinalPosition,
                LTVGtype = (DataCellLTVGenum) (rowAttribute.LTVGtype),
                EntityOrdinalPositionReverse = rowAttribute.EntityOrdinalPositionReverse,
                RowInValues = rowAttribute.RowInValues,
                RowInValuesROW = rowAttribute.RowInValuesROW,
                RowOk = rowAttribute.RowOk,
                RowReference = rowAttribute.RowReference,
                SpreadRow = rowAttribute.SpreadRow
            };
        }

        /// <summary>
        /// Same mapping for columns; ColumnType and LTVGtype are cast by numeric value, so each
        /// pair of enums must keep matching numbers.
        /// </summary>
        public static DataCellColAttribute ToColAttribute(SpreadColAttribute colAttribute)
        {
            if (colAttribute == null)
                return null;
            return new DataCellColAttribute()
            {
                BlockDDv = colAttribute.BlockDDv,
                BlockID = colAttribute.BlockID,
                BlockPosition = colAttribute.BlockPosition,
                ColHeading = colAttribute.ColHeading,
                ColInValues = colAttribute.ColInValues,
                ColumnType = (DataCellColumnTypeEnum) (colAttribute.ColumnType),
                ElementDescription = colAttribute.ElementDescription,
                ElementIdx = colAttribute.ElementIdx,
                EntityDDe = colAttribute.EntityDDe,
                EntityIdx = colAttribute.EntityIdx,
                EntityOrdinalPosition = colAttribute.EntityOrdinalPosition,
                LTVGtype = (DataCellLTVGenum) (colAttribute.LTVGtype),
                SpreadCol = colAttribute.SpreadCol
            };
        }

        /// <summary>
        /// Serializes with SilverlightSerializer; ToCompressedDataTable reverses it, and null
        /// passes through both as null.
        /// </summary>
        public static byte[] ToBytes(this CompressedDataTable dataTable)
        {
            if (dataTable == null)
                return null;

            return SilverlightSerializer.Serialize(dataTable);
        }

        public static CompressedDataTable ToCompressedDataTable(this byte[] bytes)
        {
            if (bytes == null)
                return null;

            return SilverlightSerializer.Deserialize<CompressedDataTable>(bytes);
        }
    }
}
