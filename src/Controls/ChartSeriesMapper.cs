/*
 * Turns a layout query result into chart series by building a DataTable of BoardDataViewValue
 * cells and then choosing one of two mappings. Layouts with row blocks and a single chart block
 * get one series per data row, and every other layout gets one series per charted block, read from
 * the table's last row. Afterwards ParseLayoutResponse sets each series' Y axis and
 * ChartRefreshSeriesColor applies stored or alert-based colours. Series type, axis and colour
 * lookups try the series Name first and then its Label, and a hit on the Label re-keys the shared
 * ChartConfigurationProperties dictionary to the Name. The drill helpers read the
 * BoardDataViewValue stored in a point's ExtraParameters to build selections.
 */
using Infragistics.Windows.Chart;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Media;
using BoardEntities = BoardSharedStructures;
using BoardUtils = BoardUtilities;

namespace BoardToolbox.Controls
{
   public static class ChartSeriesMapper
   {
      #region PARSE FUNCTIONS
      /// <summary>
      /// Appends the new series to seriesCollection and never clears it, then recolours the whole
      /// collection. axisXCharCounter is passed by ref so the chosen fill method can add up the
      /// length of every X-axis label it creates.
      /// </summary>
      public static void ParseLayoutResponse(BoardEntities.ChartLayout layout, BoardEntities.LayoutResponse result, ChartConfigurationProperties chartConfigurationProperties, ref int axisXCharCounter, Collection<Series> seriesCollection)
      {
         var dataBuilder = new DefaultDataTableBuilder();
         var dataDictionary = dataBuilder.BuildDataStructure(null, layout.CoreLayout, result);

         // A result with no rows cannot be charted. Both fill paths index table.Rows, and the
         // single-row path reads the last row, so an empty table would fail there instead.
         if (dataDictionary.Rows.Count == 0)
            throw new Exception("This layout is empty");
         // More than 800 table columns is refused before any series work starts.
         if (dataDictionary.Columns.Count > 800)
            throw new Exception("The chart is not visible because there are too many elements in Axis X.");

         // A non-empty ByRowIdx means the layout has row blocks. FillMultiRowsLayout still hands
         // over to FillSingleRowLayout when more than one chart block is selected.
         var newSeriesCollection = (layout.CoreLayout.ByRowIdx.Count > 0) ? 
            FillMultiRowsLayout(layout, chartConfigurationProperties, ref axisXCharCounter, dataDictionary) : 
            FillSingleRowLayout(layout, chartConfigurationProperties, ref axisXCharCounter, dataDictionary);
         foreach (Series series in newSeriesCollection)
         {

            // Area series hide trailing zeros by marking them as null values. For example, values
            // [5, 0, 3, 0, 0] become [5, 0, 3, null, null]. The loop stops at j > 0, so the first
            // point is never nulled, even if every value is zero.
            if (series.ChartType == ChartType.Area)
            {
               for (int j = series.DataPoints.Count - 1; j > 0; j--)
               {
                  if (series.DataPoints[j].Value != 0)
                     break;
                  series.DataPoints[j].NullValue = true;
               }
            }


            // An axis stored under the series Label is moved to a key under the Name. This changes
            // the caller's configuration, so later lookups match by Name even if the label is
            // later localised differently.
            if (chartConfigurationProperties.SeriesAxisY.ContainsKey(series.Name))
               series.AxisY = chartConfigurationProperties.SeriesAxisY[series.Name];
            else if (chartConfigurationProperties.SeriesAxisY.ContainsKey(series.Label))
            {
               string seriesAxis = chartConfigurationProperties.SeriesAxisY[series.Label];
               chartConfigurationProperties.SeriesAxisY.Remove(series.Label);
               chartConfigurationProperties.SeriesAxisY.Add(series.Name, seriesAxis);
               series.AxisY = seriesAxis;
            }
            else
               series.AxisY = "PrimaryAxisY";
            seriesCollection.Add(series);
         }
         // Colours run after all series are added, so alert fills read the final point values,
         // including the nulled Area tails.
         ChartRefreshSeriesColor(layout, chartConfigurationProperties, seriesCollection);
      }
      #endregion

      #region MULTY ROWS / SINGLE ROW
      // Retorna uma serie para cada linha da tag de entrada. 
      private static IEnumerable<Series> FillMultiRowsLayout(BoardEntities.ChartLayout layout, ChartConfigurationProperties chartConfigurationProperties, ref int axisXCharCounter, System.Data.DataTable table)
      {
         // Keyed by the row element index. ElementIdx must be unique across ldv rows, since
         // Dictionary.Add throws on a repeated key.
         Dictionary<int, Series> series = new Dictionary<int, Series>();

         // With several chart blocks each block is treated as one row, so the single-row mapping
         // is used instead.
         if (layout.ChartBlocks.Count > 1)// Quando se trata de varios bloques e como se fosse uma row de cada Bloco
            return FillSingleRowLayout(layout, chartConfigurationProperties, ref axisXCharCounter, table);

         // Only columns of the first chart block produce points in this mode. The block ID is also
         // stored on each series as ExtraParameters.
         Guid selectedBlock = layout.ChartBlocks[0].ID;

         for (var i = 0; i < table.Rows.Count; i++)
         {
            #region Series Loop
            var serie = new Series { ExtraParameters = selectedBlock };
            // Column 0 of each row carries the row attribute that decides whether the row becomes
            // a series. Only ldv rows do.
            BoardEntities.BoardDataViewValue val = (BoardEntities.BoardDataViewValue)table.Rows[i][0];
            if (val.RowAttribute != null && val.RowAttribute.LTVGtype == BoardEntities.LTVGenum.ldv)
            {
               serie.Name = "a" + val.RowAttribute.ElementIdx;
               // The series type is looked up by Name, then by Label. A Label hit re-keys the
               // SeriesType entry to the Name, the same way as the axis migration.
               serie.Label = BoardUtils.Globalization.Localize.CapsuleWithCheckDesignMode(val.RowAttribute.ElementDescription);

               // check if there is any type specified for this serie and assign it. If no, use the default chart type
               if (chartConfigurationProperties.SeriesType.ContainsKey(serie.Name))
                  serie.ChartType = chartConfigurationProperties.SeriesType[serie.Name];
               else if (chartConfigurationProperties.SeriesType.ContainsKey(serie.Label))
               {
                  ChartType seriesType = chartConfigurationProperties.SeriesType[serie.Label];
                  chartConfigurationProperties.SeriesType.Remove(serie.Label);
                  chartConfigurationProperties.SeriesType.Add(serie.Name, seriesType);
                  serie.ChartType = seriesType;
               }
               else
                  serie.ChartType = chartConfigurationProperties.ChartType;

               series.Add(val.RowAttribute.ElementIdx, serie);
            }
         }
         #endregion

         #region Points Loop
         var columnsCount = table.Columns.Count;
         for (var i = 0; i < table.Rows.Count; i++)
         {
            for (var j = 0; j < columnsCount; j++)
            {
               var el = (BoardEntities.BoardDataViewValue)table.Rows[i][j];
               // A cell becomes a point only if its column is an ldv element column that is not a
               // caption column and its row is not an lbGrDv row. The series lookup further down
               // assumes that row produced a series in the first loop.
               if (el.ColumnAttribute != null && el.ColumnAttribute.LTVGtype == BoardEntities.LTVGenum.ldv &&
                  el.RowAttribute != null && el.RowAttribute.LTVGtype != BoardEntities.LTVGenum.lbGrDv &&
                  el.ColumnAttribute.ColumnType != BoardEntities.ColumnTypeEnum.CaptionColumns)
               {
                  double valOut;
                  // double.TryParse leaves valOut at 0 whenever parsing fails, so a blank or
                  // unparseable FormattedValue gives a zero-valued point.
                  if (!double.TryParse(el.FormattedValue, out valOut) && string.IsNullOrEmpty(el.FormattedValue.Trim()))
                     valOut = 0;

                  var activeBlockId = el.ColumnAttribute.BlockID;
                  // Columns from any other block are skipped, so each series holds only the
                  // selected block's columns.
                  if (selectedBlock == activeBlockId)
                  {
                     var point = new DataPoint { Label = el.ColumnAttribute.ElementDescription };
                     if (el.ColumnAttribute.ElementDescription != null)
                        axisXCharCounter += el.ColumnAttribute.ElementDescription.Length;

                     // The source cell is kept on the point so GetDataPointSelection can later
                     // find its entity and element for drilling.
                     point.ExtraParameters = el;
                     point.Value = valOut;
                     var block = layout.CoreLayout.GetBlockByID(activeBlockId);
                     if (block != null)
                     {
                        var formatNegativeNumbersWithParentheses = false;
                        // The negative-number style comes from the block's format for this row's
                        // LTVG type. Without a BlockFormat it stays off. The tooltip also applies
                        // the block's decimal digits and hide-zeros setting.
                        if (block.BlockFormat != null && el.RowAttribute != null)
                        {
                           var cellFormat = block.BlockFormat.GetBasedOnType(el.RowAttribute.LTVGtype);
                           formatNegativeNumbersWithParentheses = cellFormat.FormatNegativeNumbersWithParentheses;
                        }

                        point.ToolTip = BoardEntities.BoardDataViewValue.FormatNumericCell(el.ColumnAttribute, valOut, block.DecDigits, block.HideZeros, formatNegativeNumbersWithParentheses);
                     }

                     //Adiciona os pontos nas series correspondentes
                     if (series[el.RowAttribute.ElementIdx].ChartType == ChartType.Pie ||
                         series[el.RowAttribute.ElementIdx].ChartType == ChartType.Stock ||
                         series[el.RowAttribute.ElementIdx].ChartType == ChartType.Renko ||
                         series[el.RowAttribute.ElementIdx].ChartType == ChartType.FunnelChent ||
                         series[el.RowAttribute.ElementIdx].ChartType == ChartType.PositiveNegative)
                        series[el.RowAttribute.ElementIdx].DataPoints.Insert(0, point);
                     else
                        series[el.RowAttribute.ElementIdx].DataPoints.Add(point);
                  }
               }

            }
         }
         #endregion

         // The series list follows table row order, but it is reversed when the chart-wide
         // ChartType is one of the front-inserting types. The per-series type is not used for this
         // ordering.
         var mySeriesList = new List<Series>();
         for (var i = 0; i < table.Rows.Count; i++)
         {
            BoardEntities.BoardDataViewValue val = (BoardEntities.BoardDataViewValue)table.Rows[i][0];
            if (val.RowAttribute != null && val.RowAttribute.LTVGtype == BoardEntities.LTVGenum.ldv)
            {
               if (chartConfigurationProperties.ChartType == ChartType.Pie ||
               chartConfigurationProperties.ChartType == ChartType.Stock ||
               chartConfigurationProperties.ChartType == ChartType.Renko ||
               chartConfigurationProperties.ChartType == ChartType.FunnelChent ||
               chartConfigurationProperties.ChartType == ChartType.PositiveNegative)
                  mySeriesList.Insert(0, series[val.RowAttribute.ElementIdx]);
               else
                  mySeriesList.Add(series[val.RowAttribute.ElementIdx]);
            }
         }

         return mySeriesList;
      }

      // Single Row: Retorna uma série para cada bloco selecionado no gráfico.
      private static IEnumerable<Series> FillSingleRowLayout(BoardEntities.ChartLayout layout, ChartConfigurationProperties chartConfigurationProperties, ref int axisXCharCounter, DataTable table)
      {

         // Create the series structure
         var series = new Dictionary<Guid, Series>();
         // Dictionary que irá guardar os pontos por ordem
         var pointsByRow = new Dictionary<Guid, List<DataPoint>>();
         // A series is made only for layout blocks that are also chart blocks. pointsByRow gets a
         // matching list that keeps points in table order whatever the series type, which the sort
         // step needs.
         foreach (Guid blockID in layout.CoreLayout.Blocks.Keys)
            if (layout.ChartBlocks.Any(b => b.ID == blockID))
            {
               // The name is "a" followed by the block GUID without hyphens. The same string, not
               // the Guid, goes into ExtraParameters. This differs from the multi-row mode, which
               // stores the block ID there.
               var serie = new Series { Name = "a" + blockID.ToString().Replace("-", string.Empty) };
               serie.ExtraParameters = serie.Name;
               serie.Label = BoardUtils.Globalization.Localize.CapsuleWithCheckDesignMode(layout.CoreLayout.Blocks[blockID].Label);

               // check if there is any type specified for this serie and assign it. If no, use the default chart type
               if (chartConfigurationProperties.SeriesType.ContainsKey(serie.Name))
                  serie.ChartType = chartConfigurationProperties.SeriesType[serie.Name];
               else if (chartConfigurationProperties.SeriesType.ContainsKey(serie.Label))
               {
                  // A type stored under the block label is moved to a key under the series Name
                  // before being applied.
                  ChartType seriesType = chartConfigurationProperties.SeriesType[serie.Label];
                  chartConfigurationProperties.SeriesType.Remove(serie.Label);
                  chartConfigurationProperties.SeriesType.Add(serie.Name, seriesType);
                  serie.ChartType = seriesType;
               }
               else
                  serie.ChartType = chartConfigurationProperties.ChartType;

               series.Add(blockID, serie);

               pointsByRow.Add(blockID, new List<DataPoint>());

            }

         // Retorna a BoardLine do objecto nula
         var nullRow = table.Rows.Count - 1;

         // Add points to each serie
         var seriesHashSet = layout.ChartBlocks.Select(b => b.ID).ToList();
         // Only the table's last row is read. Each qualifying column becomes one point in the
         // series of the block that owns that column.
         for (var i = 0; i < table.Columns.Count; i++)
         {
            BoardEntities.BoardDataViewValue val = (BoardEntities.BoardDataViewValue)table.Rows[nullRow][i];
            // Columns always return Element Column Values
            if (val.ColumnAttribute != null && val.ColumnAttribute.LTVGtype == BoardEntities.LTVGenum.ldv &&
             val.RowAttribute != null && val.ColumnAttribute.ColumnType != BoardEntities.ColumnTypeEnum.CaptionColumns)
            {
               double valOut;
               // A failed parse leaves valOut at 0, as in the multi-row mapping.
               if (!double.TryParse(val.FormattedValue, out valOut) && string.IsNullOrEmpty(val.FormattedValue.Trim()))
                  valOut = 0;

               // Get Serie correspondent to the current Column
               var activeBlockId = val.ColumnAttribute.BlockID;
               // Columns of blocks that are not charted are skipped.
               if (series.ContainsKey(activeBlockId))
               {
                  // The trimmed description is the point label. Labels are how points of different
                  // series are matched to the same X category below.
                  var point = new DataPoint { Label = (val.ColumnAttribute.ElementDescription ?? string.Empty).Trim() };

                  if (val.ColumnAttribute.ElementDescription != null)
                     axisXCharCounter += val.ColumnAttribute.ElementDescription.Length;

                  point.ExtraParameters = val;
                  point.Value = valOut;
                  var block = layout.CoreLayout.GetBlockByID(activeBlockId);
                  if (block != null)
                  {
                     var formatNegativeNumbersWithParentheses = false;
                     if (block.BlockFormat != null && val.RowAttribute != null)
                     {
                        var cellFormat = block.BlockFormat.GetBasedOnType(val.RowAttribute.LTVGtype);
                        formatNegativeNumbersWithParentheses = cellFormat.FormatNegativeNumbersWithParentheses;
                     }

                     point.ToolTip = BoardEntities.BoardDataViewValue.FormatNumericCell(val.ColumnAttribute, valOut, block.DecDigits, block.HideZeros, formatNegativeNumbersWithParentheses);
                  }

                  //Adiciona nas outras series um valor nulo para manter a consistência
                  foreach (Guid blockId in seriesHashSet)
                  {
                     if (activeBlockId != blockId)
                     {
                        var actualSerie = series[blockId];
                        var actualPointsbyRow = pointsByRow[blockId];
                        if (actualSerie.DataPoints.All(x => x.Label != point.Label))
                        {
                           if (series[blockId].ChartType == ChartType.Pie ||
                           series[blockId].ChartType == ChartType.Stock ||
                           series[blockId].ChartType == ChartType.Renko ||
                           series[blockId].ChartType == ChartType.FunnelChent ||
                           series[blockId].ChartType == ChartType.PositiveNegative)
                              series[blockId].DataPoints.Insert(0, new DataPoint { Label = point.Label, NullValue = true });
                           else
                              series[blockId].DataPoints.Add(new DataPoint { Label = point.Label, NullValue = true });
                        }

                        // The placeholder is also added to pointsByRow, so the sort step can find
                        // a point with this label in every series.
                        if (actualPointsbyRow.All(x => x.Label != point.Label))
                           pointsByRow[blockId].Add(new DataPoint { Label = point.Label, NullValue = true });
                     }
                  }

                  // If a placeholder with this label already exists, the real point takes its
                  // slot, so the category keeps its earlier position instead of moving to the end.
                  var existingPoint = pointsByRow[activeBlockId].FirstOrDefault(x => x.Label == point.Label);
                  if (existingPoint != null)
                  {
                     var index = pointsByRow[activeBlockId].IndexOf(existingPoint);
                     pointsByRow[activeBlockId][index] = point;
                  }
                  else
                     pointsByRow[activeBlockId].Add(point);
                  // The same replacement is done in the series' own DataPoints. Only when no point
                  // with this label exists is the point inserted, at the front for the reversing
                  // types or at the end for the rest.
                  var existingPoint2 = series[activeBlockId].DataPoints.FirstOrDefault(x => x.Label == point.Label);
                  if (existingPoint2 != null)
                  {
                     var index = series[activeBlockId].DataPoints.IndexOf(existingPoint2);
                     series[activeBlockId].DataPoints[index] = point;
                  }
                  //Adiciona os pontos nas series correspondentes
                  else if (series[activeBlockId].ChartType == ChartType.Pie ||
                     series[activeBlockId].ChartType == ChartType.Stock ||
                     series[activeBlockId].ChartType == ChartType.Renko ||
                     series[activeBlockId].ChartType == ChartType.FunnelChent ||
                     series[activeBlockId].ChartType == ChartType.PositiveNegative)
                     series[activeBlockId].DataPoints.Insert(0, point);
                  else
                     series[activeBlockId].DataPoints.Add(point);
               }
            }
         }

         //Sort each serie
         if (layout.CoreLayout.Sort != null && layout.CoreLayout.Sort.IsEnabled)
         {
            // Only the chosen block's points are sorted by value. ChosenBlock must be a charted
            // block, since the dictionary indexer throws otherwise. List.Sort is unstable, so
            // equal values may change relative order.
            if (layout.CoreLayout.Sort.AscSort)
            {
               pointsByRow[layout.CoreLayout.Sort.ChosenBlock].Sort(CompareDataPointsAsc);
            }
            else
            {
               pointsByRow[layout.CoreLayout.Sort.ChosenBlock].Sort(CompareDataPointsDesc);
            }

            var local_KeepCounter = 0;
            // Every other series is rebuilt in the chosen block's sorted label order. Thanks to
            // the placeholder padding every label should exist in it, and a label that is missing
            // raises BoardClientException.
            foreach (var otherSerie in pointsByRow.Keys.Where(x => x != layout.CoreLayout.Sort.ChosenBlock))
            {
               local_KeepCounter = 0;
               series[otherSerie].DataPoints.Clear();
               foreach (var point in pointsByRow[layout.CoreLayout.Sort.ChosenBlock])
               {
                  var matchingPoint = pointsByRow[otherSerie].FirstOrDefault(x => x.Label == point.Label);
                  if (matchingPoint != null)
                  {
                     if (series[otherSerie].ChartType == ChartType.Pie ||
                        series[otherSerie].ChartType == ChartType.Stock ||
                        series[otherSerie].ChartType == ChartType.Renko ||
                        series[otherSerie].ChartType == ChartType.FunnelChent ||
                        series[otherSerie].ChartType == ChartType.PositiveNegative)
                        series[otherSerie].DataPoints.Insert(0, matchingPoint);
                     else
                        series[otherSerie].DataPoints.Add(matchingPoint);
                  }
                  else
                     throw new BoardEntities.BoardClientException();

                  local_KeepCounter++;
                  // KeepTop truncates every series to its first N sorted categories, and 0 keeps
                  // all of them. With KeepTop 3 and a descending sort, only the three largest
                  // values of the chosen block and their matching points remain.
                  if (layout.CoreLayout.Sort.KeepTop != 0 &&
                     layout.CoreLayout.Sort.KeepTop == local_KeepCounter)
                     break;
               }
            }


            // The chosen series is rebuilt last from its sorted list with the same KeepTop cut.
            // Front insertion for the reversing types still flips the sorted order.
            series[layout.CoreLayout.Sort.ChosenBlock].DataPoints.Clear();
            {
               local_KeepCounter = 0;
               foreach (var point in pointsByRow[layout.CoreLayout.Sort.ChosenBlock])
               {
                  if (series[layout.CoreLayout.Sort.ChosenBlock].ChartType == ChartType.Pie ||
                     series[layout.CoreLayout.Sort.ChosenBlock].ChartType == ChartType.Stock ||
                     series[layout.CoreLayout.Sort.ChosenBlock].ChartType == ChartType.Renko ||
                     series[layout.CoreLayout.Sort.ChosenBlock].ChartType == ChartType.FunnelChent ||
                     series[layout.CoreLayout.Sort.ChosenBlock].ChartType == ChartType.PositiveNegative)
                     series[layout.CoreLayout.Sort.ChosenBlock].DataPoints.Insert(0, point);
                  else
                     series[layout.CoreLayout.Sort.ChosenBlock].DataPoints.Add(point);

                  local_KeepCounter++;
                  if (layout.CoreLayout.Sort.KeepTop != 0 &&
                     layout.CoreLayout.Sort.KeepTop == local_KeepCounter)
                     break;
               }
            }
         }

         // Retorna somente as series chaves acima que existem na hashset
         return seriesHashSet.Select(block => series[block]).ToList();
      }

      /// <summary>
      /// Orders points by numeric Value, smallest first.
      /// </summary>
      private static int CompareDataPointsAsc(DataPoint x, DataPoint y)
      {
         return x.Value.CompareTo(y.Value);
      }

      /// <summary>
      /// Swapping the operands gives largest-first order.
      /// </summary>
      private static int CompareDataPointsDesc(DataPoint x, DataPoint y)
      {
         return y.Value.CompareTo(x.Value);
      }
      #endregion

      #region GET CHART SERIES COLORS
      /// <summary>
      /// chance the color of all series by the color of its legend
      /// </summary>
      public static void ChartRefreshSeriesColor(BoardEntities.ChartLayout layout, ChartConfigurationProperties chartConfigurationProperties, Collection<Series> seriesCollection)
      {
         foreach (Series series in seriesCollection)
         {
            // Stored colours are strings parsed by WPF's BrushConverter. A colour stored under the
            // Label is moved to a key under the Name, as with types and axes.
            if (chartConfigurationProperties.SeriesColor.ContainsKey(series.Name))
               series.Fill = (Brush)new BrushConverter().ConvertFromString(chartConfigurationProperties.SeriesColor[series.Name]);//If there is a personalized color for this serie, set it
            else if (chartConfigurationProperties.SeriesColor.ContainsKey(series.Label))
            {
               string seriesColor = chartConfigurationProperties.SeriesColor[series.Label];
               chartConfigurationProperties.SeriesColor.Remove(series.Label);
               chartConfigurationProperties.SeriesColor.Add(series.Name, seriesColor);
               series.Fill = (Brush)new BrushConverter().ConvertFromString(seriesColor);
            }
            else
            {
               // Without a stored colour, Pie, Column, Bar and Stock series are coloured point by
               // point, but only when exactly one alert block exists. Each point's fill comes from
               // that block's first alert, evaluated on the point's value.
               if (series.ChartType == ChartType.Pie || 
                   series.ChartType == ChartType.Column || 
                   series.ChartType == ChartType.Bar || 
                   series.ChartType == ChartType.Stock)
               {
                  if (layout.ChartAlertBlocks != null && layout.ChartAlertBlocks.Count == 1)
                  {
                     foreach (DataPoint point in series.DataPoints)
                        point.Fill = BoardEntities.AlertUtils.GetBrushBasedOnValue(layout.ChartAlertBlocks[0].FirstAlert, point.Value);
                  }
               }
               // Clearing the series fill leaves the chart's default palette in place, even when
               // the points were given alert fills.
               series.Fill = null;//If no color is set use the default one
            }
         }
      }

      #endregion

      #region DRILL/SELECTION

      /// <summary>
      /// Returns (EntityIdx, ElementIdx) for the cell behind a data point, or null. It returns null
      /// when the point carries no BoardDataViewValue (for example, single-row placeholders) or
      /// when no usable column is found.
      /// </summary>
      public static Tuple<int, int> GetDataPointSelection(BoardEntities.LayoutResponse result, DataPoint dp)
      {
         // check for drilldown
         Tuple<int, int> selection = null;
         BoardEntities.BoardDataViewValue boardDataLocal = dp.ExtraParameters as BoardEntities.BoardDataViewValue;
         if (boardDataLocal != null && boardDataLocal.ColumnAttribute != null)
         {
            // A positive EntityIdx means the column names its own entity and element.
            if (boardDataLocal.ColumnAttribute.EntityIdx > 0)
               selection = new Tuple<int, int>(boardDataLocal.ColumnAttribute.EntityIdx, boardDataLocal.ColumnAttribute.ElementIdx);
            else
            {  //It's a combed axis annotable column... so get element idx and entity from the combed caption column
               // Otherwise the search walks left from the column before SpreadCol and takes the
               // first column with the same LTVG type and a positive EntityIdx. With SpreadCol 5
               // it checks indices 4, 3, 2 and 1. Index 0 is never checked.
               for (int i = boardDataLocal.ColumnAttribute.SpreadCol - 1; i > 0; i--)
               {
                  BoardEntities.SpreadColAttribute spAttr = result.SpreadColAttributes[i];
                  if (spAttr != null && spAttr.LTVGtype == boardDataLocal.ColumnAttribute.LTVGtype && spAttr.EntityIdx > 0)
                  {
                     selection = new Tuple<int, int>(spAttr.EntityIdx, spAttr.ElementIdx);
                     break;
                  }
               }
            };
         }

         return selection;
      }

      /// <summary>
      /// Builds drill entries from the cell's row attribute, then appends entries from its column
      /// attribute, so row-based entries come first.
      /// </summary>
      public static List<BoardEntities.LayoutEntityByPage> GetValueSelection(BoardEntities.CoreLayout cLayout, BoardEntities.LayoutResponse result, BoardEntities.BoardDataViewValue value, bool isMasterLayout)
      {
         // Drill-down stuff
         List<BoardEntities.LayoutEntityByPage> newDrillDownLayout = BoardClientLibrary.LayoutUtilities.CreateListDrillDownFrom(cLayout, result, value.RowAttribute, isMasterLayout);

         // get tag from the column block
         newDrillDownLayout.AddRange(BoardClientLibrary.LayoutUtilities.CreateListDrillDownFromColumn(cLayout, result, value.ColumnAttribute));

         // Every entry is marked IsDrillBy unless the drill starts from the master layout.
         newDrillDownLayout.ForEach(x => x.IsDrillBy = !isMasterLayout);
         return newDrillDownLayout;
      }
      #endregion
   }
}
