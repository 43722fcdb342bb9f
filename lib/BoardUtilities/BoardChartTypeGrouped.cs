using System;

namespace BoardUtilities
{
    /// <summary>
    /// A chart type as offered in the chart style picker.
    /// </summary>
    [Serializable]
    public class BoardChartTypeGrouped
    {
        /// <summary>
        /// The chart type.
        /// </summary>
        public BoardChartTypeEnum BoardChartType { get; set; }

        /// <summary>
        /// The name of the chart type.
        /// </summary>
        public override string ToString()
        {
            return BoardChartType.ToString();
        }
    }
}
