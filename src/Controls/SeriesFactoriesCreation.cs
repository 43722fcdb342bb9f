/*
 * Creates one series factory per value column, or per table row in the inverse layout. It picks a
 * waterfall or categorical factory from each series' attribute type and removes that series' saved
 * colors from the color manager before the factory is built. Series attributes are looked up by a
 * key built from the page entities and are created with defaults and stored on first use. The
 * point id functions give the keys under which point colors are saved, and a palette enum is
 * mapped to Telerik palettes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BoardProcedures;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUILibrary;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public static class SeriesFactoriesCreation
    {
        public static List<IBoardSeriesFactory> CreateCategoricalFactories(List<int> colsToMap, IBoardTable<IBoardDataViewValue> adapter, Func<int, int, SeriesAttributes> attributeGetter, WaterfallModeType mode, bool isSingleBlockView, ChartColorManager colorManager)
        {
            var series = new List<IBoardSeriesFactory>();
            // colsToMap[0] is the category column, so with fewer than two columns there is no
            // value column to chart.
            if (colsToMap.Count < 2)
                return series; //no data contained in values
            for (int i = 1; i < colsToMap.Count; i++)
            {
                var col = colsToMap[i];
                string title = adapter.GetColumnTitle(col);
                if (isSingleBlockView)
                {
                    string[] splitList = title.Split('\n');
                    // A title with exactly one line break keeps only its second line, so
                    // "Region\nSales" becomes "Sales"; other titles stay unchanged.
                    if (splitList.Length == 2)
                    {
                        title = splitList[1];
                    }
                }
                var attribute = attributeGetter(0, col);
                // Excluded before the factory is built, so the new series' own DefaultColor cannot
                // be a color this series has already saved.
                colorManager.ExcludeUsedColors(attribute);

                if (attribute.Type == SeriesTypes.Waterfall)
                {
                    series.Add(WaterfallSerieFactory.Create(0, i, title, attribute, mode, colorManager));
                }
                else
                {
                    series.Add(CategoricalSerieFactory.Create(0, i, title, attribute, GetPointIdFromDataviewValue, colorManager));
                }
            }
            return series;
        }

        public static List<IBoardSeriesFactory> CreateCategoricalFactoriesInverse(int rowFrom, int rowTo, int firstLabelColumnPosition,  IBoardTable<IBoardDataViewValue> adapter, Func<int, int, SeriesAttributes> attributeGetter, WaterfallModeType mode, ChartColorManager colorManager)
        {
            var series = new List<IBoardSeriesFactory>();
            // One series per row in the half-open range rowFrom to rowTo; its values come from
            // position row + 1 and its title from the row's label cell.
            for (int row = rowFrom; row < rowTo; row++)
            {
                var attribute = attributeGetter(row, 0);
                colorManager.ExcludeUsedColors(attribute);

                if (attribute.Type == SeriesTypes.Waterfall)
                {
                    series.Add(WaterfallSerieFactory.Create(0, row + 1, adapter.GetCell(row, firstLabelColumnPosition).GetFormattedValue(), attribute, mode, colorManager));
                }
                else
                {
                    series.Add(CategoricalSerieFactory.Create(0, row + 1, adapter.GetCell(row, firstLabelColumnPosition).GetFormattedValue(), attribute, GetPointIdFromDataviewValueInverse, colorManager));
                }
            }
            return series;
        }

        public static string GetUniqueStringFromEntitiesByPage(List<LayoutEntityByPage> entities)
        {
            string uniqueString = string.Empty;
            // Example: entities with indexes (2,5) and (3,0) give "2-5-3-0-", trailing dash
            // included.
            entities.ForEach(entity => uniqueString += entity.EntityIdx + "-" + entity.CurrentElementIdx + "-");
            return uniqueString;
        }

        public static SeriesAttributes GetExistingOrDefaultAttribute(Guid blockId, bool customAttributes, List<LayoutEntityByPage> entities, NewChartConfigurationProperties newChartConfigurationProperties)
        {
            string plainUniqueString = SeriesFactoriesCreation.GetUniqueStringFromEntitiesByPage(entities);
            string modifiedUniqueString = blockId + plainUniqueString;
            // With customAttributes the key is prefixed with the block id, so each block keeps its
            // own attributes; otherwise blocks with the same entity layout share one set.
            return GetExistingOrCreate(newChartConfigurationProperties, customAttributes ? modifiedUniqueString : plainUniqueString);
        }

        internal static List<int> GetColumnsToMap(IBoardTable<IBoardDataViewValue> adapter, Guid selectedValueBlockId)
        {
            var entityColumnDictionary = new Dictionary<Guid, List<int>>();
            // Groups columns by the block id of their first-row cell and keeps each group in
            // ascending column order. The result is the selected block's columns, or null when
            // that block has none.
            for (int col = 0; col < adapter.Columns; col++)
            {
                var entityId = adapter.GetCell(0, col).GetBlockID();
                if (entityColumnDictionary.ContainsKey(entityId))
                {
                    entityColumnDictionary[entityId].Add(col);
                }
                else
                {
                    entityColumnDictionary.Add(entityId, new List<int> { col });
                }
            }
            return entityColumnDictionary.ContainsKey(selectedValueBlockId) ? entityColumnDictionary[selectedValueBlockId] : null;
        }

        public static string GetPointIdFromDataviewValue(BoardDataPoint dataPoint)
        {
            var dataviewValue = dataPoint.GetDataViewValue() as BoardDataViewValue;
            if (dataviewValue == null)
            {
                return string.Empty;
            }
            // Points are keyed by the row entity and element, as "EntityIdx-ElementIdx". Points
            // whose value is not a BoardDataViewValue all share the empty key.
            return dataviewValue.RowAttribute.EntityIdx + "-" + dataviewValue.RowAttribute.ElementIdx;
        }

        public static string GetPointIdFromDataviewValueInverse(BoardDataPoint dataPoint)
        {
            var dataviewValue = dataPoint.GetDataViewValue() as BoardDataViewValue;
            if (dataviewValue == null)
            {
                return string.Empty;
            }
            // The inverse layout keys points by block id plus the column entity and element,
            // because its series run along rows.
            return dataviewValue.GetBlockID() + "-" + dataviewValue.ColumnAttribute.EntityIdx + "-" + dataviewValue.ColumnAttribute.ElementIdx;
        }
        
        private static SeriesAttributes CreateNewSeriesAttributes(NewChartConfigurationProperties configurationProperties, string uniqueId)
        {
            // New attributes take their type, combine mode, label and marker settings from the
            // chart configuration, start closed and have an empty color dictionary.
            return new SeriesAttributes
            {
                ID = uniqueId,
                Type = configurationProperties.DefaultSeriesType,
                CombineMode = (int)configurationProperties.DefaultCombineMode,
                IsClosed = true,
                Colors = new Dictionary<string, string>(),
                ShowLabels = configurationProperties.ShowAllMarkersValue,
                MarkerType = configurationProperties.MarkerType
            };
        }

        private static SeriesAttributes GetExistingOrCreate(NewChartConfigurationProperties configurationProperties, string uniqueId)
        {
            var dictionary = configurationProperties.AttributesDictionary;
            SeriesAttributes seriesAttribute;
            if (dictionary.ContainsKey(uniqueId))
                seriesAttribute = dictionary[uniqueId];
            else
            {
                seriesAttribute = CreateNewSeriesAttributes(configurationProperties, uniqueId);
                // Stored under its key, so later lookups return this same instance and colors
                // written into it persist.
                dictionary.Add(uniqueId, seriesAttribute);
            }
            return seriesAttribute;
        }

        public static Telerik.Windows.Controls.ChartView.ChartPalette GetCurrentPalette(ChartPaletteTypes type)
        {
            // Each palette enum value maps to one Telerik palette, for example Palette2010 to
            // Arctic; any unlisted value falls back to Windows8, the same as PaletteWindows8.
            switch (type)
            {
                case ChartPaletteTypes.Palette2010:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Arctic;
                case ChartPaletteTypes.Palette2010_Orange:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Autumn;
                case ChartPaletteTypes.Palette2010_Blue:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Cold;
                case ChartPaletteTypes.Palette2010_Magenta:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Flower;
                case ChartPaletteTypes.Palette2010_Green:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Forest;
                case ChartPaletteTypes.Palette2010_Graphit:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Grayscale;
                case ChartPaletteTypes.Palette2010_Brown:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Ground;
                case ChartPaletteTypes.Palette2010_Purple:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Lilac;
                case ChartPaletteTypes.PaletteNatural:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Natural;
                case ChartPaletteTypes.PaletteOffice2013:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Office2013;
                case ChartPaletteTypes.PalettePastel:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Pastel;
                case ChartPaletteTypes.PaletteRainbow:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Rainbow;
                case ChartPaletteTypes.PaletteSpring:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Spring;
                case ChartPaletteTypes.PaletteSummer:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Summer;
                case ChartPaletteTypes.PaletteWarm:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Warm;
                case ChartPaletteTypes.PaletteWindows8:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Windows8;
                default:
                    return Telerik.Windows.Controls.ChartView.ChartPalettes.Windows8;
            }
        }
    }
}
