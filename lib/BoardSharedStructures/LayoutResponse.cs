using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// The result of running a layout: the grid of values, what each row and column stands for,
    /// and the per-cell data-entry information.
    /// </summary>
    [Serializable]
    public class LayoutResponse
    {
        [NonSerialized]
        private Dictionary<long, CellInfo> _cellInfoIndex;

        /// <summary>
        /// Creates an empty response with no error.
        /// </summary>
        public LayoutResponse()
        {
            ErrorCode = NoError;
            SpreadRowAttributes = new SpreadRowAttribute[0];
            SpreadColAttributes = new SpreadColAttribute[0];
            CellsInfo = new List<CellInfo>();
        }

        /// <summary>
        /// The <see cref="ErrorCode"/> of a layout that ran correctly.
        /// </summary>
        public const int NoError = -1;

        /// <summary>
        /// The values, by row and column.
        /// </summary>
        public object[,] Values { get; set; }

        /// <summary>
        /// One attribute per row of <see cref="Values"/>.
        /// </summary>
        public SpreadRowAttribute[] SpreadRowAttributes { get; set; }

        /// <summary>
        /// One attribute per column of <see cref="Values"/>.
        /// </summary>
        public SpreadColAttribute[] SpreadColAttributes { get; set; }

        /// <summary>
        /// The cells that carry data-entry information (suggested value, locks).
        /// </summary>
        public List<CellInfo> CellsInfo
        {
            get { return _cellsInfo; }
            set
            {
                _cellsInfo = value ?? new List<CellInfo>();
                _cellInfoIndex = null;
            }
        }
        private List<CellInfo> _cellsInfo;

        /// <summary>
        /// <see cref="NoError"/>, or the code of the error that stopped the layout.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// The text of the error, when there is one.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The data-entry information of a cell, or null when the cell has none.
        /// </summary>
        public CellInfo GetCellInfo(int row, int column)
        {
            if (_cellInfoIndex == null || _cellInfoIndex.Count != _cellsInfo.Count)
            {
                _cellInfoIndex = new Dictionary<long, CellInfo>();
                foreach (var info in _cellsInfo)
                {
                    if (info != null)
                    {
                        _cellInfoIndex[Key(info.Row, info.Column)] = info;
                    }
                }
            }
            CellInfo found;
            return _cellInfoIndex.TryGetValue(Key(row, column), out found) ? found : null;
        }

        private static long Key(int row, int column)
        {
            return ((long)row << 32) | (uint)column;
        }
    }
}
