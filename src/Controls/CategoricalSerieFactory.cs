/*
 * Concrete categorical factory: MappingData turns each data row into a point, and MappingCompleted
 * runs once afterwards. MappingCompleted blanks zeros when HideZeros is set, closes the last group
 * and assigns point colors. The constructor registers SetColors as the series' ApplyColorsAction,
 * so color edits made through the view model are copied onto the points again. PointUniqueId must
 * be set before colors are applied, which Create does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BoardProcedures;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUtilities;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;
using LayoutEntity = BoardSharedStructures.LayoutEntity;

namespace BoardToolbox.Controls
{
    public class CategoricalSerieFactory : BaseCategoricalSerieFactory<BoardCategoricalDataPoint>, IBoardSeriesFactory
    {
        public const string MarkerColor = "MarkerColor";
        private readonly Func<string, IBoardDataViewValue, BoardCategoricalDataPoint> _pointFactory;
        private readonly bool _hideZeros;

        public CategoricalSerieFactory(
            int categoryIndex,
            int valueIndex,
            BoardSeries serie,
            ChartColorManager colorManager,
            Func<string, IBoardDataViewValue, BoardCategoricalDataPoint> pointFactory = null)
            : base(categoryIndex, valueIndex, serie, colorManager)
        {
            // Without a custom factory, points come from BoardCategoricalDataPoint.Create.
            _pointFactory = pointFactory ?? new Func<string, IBoardDataViewValue, BoardCategoricalDataPoint>(BoardCategoricalDataPoint.Create);
            _hideZeros = serie.Attributes.HideZeros;
            if (!_serie.Attributes.Colors.ContainsKey(MarkerColor))
            {
                // The base constructor has already ensured DefaultColor, so the marker color
                // starts as a copy of it.
                _serie.Attributes.Colors[MarkerColor] = _serie.Attributes.Colors[DefaultColor];    
            }
            _serie.ApplyColorsAction = SetColors;//custom way to set colors after boardseries data has been set
        }

        public void MappingData(List<IBoardDataViewValue> list, List<IBoardDataViewValue> groups)
        {
            // The category is the formatted text of the cell at _categoryIndex, and the point is
            // built from the cell at _valueIndex.
            var dataPoint = _pointFactory(list[_categoryIndex].GetFormattedValue(), list[_valueIndex]);
            _dataPoints.Add(dataPoint);
            MapGroups(dataPoint, groups);
        }

        public void MappingCompleted()
        {
            if (_hideZeros)
            {
                // Zero values become null so they count as missing points; values that are already
                // null stay as they are.
                foreach (var dataPoint in _dataPoints.OfType<BoardCategoricalDataPoint>().Reverse().Where(dataPoint => dataPoint.Value == 0 && dataPoint.Value != null))
                {
                    dataPoint.Value = null;
                }
            }
            AddLastGroup();
            SetColors();
        }

        private void SetColors()
        {
            // Pie and doughnut points that have no saved color get a fresh palette color, which is
            // stored under their id so it stays the same next time. For other series types, a
            // point uses its own saved color if one exists and otherwise DefaultColor; a bar point
            // with id "3-7" and no saved entry gets DefaultColor.
            bool isPie = _serie.Attributes.Type == SeriesTypes.PieType || _serie.Attributes.Type == SeriesTypes.DoughNut;
            foreach (var dataPoint in _serie.DataPoints.OfType<BoardCategoricalDataPoint>())
            {
                string columnKey = PointUniqueId(dataPoint);
                if (!_serie.Attributes.Colors.Keys.Contains(columnKey) && isPie)
                {
                    string newColor = _colorManager.GetNewDefaultColor();
                    dataPoint.Color = newColor;
                    _serie.Attributes.Colors[columnKey] = newColor;
                }
                else if (_serie.Attributes.Colors.ContainsKey(columnKey))
                {
                    dataPoint.Color = _serie.Attributes.Colors[columnKey];
                }
                else if (_serie.Attributes.Colors.ContainsKey(DefaultColor))
                {
                    dataPoint.Color = _serie.Attributes.Colors[DefaultColor];
                }
            }
        }

        public BoardSeries GetSerie()
        {
            return _serie;
        }

        public static CategoricalSerieFactory Create(
            int categoryIndex,
            int valueIndex,
            string title,
            SeriesAttributes seriesAttribute,
            Func<BoardCategoricalDataPoint, string> uniqueId,
            ChartColorManager colorManager)
        {
            return new CategoricalSerieFactory(
                categoryIndex,
                valueIndex,
                BoardSeries.Create(title, seriesAttribute),
                colorManager)
            {
                PointUniqueId = uniqueId
            };
        }
    }
}
