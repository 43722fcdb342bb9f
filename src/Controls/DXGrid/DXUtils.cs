/*
 * Helpers for the data view grid: they build and reuse row formatter settings for a layout, pick
 * the row entities to flatten, find the row format for drill cells, turn elements into display
 * text, choose the grid border type and decide whether data entry or new rows are allowed. They
 * also open the modal dialogs that pick suggested values, fill a new row, open a data entry view,
 * edit a cell or print. The row formatter overloads all lead to one core overload, which takes the
 * formatter's rows from a getter delegate; the shortest overloads supply a getter that calls the
 * server. The value pickers share one pattern: clone the current filters, merge in coordinates
 * taken from the clicked cell or row, query the server while the wait cursor shows, then open
 * SelectMembersWindow and write the chosen element back when the window closes. Much of the code
 * reads shared state from BoardContext.Current, such as the data dictionary, the current screen
 * and the current capsule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardUtilities;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using BoardUILibrary;
using BoardSelectionConfigurator;
using System.Windows.Controls;
using BoardServerInterface;
using BoardClientLibrary;
using BoardUtilities.Globalization;
using BoardBaseClasses;
using System.Windows;
using BoardSharedStructures.BoardBaseClasses;
using BoardSilverlightSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    public static class DXUtils
    {
        /// <summary>
        /// Shortest overload: the row format getter calls EntityRowsFormatLoad on the server for
        /// the layout's database, and the application-wide localizer is used for error text.
        /// </summary>
        public static RowFormatterSettings GetRowFormatter(Layout layout, DataViewConfigurationProperties dataViewConfigurationProperties, RowFormatterSettings oldRowFormatterSettings, DataDictionary dd = null)
        {
            return DXUtils.GetRowFormatter(layout, dataViewConfigurationProperties, oldRowFormatterSettings, (entityIdx, formatterName) => ServiceLocator.BoardServerService.EntityRowsFormatLoad(layout.CoreLayout.DatabaseName, entityIdx, formatterName), Localize.Localizer, dd);
        }

        /// <summary>
        /// Reads DisableDefaultRowFormatter and Border from the configuration properties, so
        /// dataViewConfigurationProperties must not be null, then defers to the overload that takes
        /// them as plain values.
        /// </summary>
        public static RowFormatterSettings GetRowFormatter(Layout layout, DataViewConfigurationProperties dataViewConfigurationProperties, RowFormatterSettings oldRowFormatterSettings, Func<int, string, GenericSerializableHashtable<int, RowFormat>> rowFormatGetter, IBoardLocalizer localizer, DataDictionary dd = null)
        {
            bool disableDefaultRowFormatter = dataViewConfigurationProperties.DisableDefaultRowFormatter;
            System.Windows.Media.Brush border = dataViewConfigurationProperties.Border;
            return DXUtils.GetRowFormatter(layout, disableDefaultRowFormatter, border, oldRowFormatterSettings, rowFormatGetter, localizer, dd);
        }

        /// <summary>
        /// A null properties object gives an empty map. Otherwise the flatten level and
        /// flatten-groups flag come from the properties, and entity names are localized through
        /// Localize.CapsuleWithCheckDesignMode.
        /// </summary>
        public static Dictionary<int, string> GetEntitiesToFlatten(CoreLayout coreLayout, DataViewConfigurationProperties properties, DataDictionary dd)
        {
            if (properties == null)
                return new Dictionary<int, string>();
            else
                return GetEntitiesToFlatten(coreLayout, properties.FlattenLevel, properties.FlattenGroups, dd, Localize.CapsuleWithCheckDesignMode);
        }

        /// <summary>
        /// Only properties.ApplyRowFormattingToDrill is read, and properties is dereferenced
        /// without a null check.
        /// </summary>
        public static RowFormat GetRowFormatForDrill(SpreadRowAttribute rowAttribute, SpreadColAttribute colAttribute, DataViewConfigurationProperties properties, RowFormatterSettings rowFormatterSettings, LayoutResponse result)
        {
            return DXUtils.GetRowFormatForDrill(rowAttribute, colAttribute, properties.ApplyRowFormattingToDrill, rowFormatterSettings, result);
        }

        /// <summary>
        /// Same as the core overload, but with the application-wide localizer.
        /// </summary>
        public static RowFormatterSettings GetRowFormatter(Layout layout, bool disableDefaultRowFormatter, System.Windows.Media.Brush border, RowFormatterSettings oldRowFormatterSettings, Func<int, string, GenericSerializableHashtable<int, RowFormat>> rowFormatGetter, DataDictionary dd = null)
        {
            return DXUtils.GetRowFormatter(layout, disableDefaultRowFormatter, border, oldRowFormatterSettings, rowFormatGetter, Localize.Localizer, dd);
        }

        /// <summary>
        /// Core resolution. It returns fresh empty settings when there is no layout, no data
        /// dictionary, no formatter, or a formatter whose entity is on neither axis. It reuses the
        /// passed settings when their Name equals the resolved formatter's name, and otherwise
        /// loads new settings through rowFormatGetter.
        /// </summary>
        public static RowFormatterSettings GetRowFormatter(Layout layout, bool disableDefaultRowFormatter, System.Windows.Media.Brush border, RowFormatterSettings oldRowFormatterSettings, Func<int, string, GenericSerializableHashtable<int, RowFormat>> rowFormatGetter, IBoardLocalizer localizer, DataDictionary dd = null)
        {
            // Old settings are kept only as a cache candidate; the name check below decides
            // whether they survive.
            RowFormatterSettings rowFormatterSettings = oldRowFormatterSettings ?? new RowFormatterSettings();

            if (layout == null)
                return new RowFormatterSettings();
            // A missing dictionary is looked up from the current context by the layout's database
            // name before the method gives up with empty settings.
            if (dd == null)
                dd = BoardContext.Current.GetDataDictionary(layout.CoreLayout.DatabaseName);
            if (dd == null)
                return new RowFormatterSettings();

            // The layout is cast to DataViewLayout here and again below, so any other Layout
            // subtype raises an InvalidCastException. The entity-based formatter comes first; the
            // layout's default formatter is used only when there is none and the default is not
            // disabled.
            SelectedRowFormatter entityBasedRowFormatter = ((DataViewLayout)layout).GetEntityBasedRowFormatter(dd);
            if (entityBasedRowFormatter == null && !disableDefaultRowFormatter)
                entityBasedRowFormatter = layout.GetDefaultRowFormatter(dd);
            // A formatter counts only if its entity is on the row axis or the column axis.
            // Otherwise the layout's own EntityBasedRowFormatter is cleared as well as returning
            // empty settings, so a stale choice is not kept on the layout.
            if (entityBasedRowFormatter == null || (!layout.CoreLayout.ByRowIdx.Contains(entityBasedRowFormatter.EntityIdx) && !layout.CoreLayout.ByColIdx.Contains(entityBasedRowFormatter.EntityIdx)))
            {
                ((DataViewLayout)layout).EntityBasedRowFormatter = null;
                return new RowFormatterSettings();
            }
            // The formatter name acts as the cache key. For example, old settings named "A" with a
            // resolved formatter "B" are thrown away and "B" is fetched, while "A" against "A"
            // keeps the old object and skips the server call.
            if (rowFormatterSettings.Name != entityBasedRowFormatter.Name)
            {
                rowFormatterSettings = new RowFormatterSettings();
                // Any exception from the getter or from the optimisation step is replaced by a
                // major BoardClientException with a localized message; the original exception is
                // not kept. Name and EntityIdx are assigned only after the load succeeded, so a
                // failed load never leaves a named but empty cache entry.
                try
                {
                    rowFormatterSettings.RowFormatter = rowFormatGetter(entityBasedRowFormatter.EntityIdx, entityBasedRowFormatter.Name);
                    OptimizeRowFormatter(rowFormatterSettings.RowFormatter, border);
                    rowFormatterSettings.Name = entityBasedRowFormatter.Name;
                    rowFormatterSettings.EntityIdx = entityBasedRowFormatter.EntityIdx;
                }
                catch
                {
                    throw new BoardClientException(localizer.BoardLocalize("Cannot load row formatter"), ExceptionTypeEnum.Major);
                }
            }
            else
            {
                // On reuse, the group-by formats are dropped and the mode goes back to Row, so the
                // caller starts again from plain row formatting.
                rowFormatterSettings.GroupByRowFormatter = null;
                rowFormatterSettings.RowFormatterMode = RowFormatterMode.Row;
            }
            return rowFormatterSettings;
        }

        /// <summary>
        /// Maps each chosen row-axis entity index to its localized, trimmed Extended name,
        /// innermost entity first. The map is empty when dd is null or flattenGroups is false.
        /// Entities missing from the dictionary are skipped, and an index repeated in ByRowIdx
        /// would make Add throw.
        /// </summary>
        public static Dictionary<int, string> GetEntitiesToFlatten(CoreLayout coreLayout, int flattenLevel, bool flattenGroups, DataDictionary dd, Func<string, string> conditionalCapsuleLocalizer)
        {
            Dictionary<int, string> output = new Dictionary<int, string>();
            if (dd != null)
            {
                if (flattenGroups)
                {
                    // Level 0 means every row entity is flattened, walked from the last
                    // (innermost) one back to the first.
                    if (flattenLevel == 0)
                    {
                        for (int i = 0; i < coreLayout.ByRowIdx.Count; i++)
                        {
                            int entityIdx = coreLayout.ByRowIdx[coreLayout.ByRowIdx.Count - 1 - i];
                            if (dd.Entities.ContainsKey(entityIdx))
                                output.Add(entityIdx, conditionalCapsuleLocalizer(dd.Entities[entityIdx].Extended).Trim());
                        }
                    }
                    else
                    {
                        // Otherwise flattenLevel + 1 innermost entities are taken, capped at the
                        // number of row entities. Example: four row entities with flattenLevel 2
                        // gives levelCount 2, and positions 3, 2 and 1 are added before the break.
                        // flattenLevel 10 is capped to 3, so all four are added. With no row
                        // entities the loop does not run.
                        int levelCount = Math.Min(flattenLevel, coreLayout.ByRowIdx.Count - 1);
                        for (int i = coreLayout.ByRowIdx.Count - 1; i >= 0; i--)
                        {
                            int entityIdx = coreLayout.ByRowIdx[i];
                            if (dd.Entities.ContainsKey(entityIdx))
                                output.Add(entityIdx, conditionalCapsuleLocalizer(dd.Entities[entityIdx].Extended).Trim());
                            // The break comes after the add, which is why levelCount + 1 entities
                            // are included. A negative level never reaches 0 here, so the loop
                            // walks the whole row axis.
                            if (levelCount == 0)
                                break;
                            levelCount -= 1;
                        }
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Tidies a loaded formatter in place. A format whose border works out to Normal against
        /// the grid border has its thickness reset when the thickness is full or default, and any
        /// format left empty is removed from the table. A null table is ignored.
        /// </summary>
        private static void OptimizeRowFormatter(GenericSerializableHashtable<int,RowFormat> rowFormatter, System.Windows.Media.Brush border)
        {
            if (rowFormatter == null)
                return;
            // The keys are copied into a list first because entries are removed while looping, and
            // removing them while enumerating the live key collection would break the enumeration.
            List<int> keys = new List<int>(rowFormatter.data.Keys.Cast<int>());
            foreach (int i in keys)
            {
                var rf = rowFormatter[i];
                BorderType borderType = rf.GetBorderType(border);
                // The thickness is reset before the emptiness test, so a format that only carried
                // a default border becomes empty and is removed in the same pass.
                if (borderType == BorderType.Normal)
                    if(rf.HasAllBorderOrDefaultThickness())
                        rf.ResetBorderThickness();
                if (rf.IsEmpty())
                    rowFormatter.Remove(i);
            }
        }

        /// <summary>
        /// Returns the format for a drill cell, or null when drill formatting is off or nothing
        /// matches. The row attribute is tried before the column attribute. In Row and Column modes
        /// the key is the attribute's ElementIdx; in Group and ColumnGroup modes the key is the
        /// attribute's position in the result's attribute array. rowFormatterSettings is
        /// dereferenced without a null check.
        /// </summary>
        public static RowFormat GetRowFormatForDrill(SpreadRowAttribute rowAttribute, SpreadColAttribute colAttribute, bool applyRowFormattingToDrill, RowFormatterSettings rowFormatterSettings, LayoutResponse result)
        {
            if (applyRowFormattingToDrill)
            {
                if (rowAttribute != null)
                {
                    if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.Row && rowFormatterSettings.RowFormatter != null && rowFormatterSettings.RowFormatter.ContainsKey(rowAttribute.ElementIdx))
                        return rowFormatterSettings.RowFormatter[rowAttribute.ElementIdx];
                    // Position of this attribute among result.SpreadRowAttributes, or -1 when it
                    // is not found, which is then looked up like any other key.
                    int idxInList = Array.IndexOf(result.SpreadRowAttributes, rowAttribute);
                    if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.Group && rowFormatterSettings.GroupByRowFormatter != null && rowFormatterSettings.GroupByRowFormatter.ContainsKey(idxInList))
                        return rowFormatterSettings.GroupByRowFormatter[idxInList];
                }
                // Reached when there is no row attribute or the row gave no format, so a column
                // format can still apply.
                if (colAttribute != null)
                {
                    if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.Column && rowFormatterSettings.RowFormatter != null && rowFormatterSettings.RowFormatter.ContainsKey(colAttribute.ElementIdx))
                        return rowFormatterSettings.RowFormatter[colAttribute.ElementIdx];
                    int idxInList = Array.IndexOf(result.SpreadColAttributes, colAttribute);
                    if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.ColumnGroup && rowFormatterSettings.GroupByRowFormatter != null && rowFormatterSettings.GroupByRowFormatter.ContainsKey(idxInList))
                        return rowFormatterSettings.GroupByRowFormatter[idxInList];
                }
            }
            return null;
        }

        /// <summary>
        /// Display text chosen by the entity's configured Display mode. It returns an empty string
        /// when the entity is not in the dictionary. Desc falls back to Code when the description
        /// is null, and any value without its own case is treated as Code.
        /// </summary>
        private static string GetDefaultElementRepresentation(int eIdx, Element element, DataDictionary dd)
        {
            if (!dd.Entities.Contains(eIdx))
                return string.Empty;
            switch (dd.Entities[eIdx].CoreEntity.Display)
            {
                case DisplayEnum.Desc:
                    return element.Description ?? element.Code;
                case DisplayEnum.CodeAndDesc:
                    return element.CodeAndDesc;
                case DisplayEnum.Code:
                default:
                    return element.Code;
            }
        }

        /// <summary>
        /// When blockID names a block in the layout, that block's DispMode decides the text, and a
        /// block that is not an EntityBlock gives an empty string. Otherwise the layout-wide
        /// RowShowCodeDesc decides. Any mode without a case falls through to an empty string.
        /// </summary>
        public static string GetElementAsString(Layout layout, Guid blockID, Element element, DataDictionary dd = null)
        {
            // The dictionary is only needed by the Default paths, but it is fetched here whenever
            // none was passed.
            if (dd == null)
                dd = BoardContext.Current.GetDataDictionary(layout.CoreLayout.DatabaseName);

            if (layout.CoreLayout.Blocks.ContainsKey(blockID))
            {
                EntityBlock block = layout.CoreLayout.Blocks[blockID] as EntityBlock;
                if (block == null)
                    return string.Empty;

                switch (block.DispMode)
                {
                    case EntitiesRelationshipsModeEnum.DEFAULT:
                        return GetDefaultElementRepresentation(block.EntityIdx, element, dd);
                    case EntitiesRelationshipsModeEnum.CODE:
                        return element.Code;
                    case EntitiesRelationshipsModeEnum.EXTENDED:
                        return element.CodeAndDesc;
                    case EntitiesRelationshipsModeEnum.DESC:
                        return element.Description ?? element.Code;
                }

            }
            else
            {
                switch (layout.CoreLayout.RowShowCodeDesc)
                {
                    case CodeDesc.Default:
                        // Default resolves through the innermost row entity. With no row entities
                        // LastOrDefault yields 0, and an index not in the dictionary gives an
                        // empty string.
                        return GetDefaultElementRepresentation(layout.CoreLayout.ByRowIdx.LastOrDefault(), element, dd);
                    case CodeDesc.Code:
                        return element.Code;
                    case CodeDesc.Desc:
                        return element.Description ?? element.Code;
                    case CodeDesc.CodeAndDesc:
                        return element.CodeAndDesc;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds a control for printing from a XAML clone of the configuration properties, so the
        /// print colour overrides do not reach the on-screen settings. When PrintColors is off,
        /// every background and foreground is forced to white, black or gainsboro and alternate row
        /// highlighting is turned off.
        /// </summary>
        public static DataViewControl GetDataViewControlToPrint(Guid ownerScreen, DataViewLayout layout, LayoutResponse result, DataViewConfigurationProperties configurationProperties)
        {
            var dataViewControl = new DataViewControl() { Layout = layout, Result = result, ConfigurationProperties = Cloner.XamlClone(configurationProperties), OwnerScreen = ownerScreen };
            // The flag is read from the original argument, but the overrides are written through
            // the new control's DataViewConfigurationProperties.
            if (!configurationProperties.PrintColors)
            {
                dataViewControl.DataViewConfigurationProperties.AlternateRowHighlightingDisabled = true;
                dataViewControl.DataViewConfigurationProperties.Background = System.Windows.Media.Brushes.White;
                dataViewControl.DataViewConfigurationProperties.Foreground = System.Windows.Media.Brushes.Black;
                dataViewControl.DataViewConfigurationProperties.GrandTotalBackground = System.Windows.Media.Brushes.Gainsboro;
                dataViewControl.DataViewConfigurationProperties.GrandTotalForeground = System.Windows.Media.Brushes.Black;
                dataViewControl.DataViewConfigurationProperties.GridBackground = System.Windows.Media.Brushes.White;
                dataViewControl.DataViewConfigurationProperties.GridForeground = System.Windows.Media.Brushes.Black;
                dataViewControl.DataViewConfigurationProperties.GroupByBackground = System.Windows.Media.Brushes.Gainsboro;
                dataViewControl.DataViewConfigurationProperties.GroupByForeground = System.Windows.Media.Brushes.Black;
                dataViewControl.DataViewConfigurationProperties.HeaderBackground = System.Windows.Media.Brushes.Gainsboro;
                dataViewControl.DataViewConfigurationProperties.HeaderForeground = System.Windows.Media.Brushes.Black;
                dataViewControl.DataViewConfigurationProperties.TotalBackground = System.Windows.Media.Brushes.White;
                dataViewControl.DataViewConfigurationProperties.TotalForeground = System.Windows.Media.Brushes.Black;
            }

            // The control is laid out only after the colours are set, so the result reflects them.
            dataViewControl.LayoutResult();
            return dataViewControl;
        }

        /// <summary>
        /// Extension on the grid control; it is true only when unbalanced hierarchies are on, a
        /// layout is present and that layout is aligned horizontally.
        /// </summary>
        public static bool HasUnbalancedHierarchies(this DXGridControl control)
        {
            return control.DataViewConfigurationProperties.UnbalancedHierarchies && control.Layout != null && control.Layout.CoreLayout.Align == AlignDirection.Horizontal;
        }
        /// <summary>
        /// Opens the suggested-values picker for a data entry cell. Cube suggestions are resolved
        /// against the server using the cell's row and column coordinates. List suggestions show a
        /// fixed list. Any other suggestion type does nothing.
        /// </summary>
        public static void OpenChooseWindow(ISimpleDataView host, BoardDataViewValue value, Block block)
        {
            SuggestedValuesType suggestedType = block.SuggestedValues.GetSuggestedValuesType();
            if (suggestedType == SuggestedValuesType.Cube)
            {
                string databaseName = host.Layout.CoreLayout.DatabaseName;
                // The wait cursor stays on through the coordinate building and the server call and
                // is reset once the response, or its absence, is known.
                MouseManager.SetWait();
                // Drill coordinates come from both the row attribute and the column attribute of
                // the clicked value, so the suggestions are narrowed to that cell's intersection.
                List<LayoutEntityByPage> coordinates = LayoutUtilities.CreateListDrillDownFrom(host.Layout.CoreLayout, host.Result, value.RowAttribute, false);
                coordinates.AddRange(LayoutUtilities.CreateListDrillDownFromColumn(host.Layout.CoreLayout, host.Result, value.ColumnAttribute));

                var newSelections = LayoutUtilities.ConvertEntitiesByPageToSelections(coordinates);
                // The current screen's filters are cloned before the coordinates are merged in, so
                // the screen's own filters stay unchanged.
                ClientFilters newFilters = Cloner.Clone(BoardContext.Current.CurrentScreen.Filters);
                ClientFilters.UpdateFilters(databaseName, newFilters, newSelections);
                DataDictionary dd = BoardContext.Current.GetDataDictionary(databaseName);
                SelectResponse response = null;
                try
                {
                    // GetFiltersBasedOn is used only when the suggested values' cube exists in the
                    // data dictionary; otherwise a plain selection is run. Any exception is
                    // swallowed and leaves response null, which ends in the "no available values"
                    // message.
                    if (dd.Cubes.Any(x => x.Name == block.SuggestedValues.BasedOnCubeName))
                        response = ServiceLocator.BoardServerService.GetFiltersBasedOn(databaseName, newFilters, block.SuggestedValues.EntityIdx, block.SuggestedValues.BasedOnCubeName, true);
                    else
                        response = BoardServerInterface.BoardServerInterface.ExecuteSelection(newFilters, databaseName, null);
                }
                catch
                {
                }

                MouseManager.SetToNull();

                if (response != null)
                {
                    UserSelection currentSelection = null;
                    // When the server returned selections for this database, they replace the
                    // local ones (only if a local entry already exists) and the current selection
                    // for the suggested entity is taken from them; otherwise it is searched in the
                    // merged local filters. Either way the first match wins.
                    if (response.ClientFilters.Selections[databaseName] != null)
                    {
                        if (newFilters.Selections[databaseName] != null)
                            newFilters.Selections[databaseName] = response.ClientFilters.Selections[databaseName];
                        foreach (UserSelection select in response.ClientFilters.Selections[databaseName])
                        {
                            if (select.EntityIdx == block.SuggestedValues.EntityIdx)
                            {
                                currentSelection = select;
                                break;
                            }
                        }
                    }
                    else if (newFilters.Selections[databaseName] != null)
                    {
                        foreach (UserSelection select in newFilters.Selections[databaseName])
                        {
                            if (select.EntityIdx == block.SuggestedValues.EntityIdx)
                            {
                                currentSelection = select;
                                break;
                            }
                        }
                    }

                    FilterParams currentFilters = null;
                    // The server-side filter parameters for the suggested entity are passed to the
                    // picker, or null when the server has none.
                    if (response.ServerFilters.Selections[databaseName] != null)
                        currentFilters = response.ServerFilters.Selections[databaseName].FirstOrDefault(tmpParams => tmpParams.EntityIdx == block.SuggestedValues.EntityIdx);

                    // Every selection for this database becomes a preselection in the picker, not
                    // only the one for the suggested entity.
                    List<UserSelection> preSelected = new List<UserSelection>();
                    if (newFilters.Selections != null && newFilters.Selections[databaseName] != null)
                    {
                        foreach (UserSelection us in newFilters.Selections[databaseName])
                            preSelected.Add(us);
                    }
                    // The picker gets one extra button, labelled with the localized "Clear", which
                    // the close handler treats as a request to empty the cell.
                    var ocw = new SelectMembersWindow(block.SuggestedValues.EntityIdx,
                        currentSelection, currentFilters,
                        databaseName, false, true, true, new List<Button> { new Button { Content = Localize.Me("Clear") } },
                        false, false, preSelected, false, false, false, true)
                    {
                        IsOfficeAddIn = false
                    };

                    BoardModalWindow window = new BoardModalWindow(ocw, ocw.ClosingButtons);
                    // Select with exactly one chosen element writes that element's Code,
                    // Description or CodeAndDesc, following the configured display, and posts the
                    // value. Any extra button writes an empty string and posts. Every other way of
                    // closing changes nothing.
                    window.WindowClosed += (sndr, e) =>
                    {
                        if (e.ClickedClosingButton == ocw.SelectButton && ocw.SingleSelectedElement != null)
                        {
                            string element;
                            if (block.SuggestedValues.EntityDisplayEnum == DisplayEnum.Code)
                                element = ocw.SingleSelectedElement.Code;
                            else if (block.SuggestedValues.EntityDisplayEnum == DisplayEnum.Desc)
                                element = ocw.SingleSelectedElement.Description;
                            else
                                element = ocw.SingleSelectedElement.CodeAndDesc;

                            value.SetUnformattedValue(block, element);
                            host.PostValueToDataEntryEngine(value);
                        }
                        else if (ocw.ExtraButtons.Contains(e.ClickedClosingButton))
                        {
                            value.SetUnformattedValue(block, string.Empty);
                            host.PostValueToDataEntryEngine(value);
                        }
                    };
                    window.ShowDialog(false);
                }
                else
                    BoardMessageBox.Show("There are no available values to choose.");
            }
            else if (suggestedType == SuggestedValuesType.List)
            {
                // The list picker posts only on OK, using the String of the chosen value.
                SuggestedValuesList valuesList = new SuggestedValuesList(block.SuggestedValues.List);
                BoardModalWindow window = new BoardModalWindow(valuesList, valuesList.ClosingButtons);
                window.WindowClosed += (sndr, e) =>
                {
                    if (e.ClickedClosingButton == valuesList.ButtonOk)
                    {
                        value.SetUnformattedValue(block, valuesList.ChoosedValue.String);
                        host.PostValueToDataEntryEngine(value);
                    }
                };
                window.ShowDialog(false);
            }
        }

        /// <summary>
        /// True as soon as any block has a column attribute in the result for which
        /// CanDoDataEntryOnBlock allows data entry for that attribute's column type. It returns
        /// false for any null argument or when no pair qualifies. The check runs for every block
        /// against every column attribute.
        /// </summary>
        public static bool CanDoDeOnLayout(Layout layout, LayoutResponse result, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis)
        {
            if (layout == null || result == null || lastLayoutAnalysis == null)
                return false;
            foreach (Block block in layout.CoreLayout.Blocks.Values)
            {
                if (result != null && result.SpreadColAttributes != null)
                    foreach (SpreadColAttribute attribute in result.SpreadColAttributes)
                    {
                        if (attribute != null && attribute.BlockID == block.ID)
                        {
                            bool canDe = DataViewAbstractControl.CanDoDataEntryOnBlock(lastLayoutAnalysis, layout.CoreLayout, block, attribute.ColumnType, true, null, null);
                            if (canDe)
                                return true;
                        }
                    }
            }
            return false;
        }

        /// <summary>
        /// Chooses the border style for the grid. Unbalanced hierarchies or a layout that allows
        /// data entry force Normal. No grid lines at all gives None. Exactly one kind of line falls
        /// through to Normal. With both kinds, the result depends on the border types of all loaded
        /// row formats.
        /// </summary>
        public static BorderType GetBorderType(Layout layout, RowFormatterSettings rowFormatterSettings, DataViewConfigurationProperties properties, bool canDoDeOnLayout)
        {
            if (properties.UnbalancedHierarchies)
                return BorderType.Normal;
            if (canDoDeOnLayout)
                return BorderType.Normal;
            else if (!properties.ShowHorizontalLines && !properties.ShowVerticalLines)
                return BorderType.None;
            else if (properties.ShowHorizontalLines && properties.ShowVerticalLines)
            {
                // Collects the border type of the default format, every group-by format and every
                // row format, each measured against the configured border.
                List<BorderType> list = new List<BorderType>();
                bool isTransparent = properties.Border.IsTransparent();
                if (!rowFormatterSettings.IsEmpty())
                {
                    if (rowFormatterSettings.DefaultRowFormat != null)
                    {
                        BorderType res = rowFormatterSettings.DefaultRowFormat.GetBorderType(properties.Border);
                        // When the configured border is transparent, a format that would draw
                        // borders like the header draws none instead.
                        if (res == BorderType.AsHeader)
                            if (isTransparent)
                                res = BorderType.None;
                        list.Add(res);
                    }
                    if (rowFormatterSettings.GroupByRowFormatter != null)
                        foreach (RowFormat rowFormat in rowFormatterSettings.GroupByRowFormatter.Values.Cast<RowFormat>())
                        {
                            BorderType res = rowFormat.GetBorderType(properties.Border);
                            if (res == BorderType.AsHeader)
                                if (isTransparent)
                                    res = BorderType.None;
                            list.Add(res);
                        }
                    if (rowFormatterSettings.RowFormatter != null)
                        foreach (RowFormat rowFormat in rowFormatterSettings.RowFormatter.Values.Cast<RowFormat>())
                        {
                            BorderType res = rowFormat.GetBorderType(properties.Border);
                            if (res == BorderType.AsHeader)
                                if (isTransparent)
                                    res = BorderType.None;
                            list.Add(res);
                        }
                }
                // With no formats to inspect, both kinds of lines mean header-style borders.
                // Otherwise a unanimous None or AsHeader wins, and any mix, for example [None,
                // AsHeader], gives Normal.
                if (list.Count == 0)
                    return BorderType.AsHeader;
                var allNone = list.All(x => x == BorderType.None);
                var allAsHeader = list.All(x => x == BorderType.AsHeader);

                if (allNone)
                    return BorderType.None;
                else if (allAsHeader)
                    return BorderType.AsHeader;
            }
            return BorderType.Normal;
        }

        /// <summary>
        /// New rows are allowed only on a DataViewLayout that permits inserts, has no column
        /// entities and is fully flattened (FlattenGroups with level 0). Then every column
        /// attribute whose block is found must pass: a File column or a block whose analysis is
        /// Logic refuses, and a visible block must allow data entry and be an InfocubeBlock. Hidden
        /// blocks skip the last two checks.
        /// </summary>
        public static bool AllowAddNewRow(Layout layout, LayoutResponse result, DataViewConfigurationProperties properties, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis)
        {
            if (layout != null && ((DataViewLayout)layout).AllowInsertNewRows && layout.CoreLayout.ByColIdx.Count == 0 && properties.FlattenGroups && properties.FlattenLevel == 0)
            {
                foreach (SpreadColAttribute attribute in result.SpreadColAttributes)
                {
                    if (attribute != null && layout.CoreLayout.GetBlockByID(attribute.BlockID) != null)
                    {
                        Block block = layout.CoreLayout.GetBlockByID(attribute.BlockID);
                        if (attribute.ColumnType == ColumnTypeEnum.File)
                            return false;
                        else if (lastLayoutAnalysis[block.ID] != null && lastLayoutAnalysis[block.ID].Logic)
                            return false;
                        else if (!block.Hidden)
                        {
                            if (!DataViewAbstractControl.CanDoDataEntryOnBlock(lastLayoutAnalysis, layout.CoreLayout, block, attribute.ColumnType, false, null, null))
                                return false;
                            else if (!(block is InfocubeBlock))
                                return false;
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks an element for one cell of a row being inserted. The selection is restricted by
        /// the owner screen's filters, any active tuners and the elements already chosen in this
        /// row for entities above the cell's entity. The chosen element is then stored on the cell.
        /// Nothing happens when the entity is unknown to the dictionary or the owner screen is not
        /// in the current capsule.
        /// </summary>
        public static void ClickOnInsertBlock(DataViewLayout layout, IATOContainer atoContainer, Guid ownerScreen, NewRowValue v, List<NewRowValue> row)
        {
            CoreLayout coreLayout = layout.CoreLayout;
            DataDictionary dd = BoardContext.Current.GetDataDictionary(coreLayout.DatabaseName);
            if (dd.Entities.ContainsKey(v.EntityIdx) && BoardContext.Current.CurrentCapsule.Screens.ContainsKey(ownerScreen))
            {
                MouseManager.SetWait();
                // Position of the cell's entity on the row axis. If the entity is not on that axis
                // this is -1, no position is below it, and no row values are added as selections.
                int levelOfRow = coreLayout.ByRowIdx.IndexOf(v.EntityIdx);
                SortedDictionary<int, List<int>> userSelections = new SortedDictionary<int, List<int>>();
                foreach (NewRowValue newRowValue in row)
                {
                    // Only Element values with a positive entity index on an outer row level
                    // count, and repeated elements are added once. Example: row axis [5, 8, 9] and
                    // a cell for entity 9 give level 2, so the elements already chosen for 5 and 8
                    // become selections.
                    if (newRowValue != null && newRowValue.UnformattedValue is Element && newRowValue.EntityIdx > 0 && coreLayout.ByRowIdx.IndexOf(newRowValue.EntityIdx) < levelOfRow)
                    {
                        Element element = (Element)newRowValue.UnformattedValue;
                        if (!userSelections.ContainsKey(newRowValue.EntityIdx))
                            userSelections.Add(newRowValue.EntityIdx, new List<int>());
                        if (!userSelections[newRowValue.EntityIdx].Contains(element.Idx))
                            userSelections[newRowValue.EntityIdx].Add(element.Idx);
                    }
                }
                // The owner screen's filters are cloned, so that screen is not changed by the
                // merge below.
                ClientFilters newFilters = Cloner.Clone(BoardContext.Current.CurrentCapsule.Screens[ownerScreen].Filters);
                // Set tuners with a selected entity are added as pages only while the container is
                // active.
                if (atoContainer != null && atoContainer.IsActive)
                {
                    var tunerElements = new List<TunerElement>();
                    tunerElements.AddRange(atoContainer.Tuners.Where(tuner => tuner.IsSet && tuner.SelectedEntity != null)
                                            .Select(tuner => new TunerElement(tuner.DataBaseName, tuner.SelectedEntity, tuner.SelectedElement)));
                    ClientFilters.ConvertTunersIntoPages(newFilters, tunerElements);
                }

                // Pages are turned into selects before the row's own selections are merged, so
                // tuner values and outer-level values both restrict the query.
                newFilters = newFilters.ConvertPagesIntoSelects(newFilters);
                ClientFilters.UpdateFilters(coreLayout.DatabaseName, newFilters, userSelections);
                
                SelectResponse response = null;
                try
                {
                    // InsertRowBasedOn maps an entity index to a cube name. That cube is used only
                    // if the dictionary knows it; otherwise a plain selection is run. Exceptions
                    // are swallowed, leaving response null.
                    IntStringHashtable newRowId = layout.InsertRowBasedOn;
                    if (newRowId.ContainsKey(v.EntityIdx) && dd.Cubes.Any(x => x.Name == newRowId[v.EntityIdx]))
                        response = ServiceLocator.BoardServerService.GetFiltersBasedOn(coreLayout.DatabaseName, newFilters, v.EntityIdx, newRowId[v.EntityIdx], true);
                    else
                        response = BoardServerInterface.BoardServerInterface.ExecuteSelection(newFilters, coreLayout.DatabaseName, null);
                }
                catch
                {
                }

                MouseManager.SetToNull();
                if (response != null)
                {
                    UserSelection currentSelection = null;
                    // The current selection for the cell's entity is resolved the same way as in
                    // the suggested-values picker: the server's selections when present, otherwise
                    // the merged local ones.
                    if (response.ClientFilters.Selections[coreLayout.DatabaseName] != null)
                    {
                        if (newFilters.Selections[coreLayout.DatabaseName] != null)
                            newFilters.Selections[coreLayout.DatabaseName] = response.ClientFilters.Selections[coreLayout.DatabaseName];
                        foreach (UserSelection select in response.ClientFilters.Selections[coreLayout.DatabaseName])
                        {
                            if (select.EntityIdx == v.EntityIdx)
                            {
                                currentSelection = select;
                                break;
                            }
                        }
                    }
                    else if (newFilters.Selections[coreLayout.DatabaseName] != null)
                    {
                        foreach (UserSelection select in newFilters.Selections[coreLayout.DatabaseName])
                        {
                            if (select.EntityIdx == v.EntityIdx)
                            {
                                currentSelection = select;
                                break;
                            }
                        }
                    }

                    FilterParams currentFilters = null;
                    if (response.ServerFilters.Selections[coreLayout.DatabaseName] != null)
                        currentFilters = response.ServerFilters.Selections[coreLayout.DatabaseName].FirstOrDefault(tmpParams => tmpParams.EntityIdx == v.EntityIdx);

                    List<UserSelection> preSelected = new List<UserSelection>();
                    if (newFilters.Selections != null && newFilters.Selections[coreLayout.DatabaseName] != null)
                    {
                        foreach (UserSelection us in newFilters.Selections[coreLayout.DatabaseName])
                            preSelected.Add(us);
                    }

                    // Same picker as for suggested values, but with no extra buttons, so it has no
                    // way to clear the cell.
                    var ocw = new SelectMembersWindow(v.EntityIdx,
                        currentSelection, currentFilters,
                        coreLayout.DatabaseName, false, true, true, null,
                        false, false, preSelected, false, false, false, true)
                    {
                        IsOfficeAddIn = false
                    };

                    BoardModalWindow window = new BoardModalWindow(ocw, ocw.ClosingButtons);
                    // The element object itself, not its text, is stored in the cell, and a
                    // property change is raised so bound views refresh. Nothing is posted to the
                    // data entry engine here.
                    window.WindowClosed += (sndr, e) =>
                    {
                        if (e.ClickedClosingButton == ocw.SelectButton && ocw.SingleSelectedElement != null)
                        {
                            v.UnformattedValue = ocw.SingleSelectedElement;
                            v.OnPropertyChanged("UnformattedValue");
                        }
                    };
                    window.ShowDialog(false);
                }
                else
                    BoardMessageBox.Show("There are no available values to choose.");
            }
        }

        /// <summary>
        /// Opens a data entry view for one block. The layout and result are cloned on a background
        /// worker and the dialog works on those copies. It returns without doing anything when the
        /// block is not in the layout or there is no result.
        /// </summary>
        public static void OpenDEView(Guid blockId, DEGroupByWrapper myGroup, Layout layout, LayoutResponse result, DataViewConfigurationProperties properties, Guid ownerScreen, IATOContainer atoContainer)
        {
            Block block = layout.CoreLayout.GetBlockByID(blockId);
            if (block == null || result == null)
                return;
            LayoutResponse clonedResults = null;
            Layout deLayout = null;
            
            BoardBackgroundWorker<object, LayoutResponse> bw = new BoardBackgroundWorker<object, LayoutResponse>();
            // The clones are written to captured locals that the completion handler reads; a
            // missing clone makes that handler return without opening anything.
            bw.DoWork += (object sender, DoWorkEventArgs<object, LayoutResponse> e) =>
            {
                deLayout = Cloner.Clone(layout);
                clonedResults = Cloner.Clone(result);
            };
            bw.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs<LayoutResponse> e) =>
            {
                // The wait cursor set before the worker started is cleared in both the completion
                // and the failure handlers.
                MouseManager.SetToNull();
                if (clonedResults == null || deLayout == null)
                    return;
                DXDataEntryControl dataEntryControl = new DXDataEntryControl(deLayout, block, clonedResults, properties, ownerScreen, myGroup, atoContainer);
                Button[] buttons = new Button[] { dataEntryControl.Close };
                var window = new BoardModalWindow(dataEntryControl, buttons)
                {
                    Title = Localize.Me("Data entry view")
                };
                window.ShowDialog(100, 100, 0, 0, true, false, true);
            };
            bw.RunWorkerFailed += (object sender, RunWorkerCompletedEventArgs<LayoutResponse> e) =>
            {
                MouseManager.SetToNull();
                // A failure that carries an error is rethrown, so the message box below is shown
                // only for a failure without one.
                if (e != null && e.Error != null)
                    throw e.Error;
                BoardMessageBox.Show("Cannot open data entry view.", "Server error", MessageBoxButton.OK, MessageBoxImage.Hand);
            };
            MouseManager.SetWait();
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Opens an editor that matches the column type: a calendar for dates, a text editor for
        /// text (only when the block is found), the host's binary editor for files, and a
        /// calculator for every other type except Logic, which gets nothing. The dialog editors all
        /// finish through EditorClosed. A null value is ignored.
        /// </summary>
        public static void OpenDataEntryHelper(IToolTipHost host, BoardDataViewValue value, bool insertNewRow)
        {
            if (value == null)
                return;
            if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.Date)
            {
                BoardCalendar boardCalendar = new BoardCalendar(value, value.FormattedValue);
                BoardModalWindow window = new BoardModalWindow(boardCalendar, new Button[] { boardCalendar.OKButton, boardCalendar.CancelButton, })
                {
                    Title = Localize.Me("Calendar"),
                };
                window.WindowClosed += (o, args) => EditorClosed(args, host, insertNewRow);
                window.ShowDialog();
            }
            else if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.Text)
            {
                Block b = host.Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
                if (b != null)
                {
                    // The editor's editable flag comes from DataViewUtils.CellIsEditable, given
                    // the negated data-entry check for this block and whether the host has locked
                    // totals for it.
                    TextEditor textEditor = new TextEditor(value, value.FormattedValue, DataViewUtils.CellIsEditable(value, host.Layout.CoreLayout, !DataViewAbstractControl.CanDoDataEntryOnBlock(host.LastLayoutAnalysis, host.Layout.CoreLayout, b, value.ColumnAttribute.ColumnType, false, null, null), false, host.LastLayoutAnalysis, host.Table, host.HasLockedTotals(b.ID), false));
                    BoardModalWindow window = new BoardModalWindow(textEditor, new Button[] { textEditor.OKButton, textEditor.CancelButton, })
                    {
                        Title = Localize.Me("Text Editor"),
                    };
                    window.WindowClosed += (o, args) => EditorClosed(args, host, insertNewRow);
                    window.ShowDialog(375d, 250d, true);
                }
            }
            else if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.File)
            {
                host.EditBinaryCell(value);
            }
            else if (value.ColumnAttribute.ColumnType != ColumnTypeEnum.Logic)
            {
                Calculator calc = new Calculator(value, value.FormattedValue);
                BoardModalWindow window = new BoardModalWindow(calc, new Button[] { calc.OKButton, calc.CancelButton, })
                {
                    Title = Localize.Me("Calculator"),
                };
                window.WindowClosed += (o, args) => EditorClosed(args, host, insertNewRow);
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Applies an editor's result only when OK was clicked and the edited value has a column
        /// attribute whose block is still in the layout. The value is then set on the cell, but it
        /// is posted to the data entry engine only when the edit is not part of inserting a new
        /// row. The dialog content is cast to IDataEntryHelper, so content of any other type raises
        /// an InvalidCastException.
        /// </summary>
        private static void EditorClosed(DialogCloseEventArgs e, IToolTipHost host, bool insertNewRow)
        {
            IDataEntryHelper dialog = (IDataEntryHelper)e.DialogContent;
            if (dialog.OKButton == e.ClickedClosingButton && dialog.EditedValue != null && dialog.EditedValue.ColumnAttribute != null)
            {
                Block b = host.Layout.CoreLayout.GetBlockByID(dialog.EditedValue.ColumnAttribute.BlockID);
                if (b != null)
                {
                    dialog.EditedValue.SetUnformattedValue(b, dialog.Value);
                    if (!insertNewRow)
                        host.PostValueToDataEntryEngine(dialog.EditedValue);
                }
            }
        }
    }
}
