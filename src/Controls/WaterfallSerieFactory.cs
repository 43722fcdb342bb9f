/*
 * Builds a waterfall chart series one data row at a time. Each MappingData call turns a row into a
 * waterfall point whose colour, low and high come from a pair of functions chosen by mode: the
 * Delta pair for Delta, and the add/subtract pair for every other mode, including Cumulative.
 * These functions read and write state shared on the factory: the previous row, a running level
 * (_cumulator), the last total and a sum of totals. Rows must therefore go through one instance,
 * in display order. The six named colours are defaulted into the series attributes, and the series
 * gets an action that recolours existing points later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media;
using BoardSharedStructures;
using BoardUtilities;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    public class WaterfallSerieFactory : BaseCategoricalSerieFactory<BoardCategoricalDataPoint>, IBoardSeriesFactory, IBoardItemsFactory<IBoardDataViewValue>
    {

        protected const string PositiveColor = "PositiveColor";
        protected const string NegativeColor = "NegativeColor";
        protected const string TotalPositiveColor = "TotalPositiveColor";
        protected const string TotalNegativeColor = "TotalNegativeColor";
        protected const string PositiveGrandTotalColor = "PositiveGrandTotalColor";
        protected const string NegativeGrandTotalColor = "NegativeGrandTotalColor";
        /// <summary>
        /// Snapshot of the six colours in the order positive, negative, total positive, total
        /// negative, grand-total positive, grand-total negative; Item1 to Item6 in the colour
        /// functions follow this order.
        /// </summary>
        private readonly Tuple<string, string, string, string, string, string> _colors;

        /// <summary>
        /// Null until the first row is mapped; the low-high functions treat null as "this is the
        /// first point".
        /// </summary>
        private IBoardDataViewValue _previousDataViewValue;
        /// <summary>
        /// In Delta mode this is reset to 0 at each total; in add/subtract mode it holds the top
        /// edge reached by the stacked totals.
        /// </summary>
        private double _lastTotalValue;

        private readonly Func<Tuple<string, string, string, string, string, string>, IBoardDataViewValue, IBoardDataViewValue, string> _colorFunction;
        private readonly Func<IBoardDataViewValue, IBoardDataViewValue, LowHigh> _lowHighFunction;

        private Func<Tuple<string, string, string, string, string, string>, IBoardDataViewValue, IBoardDataViewValue, string> _addSubtractColorFunction;
        private Func<IBoardDataViewValue, IBoardDataViewValue, LowHigh> _addSubtractLowHighFunctionLowHighFunction;
        private Func<Tuple<string, string, string, string, string, string>, IBoardDataViewValue, IBoardDataViewValue, string> _deltaColorFunction;
        private Func<IBoardDataViewValue, IBoardDataViewValue, LowHigh> _deltaLowHighFunction;
        
        private readonly WaterfallModeType _waterfallMode;
        /// <summary>
        /// Level at which the next non-total bar starts.
        /// </summary>
        private double _cumulator;
        /// <summary>
        /// Grows by each total row's signed value in Delta mode.
        /// </summary>
        private double _totalSum;


        /// <summary>
        /// A non-total row is positive only if its value is strictly greater than the previous
        /// row's value, or greater than _lastTotalValue when the previous row was a total. For
        /// example, previous 5 and actual 8 is positive, and actual 5 is negative. Totals and grand
        /// totals are coloured by sign, with zero counting as negative.
        /// </summary>
        public Func<Tuple<string, string, string, string, string, string>, IBoardDataViewValue, IBoardDataViewValue, string> DeltaColorFunction 
        { 
            get
            {
                return _deltaColorFunction ?? (_deltaColorFunction = (colors, previous, actual) =>
                {
                    if (IsGrandTotal(actual)) return actual.GetNumericValue() <= 0 ? colors.Item6 : colors.Item5;
                    if (actual.GetRowLTVGenum() ==(int) LTVGType.TOTAL) return actual.GetNumericValue() <= 0 ? colors.Item4 : colors.Item3;
                    if (actual.GetRowLTVGenum() == (int) LTVGType.TOTAL_TTLCOLUMNS)
                    {
                        return _totalSum <= 0 ? colors.Item4 : colors.Item3;
                    }
                    var previousValue = previous == null ? 0 : previous.GetNumericValue();
                    // MappingData runs this before the low-high function, so after a total this
                    // reads the 0 the Delta low-high function stored at that total.
                    var previousReference = IsTotal(previous) ? _lastTotalValue : previousValue;
                    return actual.GetNumericValue() > previousReference ? colors.Item1 : colors.Item2;
                });
            }
        }

        /// <summary>
        /// In Delta mode each row is an absolute level. Rows 10, 15, 12 give the bars 0–10, 10–15
        /// and 12–15, and MappingData stores the bar heights 10, 5 and 3.
        /// </summary>
        public Func<IBoardDataViewValue, IBoardDataViewValue, LowHigh> DeltaLowHighFunction
        {
            get
            {
                return _deltaLowHighFunction ?? (_deltaLowHighFunction = (previous, actual) =>
                {
                    var low = new LowHigh { Low = 0, High = 0 };
                    // The first row's bar runs from zero to its value, on whichever side of zero
                    // it lies.
                    if (_previousDataViewValue == null)
                    {
                        if (actual.GetNumericValue() > 0)
                        {
                            low.High = actual.GetNumericValue();
                            _cumulator = low.High;
                        }
                        else
                        {
                            low.Low = actual.GetNumericValue();
                            _cumulator = low.Low;
                        }
                        return low;
                    }
                    // A grand total is drawn from zero and leaves the running level untouched.
                    if (IsGrandTotal(actual))
                    {
                        if (actual.GetNumericValue() > 0)
                        {
                            low.High = actual.GetNumericValue();
                        }
                        else
                        {
                            low.Low = actual.GetNumericValue();
                        }
                        
                        return low;
                    }
                    // A total restarts the running level at zero, so the rows after it are
                    // measured from zero again.
                    if (IsTotal(actual))
                    {
                        _cumulator = 0;
                        _lastTotalValue = 0;
                        if (actual.GetNumericValue() > 0)
                        {
                            low.Low = _lastTotalValue;
                            low.High = actual.GetNumericValue();
                            _totalSum += low.High;
                        }
                        else
                        {
                            low.Low = actual.GetNumericValue();
                            low.High = _lastTotalValue;
                            _totalSum += low.Low;
                        }
                        
                        return low;
                    }
                    // After a non-total row _cumulator equals that row's value, and after a total
                    // both values are 0, so the bar spans from the previous level to the new one.
                    var previousReference = IsTotalOrGrandTotal(previous) ? _lastTotalValue : previous.GetNumericValue();
                    if (actual.GetNumericValue() > previousReference)
                    {
                        low.Low = _cumulator;
                        low.High = actual.GetNumericValue();
                        _cumulator = low.High;
                        return low;
                    }
                    low.Low = actual.GetNumericValue();
                    low.High = _cumulator;
                    _cumulator = low.Low;
                    return low;


                });
            }
        }


       /// <summary>
       /// In add/subtract modes a plain row is coloured only by its own sign, with zero counting as
       /// negative; totals and grand totals use their own colour pairs.
       /// </summary>
       public Func<Tuple<string, string, string, string, string, string>, IBoardDataViewValue, IBoardDataViewValue, string> AddSubtractColorFunction
        {
            get
            {
                return _addSubtractColorFunction ?? (_addSubtractColorFunction = (colors, previous, actual) =>
                {
                    if (IsGrandTotal(actual)) return actual.GetNumericValue() <= 0 ? colors.Item6 : colors.Item5;
                    if (actual.GetRowLTVGenum() == (int)LTVGType.TOTAL || actual.GetRowLTVGenum() == (int)LTVGType.TOTAL_TTLCOLUMNS)
                        return actual.GetNumericValue() <= 0 ? colors.Item4 : colors.Item3;
                    return actual.GetNumericValue() > 0 ?
                        colors.Item1 :
                        colors.Item2;
                });
            }
        }

        /// <summary>
        /// Each row is a change added to the running level. Rows +10, −4, +6 give the bars 0–10,
        /// 6–10 and 6–12, and the point keeps the raw row value.
        /// </summary>
        public Func<IBoardDataViewValue, IBoardDataViewValue, LowHigh> AddSubtractLowHighFunction
        {
            get
            {
                return _addSubtractLowHighFunctionLowHighFunction ?? (_addSubtractLowHighFunctionLowHighFunction = (previous, actual) =>
                {
                    var low = new LowHigh();
                    if (_previousDataViewValue == null)
                    {
                        if (actual.GetNumericValue() > 0)
                        {
                            low.High = actual.GetNumericValue();
                            _cumulator = low.High;
                        }
                        else
                        {
                            low.Low = actual.GetNumericValue();
                            _cumulator = low.Low;
                        }
                        // A total in the first row also seeds the stacked-total level.
                        if (IsTotal(actual)) _lastTotalValue = _cumulator;
                        return low;
                    }

                    if (IsGrandTotal(actual))
                    {
                        if (actual.GetNumericValue() > 0)
                        {
                            low.High = actual.GetNumericValue();
                        }
                        else
                        {
                            low.Low = actual.GetNumericValue();
                        }

                        return low;
                    }

                    // Outside Cumulative mode each total starts again from zero. In Cumulative
                    // mode totals stack: totals 10 then 5 give 0–10 and then 10–15, and plain rows
                    // keep building from _cumulator.
                    if (IsTotal(actual))
                    {
                        if (_waterfallMode != WaterfallModeType.Cumulative)
                        {
                            _cumulator = 0;
                            _lastTotalValue = 0;
                        }
                        if (actual.GetNumericValue() > 0)
                        {
                            low.Low = _lastTotalValue;
                            low.High = _lastTotalValue + actual.GetNumericValue();
                            _lastTotalValue = low.High;
                        }
                        else
                        {
                            low.Low = _lastTotalValue + actual.GetNumericValue();
                            low.High = _lastTotalValue;
                            _lastTotalValue = low.Low;
                        }
                        
                        return low;
                    }
                    if (actual.GetNumericValue() > 0)
                    {
                        low.Low = _cumulator;
                        low.High = _cumulator + actual.GetNumericValue();
                        _cumulator = low.High;
                        return low;
                    }
                    low.Low = _cumulator + actual.GetNumericValue();
                    low.High = _cumulator;
                    
                    _cumulator = low.Low;
                    return low;
                });
            }
        }

        /// <summary>
        /// Missing colours are filled with defaults, so colours already in the series attributes
        /// win. The snapshot used during mapping is taken afterwards, and the function pair is then
        /// fixed for the life of the factory.
        /// </summary>
        public WaterfallSerieFactory(int categoryIndex, int valueIndex, BoardSeries serie, WaterfallModeType mode, ChartColorManager colorManager)
            : base(categoryIndex, valueIndex, serie, colorManager)
        {
            AddColorIfNotContains(PositiveColor, "#FF008800");
            AddColorIfNotContains(NegativeColor, "#FFFF0000");
            AddColorIfNotContains(TotalPositiveColor, "#FF1E90FF");
            AddColorIfNotContains(TotalNegativeColor, "#FFAD409F");
            AddColorIfNotContains(PositiveGrandTotalColor, "#FFAABBCC");
            AddColorIfNotContains(NegativeGrandTotalColor, "#FFFF2020");


            _colors = new Tuple<string, string, string, string, string, string>(serie.Attributes.Colors[PositiveColor], serie.Attributes.Colors[NegativeColor], serie.Attributes.Colors[TotalPositiveColor], serie.Attributes.Colors[TotalNegativeColor], serie.Attributes.Colors[PositiveGrandTotalColor], serie.Attributes.Colors[NegativeGrandTotalColor]);

            _waterfallMode = mode;

            _lowHighFunction = _waterfallMode == WaterfallModeType.Delta ? DeltaLowHighFunction : AddSubtractLowHighFunction;
            _colorFunction = _waterfallMode == WaterfallModeType.Delta ? DeltaColorFunction : AddSubtractColorFunction;


            // Rereads the six colours when it runs and recolours every waterfall point in order,
            // passing each point's predecessor. It does not recompute low and high, and the Delta
            // colour function then sees the factory's final _lastTotalValue, not the value it had
            // at each row.
            serie.ApplyColorsAction = () =>
            {
                BoardCategoricalWaterfallDataPoint previous = null;
                var colors = new Tuple<string, string, string, string, string, string>(_serie.Attributes.Colors[PositiveColor], _serie.Attributes.Colors[NegativeColor], _serie.Attributes.Colors[TotalPositiveColor], _serie.Attributes.Colors[TotalNegativeColor], _serie.Attributes.Colors[PositiveGrandTotalColor], _serie.Attributes.Colors[NegativeGrandTotalColor]);
                foreach (var dataPoint in _serie.DataPoints.OfType<BoardCategoricalWaterfallDataPoint>())
                {
                    dataPoint.Color = _colorFunction.Invoke(colors, previous != null ? previous.GetDataViewValue() : null, dataPoint.GetDataViewValue()).ToString();
                    previous = dataPoint;
                }
            };
        }

        /// <summary>
        /// Writes the default only when the key is absent, leaving an existing colour as it is.
        /// </summary>
        private void AddColorIfNotContains(string key, string color)
        {
            if (!_serie.Attributes.Colors.ContainsKey(key))
            {
                _serie.Attributes.Colors[key] = color;
            }
        }

        /// <summary>
        /// The row's category and value are taken at the base class's indexes. Colour is computed
        /// before low-high, and _previousDataViewValue is updated only after both, so each function
        /// sees the state left by the previous row.
        /// </summary>
        public void MappingData(List<IBoardDataViewValue> list, List<IBoardDataViewValue> groups)
        {
            var dataViewValue = list[_valueIndex];
            var cdp = new BoardCategoricalWaterfallDataPoint(list[_valueIndex])
            {
                Category = list[_categoryIndex].GetFormattedValue(),
                Color = _colorFunction(_colors, _previousDataViewValue, dataViewValue)
            };




            var lowHigh = _lowHighFunction(_previousDataViewValue, dataViewValue);
            cdp.Low = lowHigh.Low;
            cdp.High = lowHigh.High;
            // Add/subtract modes keep the raw row value; Delta stores the bar height, High minus
            // Low.
            cdp.Value = _waterfallMode != WaterfallModeType.Delta ? cdp.GetDataViewValue().GetNumericValue() : cdp.High - cdp.Low;
            _dataPoints.Add(cdp);
            _previousDataViewValue = dataViewValue;
            // Totals and grand totals get a black border; other points get a transparent one.
            cdp.BorderBrush = IsTotalOrGrandTotal(dataViewValue) ? "#FF000000" : "#00000000";
            MapGroups(cdp, groups);
        }

        /// <summary>
        /// A null value, as for the first row's predecessor, counts as neither a total nor a grand
        /// total.
        /// </summary>
        private static bool IsTotal(IBoardDataViewValue dataViewValue)
        {
            if (dataViewValue == null) return false;
            return dataViewValue.GetRowLTVGenum() == (int)LTVGType.TOTAL;
        }
        private static bool IsGrandTotal(IBoardDataViewValue dataViewValue)
        {
            if (dataViewValue == null) return false;
            return dataViewValue.GetRowLTVGenum() == (int)LTVGType.TOTAL_TTLCOLUMNS;
        }
        private static bool IsTotalOrGrandTotal(IBoardDataViewValue dataViewValue)
        {
            return IsTotal(dataViewValue) || IsGrandTotal(dataViewValue);

        }




        /// <summary>
        /// Passes completion on to the base class's AddLastGroup.
        /// </summary>
        public void MappingCompleted()
        {
            AddLastGroup();
        }


        public BoardSeries GetSerie()
        {
            return _serie;
        }

        /// <summary>
        /// Builds the series from the title and attributes, then wraps it in a new factory.
        /// </summary>
        public static WaterfallSerieFactory Create(int categoryIndex, int valueIndex, string title, SeriesAttributes seriesAttribute, WaterfallModeType mode, ChartColorManager colorManager)
        {
            return new WaterfallSerieFactory(categoryIndex, valueIndex,BoardSeries.Create(title, seriesAttribute), mode, colorManager);
        }
    }
}
