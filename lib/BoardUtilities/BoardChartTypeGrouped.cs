using System;
using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// The chart types the chart style picker offers, one entry each, in the order of
        /// <see cref="BoardChartTypeEnum"/>: the area, bar, column, cylinder, doughnut, line, pie,
        /// point and scatter charts, stacked and stacked to 100% where they stack. A new list is
        /// made on every call.
        /// </summary>
        public static List<BoardChartTypeGrouped> GetAvaiblesChartTypes()
        {
            BoardChartTypeEnum[] offered =
            {
                BoardChartTypeEnum.Area, BoardChartTypeEnum.Areastacked, BoardChartTypeEnum.Areastacked100,
                BoardChartTypeEnum.Bar, BoardChartTypeEnum.BarStacked, BoardChartTypeEnum.BarStacked100,
                BoardChartTypeEnum.Column, BoardChartTypeEnum.ColumnStacked, BoardChartTypeEnum.ColumnStacked100,
                BoardChartTypeEnum.Cylinder, BoardChartTypeEnum.CylinderBar, BoardChartTypeEnum.CylinderBarStacked,
                BoardChartTypeEnum.CylinderBarStacked100, BoardChartTypeEnum.CylinderStacked, BoardChartTypeEnum.CylinderStacked100,
                BoardChartTypeEnum.Doughnut, BoardChartTypeEnum.Line, BoardChartTypeEnum.Pie,
                BoardChartTypeEnum.Point, BoardChartTypeEnum.Scatter,
            };
            return offered.Select(type => new BoardChartTypeGrouped { BoardChartType = type }).ToList();
        }

        /// <summary>
        /// Two entries are equal when they stand for the same chart type (the picker builds its
        /// list anew on every read, so the entry shown as chosen comes from another list).
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as BoardChartTypeGrouped;
            return other != null && other.BoardChartType == BoardChartType;
        }

        /// <summary>
        /// The hash of the chart type.
        /// </summary>
        public override int GetHashCode()
        {
            return BoardChartType.GetHashCode();
        }
    }
}
