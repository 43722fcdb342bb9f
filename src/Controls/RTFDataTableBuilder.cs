/*
 * Fills a table for a horizontal data view from a layout response and then colours it.
 * DataViewFillRows first adds a header row built from the table's column names. It then walks the
 * response rows: rows whose type isn't None become table rows, with group-by labels written into
 * the trailing group columns, while group header rows either get their own row or, for flattened
 * entities, only supply labels. Each added row is recorded in RowPositionToDataRow under its
 * response row index. PostBuildingAction runs the base step and then PaintTable, which sets
 * alignment and brushes on every cell and reads column data from the header row at index 0.
 */
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardServerInterface;
using GalaSoft.MvvmLight;
using System.Data;


namespace BoardToolbox.Controls
{
    /// <summary>
    /// Horizontal table builder whose only state of its own is whether background brushes pass
    /// through CheckForGradient before they are assigned.
    /// </summary>
    public sealed class RTFDataTableBuilder : AbstractHorizontalDataTableBuilder
    {
        /// <summary>
        /// When true, PaintTable passes every background brush through
        /// AbstractDataTableBuilder.CheckForGradient; the parameterless constructor keeps this
        /// default.
        /// </summary>
        private readonly bool transformCellGradientToSolid = true;

        public RTFDataTableBuilder() { }

        /// <summary>
        /// Lets the caller turn off the CheckForGradient pass, so background brushes are assigned
        /// exactly as computed.
        /// </summary>
        public RTFDataTableBuilder(bool TransformCellGradientToSolid)
        {
            this.transformCellGradientToSolid = TransformCellGradientToSolid;
        }
        
        /// <summary>
        /// Adds rows to tempDT in a fixed order: one header row first, then one row for each
        /// response row that passes the filters below.
        /// </summary>
        protected override void DataViewFillRows(IBoardValueOwner owner, 
            BoardDataTable tempDT, 
            CoreLayout coreLayout, 
            LayoutResponse result, 
            DataDictionary dd, 
            BoardToolbox.Controls.DataViewConfigurationProperties properties,            
            Dictionary<int, string> entitiesToFlatten,
            RowFormatterSettings rowFormatterSettings,
			bool createPhantomRowIfEmpty,
            PerformanceReport performanceReport)
        {
            bool wrapRowHeaders = properties != null && properties.WrapRowHeaders;
            bool wrapColNames = properties != null && properties.WrapTextColumns;
            // r is the column count of result.Values (upper bound of dimension 1 plus one), passed
            // unchanged to every CreateAndInitRow call.
            int r = ((object[,])result.Values).GetUpperBound(1) + 1;

            DataRow header = tempDT.NewRow();
            int ci = 0;
            foreach (DataColumn dc in tempDT.Columns)
            {
                
                // Each header cell shows its column name, and ColumnPosition records the column's
                // index in tempDT.Columns.
                BoardDataViewValue V = new BoardDataViewValue()
                {
                    Owner = owner,
                    FormattedValue = dc.ColumnName
                };

                // Group column names end with a space (see the columnName built below), so the
                // name is trimmed before it is matched against the flattened entity names.
                if (entitiesToFlatten.ContainsValue(dc.ColumnName.Trim()))
                {
                    V.ColumnAttribute = new SpreadColAttribute(); //we have to initializa the colAttribute for the Columns that has to be flatten since the depending methods relayed on it                    
					V.RowPosition = 0; 
                }
                // ci is incremented here, so the lookup below uses the next index: the column at
                // index 0 takes SpreadColAttributes[1], and index 3 takes [4].
                V.ColumnPosition = ci++;

                // Group-by columns keep what was set above (a fresh attribute if flattened,
                // otherwise none); every other column gets the response's column attribute, which
                // replaces the flattened placeholder.
                if (!m_GroupDescriptions.Contains(dc.ColumnName))
                {
                    V.ColumnAttribute = result.SpreadColAttributes[ci];
                }
                header[dc.ColumnName] = V;
            }
            // The header is row 0 of the table; PaintTable later reads column positions and blocks
            // from it.
            tempDT.Rows.Add(header);

            // With a single block and no entities, the caption of the second column is blanked.
            if (coreLayout.Blocks.Count == 1 && coreLayout.AllEntities.Count == 0)
            {
                ((BoardDataViewValue)tempDT.Rows[0][1]).FormattedValue = string.Empty;
            }

            // Without properties, rows use regular weight and style, size 12 and Tahoma.
            bool bold = properties != null && properties.FontWeight == FontWeights.Bold;
            bool italic = properties != null && properties.FontStyle == FontStyles.Italic;
            double fontSize = properties != null ? properties.FontSize : 12;
            FontFamily fontFamily = properties != null ? properties.FontFamily : new FontFamily("Tahoma");

            // Set by each group header row (type None) and taken up by the Value rows after it
            // when the formatter works in GroupBy mode.
            RowFormat allLevelRowFormat = null;
            // One dictionary is passed to every CreateAndInitRow call of this fill, for header and
            // data rows alike.
            ConcurrentDictionary<Guid, ColumnTypeEnum> columnTypes = new ConcurrentDictionary<Guid, ColumnTypeEnum>();
            Dictionary<int, RowFormat> rowColorMapper = AbstractHorizontalDataTableBuilder.InitRowColFormat(coreLayout, result, rowFormatterSettings);

            // The last entity in row order; in TargetRow mode only rows of this entity take a
            // per-element format.
            var lastEntity = coreLayout.ByRowIdx.LastOrDefault();
            // Response row 0 is skipped, and rows without a row attribute are ignored.
            for (int rowIdx = 1; rowIdx < ((object[,])result.Values).GetUpperBound(0) + 1; rowIdx++)
            {
                if (result.SpreadRowAttributes[rowIdx] != null)
                {
                    if (result.SpreadRowAttributes[rowIdx].LTVGtype != LTVGenum.None) //groupbyRows
                    {
                        header = tempDT.NewRow();
                        // Value rows start from the default format, while Total and Grand rows
                        // start with none.
                        RowFormat currentRowFormat = (result.SpreadRowAttributes[rowIdx].LTVGtype == LTVGenum.Value) ? rowFormatterSettings.DefaultRowFormat : null;
                        // In TargetRow mode, a row of the last entity whose element has a
                        // formatter entry uses that entry instead.
                        if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.TargetRow && rowFormatterSettings.RowFormatter != null && rowFormatterSettings.RowFormatter.ContainsKey(result.SpreadRowAttributes[rowIdx].ElementIdx)
                            && result.SpreadRowAttributes[rowIdx].EntityIdx == lastEntity)
                        {
                            currentRowFormat = rowFormatterSettings.RowFormatter[result.SpreadRowAttributes[rowIdx].ElementIdx];
                        }

                        // In GroupBy mode, a Value row inherits the format chosen by the last
                        // group header row and records it in GroupByRowFormatter under its
                        // response row index.
                        if ((rowFormatterSettings.RowFormatterMode == BoardSharedStructures.RowFormatterMode.GroupBy)
                            && allLevelRowFormat != null && (result.SpreadRowAttributes[rowIdx].LTVGtype == LTVGenum.Value))
                        {
                            currentRowFormat = allLevelRowFormat;
                            rowFormatterSettings.GroupByRowFormatter[rowIdx] = allLevelRowFormat;
                        }

                        CreateAndInitRow(owner, header, coreLayout, result, tempDT, 
                            r, rowIdx, dd, currentRowFormat, 
                            rowColorMapper,
                            columnTypes, tempDT.ColumnMinValue, tempDT.ColumnMaxValue,
                            wrapRowHeaders, wrapColNames,
                            bold, italic, fontSize, fontFamily, performanceReport, properties);

                        //append grouping label
                        if (result.SpreadRowAttributes[rowIdx].LTVGtype != LTVGenum.Grand)
                        {
                            // For Total rows, lastGroupByRow counts the Total rows between this
                            // one and the nearest group header above, excluding itself: for
                            // header, Value, Total, Total (current) it ends at 1.
                            int lastGroupByRow = 0;
                            if (result.SpreadRowAttributes[rowIdx].LTVGtype == LTVGenum.Total)
                            {
                                lastGroupByRow = -1;
                                for (int i = rowIdx; i > 0; i--)
                                {
                                    if (result.SpreadRowAttributes[i].LTVGtype == LTVGenum.Total)
                                        lastGroupByRow++;
                                    if (result.SpreadRowAttributes[i].LTVGtype == LTVGenum.None)
                                        break;
                                }
                            }
                            // Walks up from the current row to row 2. The first group header met
                            // for an entity fills that entity's column; later headers of the same
                            // entity find the cell already set.
                            for (int i = rowIdx; i > 1; i--) // 1 is the client in the first column where there is no label to display
                            {
                                string entityName = GetEntityName(result.SpreadRowAttributes[i].EntityIdx, dd);
                                string columnName = entityName + " ";
                                bool mustFlatten = entitiesToFlatten.ContainsKey(result.SpreadRowAttributes[i].EntityIdx);
                                // An unset cell holds DBNull, whose ToString is empty, so only
                                // cells that are still empty are filled.
                                if (result.SpreadRowAttributes[i].LTVGtype == LTVGenum.None && String.IsNullOrEmpty(header[columnName].ToString()))
                                {
                                    GroupByValue newV = new GroupByValue() { Owner = owner };
                                    // For i = 42 the prefix is "000042", so labels sort by the
                                    // response row of their group header; flattened entities get
                                    // no prefix.
                                    string groupOrder = mustFlatten ? string.Empty : string.Format("{0:D6}", i); //it is in order to keep the order matched after an horizontal order.
                                    // A Total row writes the Total label only into the last
                                    // lastGroupByRow columns of the table; other group columns
                                    // still get the normal group label.
                                    if (result.SpreadRowAttributes[rowIdx].LTVGtype == LTVGenum.Total && tempDT.Columns.IndexOf(columnName) >= tempDT.Columns.Count - lastGroupByRow) //ordering is not for all the entity! a string value is sorted after a total cms:4216159
                                    {
                                        newV.FormattedValue = (groupOrder + (mustFlatten ? string.Empty : "zz")) + "Total"; //  header totals are placed at the end; bypass the sortingStatement: it must be applied the 'conditionedSorting'....
                                        if (mustFlatten)
                                            newV.ColumnAttribute = new SpreadColAttribute();
                                    }
                                    else
                                    {
                                        // Non-flattened labels read as the prefix, two spaces, the
                                        // entity name, " : " and the element description, since
                                        // columnName already ends with a space; flattened ones are
                                        // only the description.
                                        newV.FormattedValue = groupOrder + (mustFlatten ? String.Empty : "  " + columnName + ": ") + result.SpreadRowAttributes[i].ElementDescription; // ugly-hack for sorting & remind entities
                                        if (mustFlatten)
                                            newV.ColumnAttribute = new SpreadColAttribute();
                                    }
                                    // RowPosition ties the label to the row it heads, and
                                    // LabelRowPosition keeps the group header row it came from.
                                    newV.RowPosition = rowIdx;
                                    newV.LabelRowPosition = i;
                                    header[columnName] = newV;
                                }
                                // Value rows stop once the outermost entity (ordinal position 1)
                                // has been handled; Total rows keep walking up to row 2.
                                if (result.SpreadRowAttributes[i].EntityOrdinalPosition == 1 && result.SpreadRowAttributes[rowIdx].LTVGtype == LTVGenum.Value)
                                {
                                    break;
                                }
                            }
                        }


                        //Show grand total in the last column if it is flattened	
                        if (m_GroupDescriptions.Count > 0 && header[tempDT.Columns.Count - m_GroupDescriptions.Count] is DBNull)
                        {
                            // With 10 columns and 3 group descriptions, the Grand Total label goes
                            // into column 7 and blanks into columns 8 and 9.
                            BoardDataViewValue val = new BoardDataViewValue() { Owner = owner };
                            bool mustFlatten = entitiesToFlatten.ContainsValue(tempDT.Columns[tempDT.Columns.Count - m_GroupDescriptions.Count].ColumnName.Trim());
                            val.FormattedValue = ((mustFlatten ? string.Empty : "zzzzzzzz")/*cms:4214744 - server-side  ordering*/ + "Grand Total"); //  header totals are placed at the end; bypass the sortingStatement: it must be applied the 'conditionedSorting'....                                
                            if (mustFlatten)
                                val.ColumnAttribute = new SpreadColAttribute();
                            // RowPosition int.MaxValue marks a position past every response row
                            // index.
                            val.RowPosition = int.MaxValue;
                            header[tempDT.Columns.Count - m_GroupDescriptions.Count] = val;

                            //Fill blank value for the other columns (needed to avoid cell merging in sorting)
                            for (int i = m_GroupDescriptions.Count - 1; i > 0; i--)
                            {
                                BoardDataViewValue v = new BoardDataViewValue() { FormattedValue = string.Empty, Owner = owner };
                                if (entitiesToFlatten.ContainsValue(tempDT.Columns[tempDT.Columns.Count - i].ColumnName.Trim()))
                                    v.ColumnAttribute = new SpreadColAttribute(); //it must present for all flatten columns 
                                v.RowPosition = int.MaxValue;
                                header[tempDT.Columns.Count - i] = v;
                            }
                        }

                        tempDT.Rows.Add(header);
                        // The mapping is added after Rows.Add, so Count - 1 is the index of the
                        // row just added.
                        tempDT.RowPositionToDataRow.Add(rowIdx, tempDT.Rows.Count - 1);
                    }
                    else if (rowIdx > 1)//normal row
                    {
						// Every group header row after row 1 resets allLevelRowFormat, even a
						// flattened one. It becomes the default, or the formatter entry for its
						// element when its entity matches the formatter's entity.
						allLevelRowFormat = rowFormatterSettings.DefaultRowFormat;
                        if (rowFormatterSettings.EntityIdx == result.SpreadRowAttributes[rowIdx].EntityIdx && rowFormatterSettings.RowFormatter != null && rowFormatterSettings.RowFormatter.ContainsKey(result.SpreadRowAttributes[rowIdx].ElementIdx))
                            allLevelRowFormat = rowFormatterSettings.RowFormatter[result.SpreadRowAttributes[rowIdx].ElementIdx];

                        // Flattened group headers get no row of their own; their description
                        // appears only in the group column labels. When properties is null,
                        // nothing is treated as flattened here.
                        if (properties == null || !entitiesToFlatten.ContainsKey(result.SpreadRowAttributes[rowIdx].EntityIdx)) //if the rows is not flatten
                        {
                            DataRow dr = tempDT.NewRow();

                            // Group header rows are built with no row format and no colour mapper.
                            CreateAndInitRow(owner, dr, coreLayout, result, tempDT, 
                                r, rowIdx, dd, null, null, columnTypes,
                                tempDT.ColumnMinValue, tempDT.ColumnMaxValue,
                                wrapRowHeaders, wrapColNames,
                                bold, italic, fontSize, fontFamily, 
								performanceReport, properties);

                            tempDT.Rows.Add(dr);
                            tempDT.RowPositionToDataRow.Add(rowIdx, tempDT.Rows.Count - 1);//RowPosition+GroupByCount in the previous version
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The base step runs before painting, so the colours are applied to the table as the base
        /// leaves it.
        /// </summary>
        protected override void PostBuildingAction(BoardDataTable tempDT, CoreLayout coreLayout,
            BoardToolbox.Controls.DataViewConfigurationProperties properties,
            LayoutResponse result, RowFormatterSettings rowFormatterSettings,
            Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis)
        {
            base.PostBuildingAction(tempDT, coreLayout, properties, result, rowFormatterSettings, lastLayoutAnalysis);
            PaintTable(tempDT, coreLayout, properties, result, rowFormatterSettings, lastLayoutAnalysis);            
        }

        /// <summary>
        /// Helper method to repaint table based on the current dataview configuration.
        /// </summary>
        private void PaintTable(BoardDataTable tempDT, CoreLayout coreLayout, BoardToolbox.Controls.DataViewConfigurationProperties prop, 
            LayoutResponse result, RowFormatterSettings rowFormatterSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis)
        {
            // Without properties, this method assigns no alignment or brushes.
            if (prop == null)
                return;

            // firstColumn is the index just after the column whose header has ColumnPosition 1. It
            // stays 0 when no header cell matches.
            int firstColumn = 0;
            if (tempDT.Rows.Count > 0)
            {
                for (int j = 0; j < tempDT.Columns.Count; j++)
                {
                    if (((BoardDataViewValue)tempDT.Rows[0][j]).ColumnPosition == 1)
                    {
                        firstColumn = j + 1;
                        break;
                    }
                }
            }

            // Each column's block comes from the attribute of its header cell; columns without one
            // keep null.
            Block[] blocks = new Block[tempDT.Columns.Count];
            for (int j = 0; j < blocks.Length; j++)
            {
                BoardDataViewValue val = (BoardDataViewValue)tempDT.Rows[0][j];
                if (val != null && val.ColumnAttribute != null)
                {
                    blocks[j] = coreLayout.GetBlockByID(val.ColumnAttribute.BlockID);
                }
            }

            // The struct built from the properties is passed by reference to every brush helper
            // below.
            DataViewPropertiesStruct properties = new DataViewPropertiesStruct(prop);
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                // Even table rows, the header row included, use the highlighted background.
                bool highlight = i % 2 == 0;
                for (int j = 0; j < tempDT.Columns.Count; j++)
                {
                    BoardDataViewValue val = tempDT.Rows[i][j] as BoardDataViewValue;
                    if (val != null)
                    {
                        // Cells without a row attribute are the header row cells and the labels
                        // written into group columns.
                        if (val.RowAttribute == null) //header
                        {
                            val.TextAlignment = System.Windows.TextAlignment.Center;
                            LTVGenum type = LTVGenum.Value;

                            if (val.ColumnAttribute != null && val.ColumnAttribute.LTVGtype == LTVGenum.None)//this cell must surely be a group by element. If so we need to check the type of the cell below at the first column of the same row
                            {
                                // For a label cell, the row's type comes from the cell at
                                // firstColumn, so a label on a Total row gets the total colours.
                                // The type stays Value when firstColumn is past the last column or
                                // that cell has no row attribute.
                                if (firstColumn < tempDT.Columns.Count)
                                {
                                    BoardDataViewValue val1 = tempDT.Rows[i][firstColumn] as BoardDataViewValue;
                                    if (val1.RowAttribute != null)
                                        type = val1.RowAttribute.LTVGtype;
                                }
                            }

                            // Cells with RowPosition 0 take the header colours; other labels,
                            // including the grand total at int.MaxValue, take colours by row type.
                            if (transformCellGradientToSolid)
                                val.BackColor = AbstractDataTableBuilder.CheckForGradient((val.RowPosition == 0) ? properties.HEADERBACKGROUND : GetCustomBackground(ref properties, highlight, type));
                            else
                                val.BackColor = (val.RowPosition == 0) ? properties.HEADERBACKGROUND : GetCustomBackground(ref properties, highlight, type);
                            val.ForeColor = (val.RowPosition == 0) ? properties.HEADERFOREGROUND : GetCustomForeground(ref properties, type);
                        }
                        else // data row
                        {
                            if (val.RowAttribute.LTVGtype == LTVGenum.None) //group by header
                            {
                                if (transformCellGradientToSolid)
                                    val.BackColor = AbstractDataTableBuilder.CheckForGradient(properties.GROUPBYBACKGROUND);
                                else
                                    val.BackColor = properties.GROUPBYBACKGROUND;
                                val.ForeColor = properties.GROUPBYFOREGROUND;
                            }
                            else// cell
                            {
                                // Ordinary cells get their brushes from DataViewUtils, which
                                // receives the block of the cell's column.
                                if (transformCellGradientToSolid)
                                    val.BackColor = AbstractDataTableBuilder.CheckForGradient(DataViewUtils.GetBackground(null, coreLayout, val, highlight, false, ref properties, rowFormatterSettings, lastLayoutAnalysis, tempDT, blocks[j]));
                                else
                                    val.BackColor = DataViewUtils.GetBackground(null, coreLayout, val, highlight, false, ref properties, rowFormatterSettings, lastLayoutAnalysis, tempDT, blocks[j]);

                                val.ForeColor = DataViewUtils.GetForeground(coreLayout, val, false, ref properties, rowFormatterSettings, lastLayoutAnalysis, tempDT, blocks[j]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Total and Grand types have their own foregrounds; any other type uses the normal
        /// foreground.
        /// </summary>
        private static Brush GetCustomForeground(ref DataViewPropertiesStruct properties, LTVGenum type)
        {
            if (type == LTVGenum.Total) //group by column total cell (green)
                return properties.TOTALFOREGROUND;
            else if (type == LTVGenum.Grand) //grand total cell (blue)
                return properties.GRANDTOTALFOREGROUND;
            else
                return properties.FOREGROUND;
        }

        /// <summary>
        /// Totals ignore the row alternation; other types alternate between the highlighted and the
        /// plain cell background.
        /// </summary>
        private static Brush GetCustomBackground(ref DataViewPropertiesStruct properties, bool highlight, LTVGenum type)
        {
            if (type == LTVGenum.Total) //group by column total cell (green)
                return properties.TOTALBACKGROUND;
            else if (type == LTVGenum.Grand) //grand total cell (blue)
                return properties.GRANDTOTALBACKGROUND;

            return highlight ? properties.HIGHLIGHTEDBACKGROUND : properties.CELLBACKGROUND;
        }
    }
}
