/*
 * Chart data point built from a data view value that adds High and Low values and a border brush
 * string to a categorical point.
 */
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    public class BoardCategoricalWaterfallDataPoint : BoardCategoricalDataPoint
    {
        public BoardCategoricalWaterfallDataPoint(IBoardDataViewValue dataviewValue)
            : base(dataviewValue)
        {
        }

        public double High { get; set;}
        public double Low { get; set; }

        public string BorderBrush { get; set; }
    }
}
