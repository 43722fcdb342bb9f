/*
 * Builds the point list of one chart series and records which consecutive points share a group.
 * The constructor makes sure the series has a DefaultColor entry. It then attaches its own list to
 * the series, so points added later appear in the series. Callers feed points in display order
 * through MapGroups. Each point's category gets a fixed-width group prefix, and a group is closed
 * whenever the group value changes. AddLastGroup has to run once after the last point, because the
 * final group is only closed there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using Action = BoardProcedures.Action;

namespace BoardToolbox.Controls
{
    public class BaseCategoricalSerieFactory<TDataPoint> where TDataPoint : BoardDataPoint
    {
        protected readonly int _categoryIndex;
        protected readonly int _valueIndex;
        protected readonly BoardSeries _serie;
        protected List<TDataPoint> _dataPoints;
        protected ChartColorManager _colorManager;

        public Func<BoardCategoricalDataPoint, string> PointUniqueId { get; set; }

        /// <summary>
        /// First and most recent point of the group still open; together with _actualGroup they are
        /// the state MapGroups carries from one call to the next.
        /// </summary>
        private TDataPoint _first;
        private TDataPoint _previous;
        private bool _isGrouping;
        /// <summary>
        /// Group labels are cut or padded to exactly this many characters and prefixed to the
        /// category, where the tooltips and radial labels remove them again.
        /// </summary>
        private const int GroupingStringSuffixLength = 8;
        
        private string _actualGroup = string.Empty;
        public List<Tuple<string, TDataPoint, TDataPoint>> Groups = new List<Tuple<string, TDataPoint, TDataPoint>>();
        public const string DefaultColor = "DefaultColor";
        public BaseCategoricalSerieFactory(int categoryIndex, int valueIndex, BoardSeries serie, ChartColorManager colorManager)
        {
            _categoryIndex = categoryIndex;
            _valueIndex = valueIndex;
            _serie = serie;
            _colorManager = colorManager;
            if (!_serie.Attributes.Colors.ContainsKey(DefaultColor))
            {
                _serie.Attributes.Colors[DefaultColor] = _colorManager.GetNewDefaultColor();
            }
            _dataPoints = new List<TDataPoint>();
            // The series shares this list instance, so points a subclass adds to _dataPoints show
            // up in _serie.DataPoints without another assignment.
            _serie.DataPoints = _dataPoints;
        }

        public void MapGroups(TDataPoint dataPoint, List<IBoardDataViewValue> groups)
        {
            // Without group values the point keeps its plain category and grouping stays off, so
            // AddLastGroup adds nothing.
            if (groups.Count <= 0) return;
            _isGrouping = true;
            var groupValue = groups[0].GetFormattedValue();
            // Example: group "Q1" with category "North" becomes "Q1      North", and group
            // "NorthAmerica" gives the prefix "NorthAme".
            dataPoint.Category = groupValue.PadRight(GroupingStringSuffixLength).Substring(0, GroupingStringSuffixLength) + dataPoint.Category;
            // _actualGroup starts empty, so leading points whose group value is itself empty do
            // not open a group.
            if (_actualGroup != groupValue)
            {
                if (_first == null)
                    _first = dataPoint;
                else
                {
                    // Closes the group that just ended, as its label with its first and last
                    // point, before the new group starts at this point.
                    Groups.Add(new Tuple<string, TDataPoint, TDataPoint>(_actualGroup, _first, _previous));
                    _first = dataPoint;
                }
                _actualGroup = groupValue;
            }
            _previous = dataPoint;
        }

        public void AddLastGroup()
        {
            if (_isGrouping)
                Groups.Add(new Tuple<string, TDataPoint, TDataPoint>(_actualGroup, _first, _previous));
        }
    }
}
