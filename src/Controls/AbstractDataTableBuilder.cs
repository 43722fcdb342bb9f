/*
 * Builds a BoardDataTable from a layout's computed values through a fixed sequence of steps.
 * BuildDataStructure resolves the data dictionary, the entities to flatten and the row formatter
 * settings. It then calls the abstract steps in order: columns, group columns, rows and
 * grand-total columns. After that come the virtual PostBuildingAction and the search for the first
 * label column. Static helpers localize header and total text inside a LayoutResponse, turn
 * gradient brushes into solid ones, and infer a column type from the block kind with an optional
 * per-block cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Media;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;
using BoardUtilities.Globalization;
using Object = System.Object;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Derived builders supply the four fill steps. An instance holds two pieces of state: the
    /// group descriptions list, which each full build replaces, and the entity name cache, which is
    /// never cleared and so lasts as long as the builder.
    /// </summary>
    public abstract class AbstractDataTableBuilder
    {

        #region Cache
        /// <summary>
        /// Keyed by entity index and holding localized names. Only entities that were found are
        /// added, so a missing index is looked up again on every call.
        /// </summary>
        private readonly Dictionary<int, string> m_EntityNameCache = new Dictionary<int, string>();
        #endregion

        #region properties
        /// <summary>
        /// Protected so derived builders can add to it during the fill steps. Each call to the full
        /// BuildDataStructure overload replaces it with a new empty list.
        /// </summary>
        protected List<string> m_GroupDescriptions;
        #endregion




        #region Templated Method
  
        public List<string> GroupDescriptions
        {
            // Created lazily, so callers read an empty list rather than null before any build has
            // run.
            get { return m_GroupDescriptions ?? (m_GroupDescriptions = new List<string>()); }
        }

        /// <summary>
        /// The last fill step, run after the rows. It runs only when result, its Values and a data
        /// dictionary are all non-null.
        /// </summary>
        protected abstract void MoveGrandTotalColumns(BoardDataTable tempDT, CoreLayout layout, LayoutResponse result, Dictionary<int, string> entitiesToFlatten);

        /// <summary>
        /// The third fill step, run after both column steps. It receives the resolved data
        /// dictionary and settings that are never null; createPhantomRowIfEmpty and
        /// performanceReport pass through unchanged from the caller.
        /// </summary>
        protected abstract void DataViewFillRows(IBoardValueOwner owner, BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, DataViewConfigurationProperties properties, Dictionary<int, string> entitiesToFlatten, RowFormatterSettings rowFormatterSettings, bool createPhantomRowIfEmpty, PerformanceReport performanceReport);

        /// <summary>
        /// The first fill step in BuildDataStructure, run before group columns and rows.
        /// </summary>
        protected abstract void DataViewFillColumns(BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, Dictionary<int, string> entitiesToFlatten);

        /// <summary>
        /// fillMissingColumns comes from the full overload; the shorter overloads always pass
        /// false.
        /// </summary>
        protected abstract void DataViewFillGroupColumns(BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, bool fillMissingColumns);


        /// <summary>
        /// Returns a solid brush of the first gradient stop that is not pure white. For stops White
        /// then Red, the result is a solid Red brush. Non-gradient brushes and gradients whose
        /// stops are all white come back unchanged.
        /// </summary>
        protected static Brush CheckForGradient(Brush brush)
        {
            if (brush is GradientBrush)
            {
                var gradBrush = (GradientBrush)brush;
                foreach (GradientStop stop in gradBrush.GradientStops)
                {
                    if (stop.Color != Colors.White)
                    {
                        return new SolidColorBrush(stop.Color);
                    }
                }
            }
            return brush;
        }


        /// <summary>
        /// Localizes an element-header row: the value in column 1 and the element description.
        /// Nothing happens in design mode or when the row lies beyond SpreadRowAttributes. Values
        /// must have at least two columns.
        /// </summary>
        protected static void TranslateLayoutResponseVerticalAligned(LayoutResponse lyt, int rowInValues)
        {
            if (BoardContext.Current.IsDesignMode || rowInValues >= lyt.SpreadRowAttributes.Length)
            {
                return;
            }
            SpreadRowAttribute spreadRowAttribute = lyt.SpreadRowAttributes[rowInValues];
            if (spreadRowAttribute != null && spreadRowAttribute.LTVGtype == LTVGenum.LTVGElementHeader)
            {
                string localizedString = lyt.Values[rowInValues, 1] as String;
                if (localizedString != null)
                {
                    lyt.Values[rowInValues, 1] = localizedString.CapsuleWithCheckDesignMode();
                }
                if (!String.IsNullOrEmpty(spreadRowAttribute.ElementDescription))
                {
                    spreadRowAttribute.ElementDescription = spreadRowAttribute.ElementDescription.CapsuleWithCheckDesignMode();
                }
            }
        }

        /// <summary>
        /// Localizes every string cell of the given row across all columns and leaves other values
        /// untouched. rowInValues must be a valid first-dimension index of Values, since it is not
        /// checked here.
        /// </summary>
        protected static void TranslateHeaderLayoutResponseVerticalAigned(LayoutResponse lyt, int rowInValues)
        {
            if (BoardContext.Current.IsDesignMode)
            {
                return;
            }
            for (var index=0; index <lyt.Values.GetLength(1); index++)
            {
                var localizedString = lyt.Values[rowInValues, index] as String;
                if (localizedString != null)
                {
                    lyt.Values[rowInValues, index] = localizedString.CapsuleWithCheckDesignMode();
                }
            }
        }

        /// <summary>
        /// Handles two cases. A header at row 1 is localized line by line. A separator or subtotal
        /// row has its "Total" text localized in column 1. Any other row type is left as it is.
        /// rowInValues must index an existing, non-null spread row attribute.
        /// </summary>
        protected static void TranslateLayoutResponse(LayoutResponse lyt, int rowInValues)
        {
            if (BoardContext.Current.IsDesignMode)
            {
                return;
            }
            // The column searched for the word "Total" on separator and subtotal rows.
            int pos = 1;
            SpreadRowAttribute spreadRowAttribute = lyt.SpreadRowAttributes[rowInValues];

            if (spreadRowAttribute.LTVGtype == LTVGenum.LTVGHeader && rowInValues == 1)
            {
                if (!String.IsNullOrEmpty(spreadRowAttribute.ElementDescription))
                {
                    spreadRowAttribute.ElementDescription = spreadRowAttribute.ElementDescription.CapsuleWithCheckDesignMode();
                }
                for(var index=0;index<lyt.Values.GetLength(1);index++)
                {
                    string localizedString = lyt.Values[rowInValues, index] as String;
                    if (localizedString != null)
                    {
                        // Each line of a multi-line header is localized on its own and rejoined
                        // with '\n'. For example, "Sales\nQ1" becomes localized("Sales") + "\n" +
                        // localized("Q1").
                        var localizedHeader = localizedString.Split('\n');
                        StringBuilder stb = new StringBuilder();
                        if (localizedHeader.Length > 0)
                        {
                            stb.Append(localizedHeader[0].CapsuleWithCheckDesignMode());

                            for (int i = 1; i < localizedHeader.Length; i++)
                            {
                                stb.Append("\n");
                                stb.Append(localizedHeader[i].CapsuleWithCheckDesignMode());
                            }
                            
                        }
                        lyt.Values[rowInValues, index] = stb.ToString();
                    }
                }
                // Returning here keeps the header row away from the "Total" replacement below.
                return;
            }


            if ((spreadRowAttribute.LTVGtype == LTVGenum.LTVGSeparator) || (spreadRowAttribute.LTVGtype == LTVGenum.LTVGSubtotal))
            {
                // if we are handling a Total, we have to watch for "Total"
                if (((pos != -1) && (rowInValues < lyt.Values.GetLength(0)) && (pos < lyt.Values.GetLength(1))))
                {
                    if (lyt.Values[rowInValues, pos] != null)
                    {
                        // String.Replace is case-sensitive, so two passes cover "Total" and
                        // "TOTAL". "Grand TOTAL" matches only the second pass, and "total" in
                        // lower case is never replaced.
                        lyt.Values[rowInValues, pos] = lyt.Values[rowInValues, pos].ToString().Replace("Total", "Total".CapsuleWithCheckDesignMode());

                        lyt.Values[rowInValues, pos] = lyt.Values[rowInValues, pos].ToString().Replace("TOTAL", "TOTAL".CapsuleWithCheckDesignMode());
                    }
                }
            }
        }
  
        #endregion

        #region Public Methods

        /// <summary>
        /// Build the data structure holding the values of a dataview. 
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="coreLayout"></param>
        /// <param name="result"></param>
        /// <param name="properties"></param>
        /// <param name="rowFormatterSettings"></param>
        /// <param name="lastLayoutAnalysis"></param>
        /// <param name="dataDictionary"></param>
        /// <returns></returns>
        public BoardDataTable BuildDataStructure(IBoardValueOwner owner, CoreLayout coreLayout, LayoutResponse result, DataViewConfigurationProperties properties, RowFormatterSettings rowFormatterSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, DataDictionary dataDictionary = null)
        {
            // This overload does not fill missing columns or create a phantom row. It reports into
            // a throwaway PerformanceReport built from default properties.
            return BuildDataStructure(owner, coreLayout, result, properties, rowFormatterSettings, lastLayoutAnalysis, false, false, new PerformanceReport(new DataViewConfigurationProperties()), dataDictionary);
        }

        public BoardDataTable BuildDataStructure(IBoardValueOwner owner, CoreLayout coreLayout, LayoutResponse result, DataViewConfigurationProperties properties, RowFormatterSettings rowFormatterSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, bool fillMissingColumns, bool createPhantomRowIfEmpty, PerformanceReport performanceReport, DataDictionary dataDictionary = null)
        {
            // An explicitly passed dictionary takes precedence. Otherwise the dictionary is looked
            // up by the layout's database name and may still be null.
            var dataDictionary2Use = dataDictionary ?? BoardContext.Current.GetDataDictionary(coreLayout.DatabaseName);
            m_GroupDescriptions = new List<string>();
            var entitiesToFlatten = coreLayout.GetEntitiesToFlatten(properties, dataDictionary2Use);
            // Null settings are replaced with defaults so every later step can read them without
            // null checks.
            rowFormatterSettings = (rowFormatterSettings == null) ? new RowFormatterSettings() : rowFormatterSettings;
            // This must run before the default-format check below, because that check reads
            // RowFormatterMode.
            SetRowFormatterMode(coreLayout, rowFormatterSettings);
            // The formatter under key -1 becomes the default row format only if no default is set
            // yet and the group headers are not placed in a column. Both column-based modes skip
            // it.
            if (rowFormatterSettings.DefaultRowFormat == null && rowFormatterSettings.RowFormatter != null && rowFormatterSettings.RowFormatter.ContainsKey(-1) && rowFormatterSettings.RowFormatterMode!=RowFormatterMode.GroupHeadersAtNewColumn && rowFormatterSettings.RowFormatterMode!=RowFormatterMode.GroupHeadersAtSameColumn)
            {
                rowFormatterSettings.DefaultRowFormat = rowFormatterSettings.RowFormatter[-1];
            }
            // The row-position map starts empty for each build.
            var tempDT = new BoardDataTable { RowPositionToDataRow = new Dictionary<int, int>() };
            tempDT.BeginInit();
            // suspend constraint checking and alert notifications
            tempDT.BeginLoadData();

            if (result != null && dataDictionary2Use != null && result.Values != null)
            {
                // GetUpperBound(0) is the row count minus one, so 10 value rows give a
                // MinimumCapacity of 9. This only pre-sizes the table.
                tempDT.MinimumCapacity = result.Values.GetUpperBound(0);
                //Builds the column structure. All the columns instantiated here will be of type BoardDataViewValue
                DataViewFillColumns(tempDT, coreLayout, result, dataDictionary2Use, entitiesToFlatten);

                //Adds the grouping column structure.
                DataViewFillGroupColumns(tempDT, coreLayout, result, dataDictionary2Use, fillMissingColumns);

                //Depending on the type of spreadsheet (GridInfragistics, GridDataControl etc), the rows are built differently, 
                DataViewFillRows(owner, tempDT, coreLayout, result, dataDictionary2Use, properties, entitiesToFlatten,
                    rowFormatterSettings, createPhantomRowIfEmpty, performanceReport);

                // With exactly one block and no entities, the second column is renamed to three
                // spaces. The fill steps must have created at least two columns for this to work.
                if (coreLayout.Blocks.Count == 1 && coreLayout.AllEntities.Count == 0)
                {
                    tempDT.Columns[1].ColumnName = "   "; // Special case: TR 31130
                }

                MoveGrandTotalColumns(tempDT, coreLayout, result, entitiesToFlatten);
            }

            // This hook runs even when result or its values are null, in which case the table has
            // no filled columns or rows.
            PostBuildingAction(tempDT, coreLayout, properties, result, rowFormatterSettings, lastLayoutAnalysis);

            // set first label column position
            if (tempDT.Rows.Count > 0 && result != null && result.SpreadColAttributes.Length > 1)
            {
                foreach (DataColumn column in tempDT.Columns)
                {
                    var value = tempDT.Rows[0][column] as BoardDataViewValue;
                    if (value != null && value.ColumnAttribute == result.SpreadColAttributes[1])
                    {
                        tempDT.FirstLabelColumnPosition = column.Ordinal;
                        break;
                    }
                }
            }
           
            // These calls pair with BeginInit and BeginLoadData above. The method has a single
            // exit, so both pairs are always closed.
            tempDT.EndLoadData();
            tempDT.EndInit();
            return tempDT;
        }

        /// <summary>
        /// Chooses where group headers go from the axis holding the formatter's entity. With
        /// ByRowIdx = [3, 7], entity 3 gives GroupHeadersAtBottom because the last entity, 7,
        /// differs from it, while entity 7 gives GroupHeadersAtTop. A last index of 0 or less also
        /// gives the "top" or "same column" mode. An entity on neither axis leaves the mode
        /// unchanged.
        /// </summary>
        private static void SetRowFormatterMode(CoreLayout coreLayout, RowFormatterSettings rowFormatterSettings)
        {
            if (coreLayout.ByRowIdx.Contains(rowFormatterSettings.EntityIdx))
            {
                var lastByRowEntityIdx = coreLayout.ByRowIdx.LastOrDefault();
                rowFormatterSettings.RowFormatterMode = lastByRowEntityIdx > 0 && lastByRowEntityIdx != rowFormatterSettings.EntityIdx ? RowFormatterMode.GroupHeadersAtBottom : RowFormatterMode.GroupHeadersAtTop;
            }
            else if (coreLayout.ByColIdx.Contains(rowFormatterSettings.EntityIdx))
            {
                var lastByColEntityIdx = coreLayout.ByColIdx.LastOrDefault();
                rowFormatterSettings.RowFormatterMode = lastByColEntityIdx > 0 && lastByColEntityIdx != rowFormatterSettings.EntityIdx ? RowFormatterMode.GroupHeadersAtNewColumn : RowFormatterMode.GroupHeadersAtSameColumn;
            }
            
        }


        /// <summary>
        /// Localizes the entity's Extended name once and caches it. An unknown index returns an
        /// empty string and is not cached. The cached text reflects the design-mode state at the
        /// time of the first lookup.
        /// </summary>
        protected string GetEntityName(int entityIdx, DataDictionary dd)
        {
            //Cache the entity name
            if(m_EntityNameCache.ContainsKey(entityIdx))
                return m_EntityNameCache[entityIdx];
            Entity entityWithValue = dd.GetEntity(entityIdx);

            if (entityWithValue != null)
            {
                string entityName = entityWithValue.Extended.CapsuleWithCheckDesignMode();
                //Cache the entity name
                m_EntityNameCache.Add(entityIdx, entityName);
                return entityName;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The default implementation does nothing. It runs after the fill steps and before the
        /// first label column is located.
        /// </summary>
        protected virtual void PostBuildingAction(BoardDataTable tempDT, CoreLayout coreLayout, DataViewConfigurationProperties properties, LayoutResponse result, RowFormatterSettings rowFormatterSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis)
        {
        }
        #endregion

        #region Column Type
        /// <summary>
        /// Infers the column type from the block. Columns already typed Date are never changed.
        /// Otherwise the type starts as Number, and block types other than cube, entity and
        /// algorithm keep that value. The result is cached by block ID, so later values of the same
        /// block reuse it without re-evaluating their own entities.
        /// </summary>
        public static void CheckAndAssignColumnType(BoardDataViewValue value, Block b, DataDictionary dd, ConcurrentDictionary<Guid, ColumnTypeEnum> cache)
        {
            if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.Date)
            {
                return;
            }
            ColumnTypeEnum tmp;
            if (cache != null && cache.TryGetValue(b.ID,out tmp))
            {
                value.ColumnAttribute.ColumnType = tmp;
                return;
            }
            ColumnTypeEnum cType = ColumnTypeEnum.Number;
            switch (b.BlockType)
            {
                case BlockTypeEnum.INFOCUBE:
                    InfocubeBlock iBlock = (InfocubeBlock) b;
                    Cube cube = dd.GetCube(iBlock.CubeName);
                    // The checks run in order and the first match wins: Text, then multi, then
                    // Date, then Binary. A cube matching none of them stays Number.
                    if (cube.IsText())
                    {
                        cType = ColumnTypeEnum.Text;
                    }
                    else if (cube.IsMXC())
                    {
                        cType = ColumnTypeEnum.Multi;
                    }
                    else if (cube.IsDate())
                    {
                        cType = ColumnTypeEnum.Date;
                    }
                    else if (cube.IsBinary())
                    {
                        cType = ColumnTypeEnum.Binary;
                    }
                    break;
                case BlockTypeEnum.ENTITY:
                    EntityBlock eBlock = (EntityBlock) b;
                    // The column is Text when the value's row entity, or failing that its column
                    // entity, is either the block's own entity or one of its less-aggregated
                    // entities. Entities missing from the dictionary are skipped, which avoids an
                    // indexer lookup on an absent key.
                    if (
                        dd.Entities.ContainsKey(value.RowAttribute.EntityIdx) &&
                        (eBlock.Ent.LessAggregate.Contains(dd.Entities[value.RowAttribute.EntityIdx]) ||
                         eBlock.Ent.Idx == value.RowAttribute.EntityIdx))
                    {
                        cType = ColumnTypeEnum.Text;
                    }
                    else if (
                        dd.Entities.ContainsKey(value.ColumnAttribute.EntityIdx) &&
                        (eBlock.Ent.LessAggregate.Contains(dd.Entities[value.ColumnAttribute.EntityIdx]) ||
                         eBlock.Ent.Idx == value.ColumnAttribute.EntityIdx))
                    {
                        cType = ColumnTypeEnum.Text;
                    }
                    break;
                case BlockTypeEnum.ALGO:
                    AlgorithmBlock aBlock = (AlgorithmBlock) b;
                    if (aBlock.AlgoType == AlgoTypeEnum.Text)
                    {
                        cType = ColumnTypeEnum.Text;
                    }
                    else if (aBlock.AlgoType == AlgoTypeEnum.Boolean)
                    {
                        cType = ColumnTypeEnum.Boolean;
                    }
                    break;
            }
            value.ColumnAttribute.ColumnType = cType;
            if (cache != null)
                cache.TryAdd(b.ID, cType);
        }
        #endregion

        /// <summary>
        /// Builds the table with no layout analysis, for the controls that only read the values of
        /// a layout (heat map, map, charts, screen summaries). Without <paramref name="properties"/>
        /// or <paramref name="rowFormatterSettings"/> the defaults are used.
        /// </summary>
        public BoardDataTable BuildDataStructure(IBoardValueOwner owner, CoreLayout coreLayout, LayoutResponse result, DataViewConfigurationProperties properties = null, RowFormatterSettings rowFormatterSettings = null)
        {
            // Six arguments resolve to the overload with the optional data dictionary. That
            // overload passes no layout analysis, and the data dictionary is then resolved from
            // the layout's database name.
            return BuildDataStructure(owner, coreLayout, result, properties, rowFormatterSettings, null);
        }
    }

}
