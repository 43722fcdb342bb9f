/*
 * Turns a layout's tabular result into the TriPoint list of a bubble chart, with one point per
 * data row, and keeps the size and color ranges of those points. The constructor reads block
 * labels and axis choices from the layout. PopulateList then walks the result rows, parses the X,
 * Y, size and color cells, and merges each new point with any earlier point for the same row. Each
 * axis-name setter re-runs PopulateList over the stored result, so changing an axis rebuilds the
 * points but keeps the user's highlight and drawing flags. With more than one row entity, break
 * rows group the points and supply their color and a parent line in their names.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardBaseClasses;
using BoardUtilities.Globalization;
using BoardUtilities;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    ///<summary>
    /// List of #TriPoints
    /// Keeps a list of #TriPoints
    ///</summary>
    public class BubbleData
    {
        ///<summary>
        /// First column of the result that holds block values.
        ///</summary>
        private const int StartColumn = 2;
        ///<summary>
        /// Column of the result that holds the row name.
        ///</summary>
        private const int BLOCKNAMEPOSITION = 1;
        ///<summary>
        /// Index used when the chosen axis name is not found.
        ///</summary>
        private const int NotFoundIndex = 99;

        ///<summary>
        /// Decise if the datas have already been sorted or not.
        ///</summary>       
        private bool isSorted;
        ///<summary>
        /// Will contain the name of the axis that the user has chosen to display 
        ///</summary>
        private string[] axisNames;

        /// <summary>
        /// The result grid last given to PopulateList, indexed [row, column]; the axis setters
        /// rebuild points from it, and it stays null until a non-null grid reaches PopulateList.
        /// </summary>
        private object[,] rawData;

        /// <summary>
        /// Attributes of the grid's rows, read by row index; in grouped mode, rows whose
        /// BreakRowCounter is zero count as break rows.
        /// </summary>
        private SpreadRowAttribute[] rowAttributes;

        private readonly Dictionary<string, int> blockDigits;

        /// <summary>
        /// Ranges of the color and size values counted in the last PopulateList run with data; they
        /// are written only at the end of that run.
        /// </summary>
        private double minColorValue;
        private double maxColorValue;
        private double maxSizeValue;
        private double minSizeValue;
        private readonly LayoutResponse m_layResponse;

        private readonly BubbleChartLayout m_layout;

        /// <summary>
        /// Runs on garbage collection, cutting each point's links to its area and button before
        /// dropping the list.
        /// </summary>
        ~BubbleData()
        {
            if (Data != null)
            {
                foreach (var data in Data)
                {
                    data.AssignedArea = null;
                    data.Button = null;
                }
                Data = null;
            }
        }


        /// <summary>
        /// List of the points of the chart
        /// </summary>
        private List<TriPoint> _data = new List<TriPoint>();
        ///<summary>
        /// Contains the index of the block that the user has selected to display as the X-axis
        ///</summary>        
        private int xIndex = 2;
        ///<summary>
        /// Contains the index of the block that the user has selected to display as the Y-axis
        ///</summary>
        private int yIndex = 3;
        ///<summary>
        /// Contains the index of the block that the user has selected to display as the Z-axis
        ///</summary>
        private int zIndex = 4;
        ///<summary>
        /// Contains the index of the block that the user has selected to display as the size of the bubbles
        ///</summary>
        private int sizeIndex = 5;
        ///<summary>
        /// Contains the index of the block that the user has selected to display as the color of the bubbles
        ///</summary>
        private int colorIndex = 6;

        /// <summary>
        /// True unless the layout has more than one row entity; when false, a row's color comes
        /// from its break row instead of a color block.
        /// </summary>
        private readonly bool _UserDefinedColorBlock = true;


        ///<summary>
        /// Default Constructor
        ///</summary>
        public BubbleData()
        {
            // This instance has no layout or data, so the axis getters read these empty labels and
            // the setters only change the stored index.
            axisNames = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
        }

        ///<summary>
        /// Secondary constructor
        ///</summary>
        public BubbleData(BubbleChartLayout layout, LayoutResponse layResponse)
        {
            m_layResponse = layResponse;
            m_layout = layout;

            // Must be decided before PopulateList runs below, since that call chooses the color
            // source from this flag.
            if (LayoutUtilities.GetRowEntities(layout.CoreLayout, null).Count > 1)
                _UserDefinedColorBlock = false;

            blockDigits = new Dictionary<string, int>();
            foreach (var block in layout.CoreLayout.Blocks.Values)
            {
                // If two blocks share a label, the last one's digits are kept.
                blockDigits[block.Label] = block.DecDigits;
            }

            // Runs before any data is stored. The axis setters it calls re-run PopulateList, which
            // does nothing while rawData is null, so here only the indices are set.
            CreateAxisNameList(layout);
            // m_layout and m_layResponse are already assigned, which PopulateList needs to locate
            // the axis columns.
            PopulateList(layResponse.SpreadRowAttributes, (object[,])layResponse.Values);
        }

        ///<summary>
        /// Create a list of axis names.
        ///</summary>
        private void CreateAxisNameList(BubbleChartLayout layout)
        {
            SortedList<Guid, Block> blocks = layout.CoreLayout.Blocks;

            // Labels follow the Guid order of the layout's blocks, so position i holds the i-th
            // block and its axis index is i plus StartColumn.
            axisNames = new string[blocks.Count];

            int j = 0;
            foreach (var block in blocks.Values)
            {
                axisNames[j++] = block.Label;
            }

            // Each assignment goes through an axis setter that matches the label against
            // axisNames. A missing axis gives an empty label, which matches nothing unless a block
            // has an empty label.
            XAxisName = layout.XAxis != null ? layout.XAxis.Label : string.Empty;
            YAxisName = layout.YAxis != null ? layout.YAxis.Label : string.Empty;
            ZAxisName = layout.ZAxis != null ? layout.ZAxis.Label : string.Empty;
            SizeAxisName = layout.Radius != null ? layout.Radius.Label : string.Empty;
            ColorAxisName = layout.Color != null ? layout.Color.Label : string.Empty;
        }

        ///<summary>
        /// Populates the list of TriPoints.
        ///</summary>
        /// <param Name="values">
        /// Raw data
        /// </param>
        private void PopulateList(SpreadRowAttribute[] rowAttributes, object[,] values)
        {
            // A null grid leaves every field, including the points and ranges, as it was.
            if (values != null)
            {
                rawData = values;
                this.rowAttributes = rowAttributes;

                // Locals start at opposite infinities so the first counted value sets both ends;
                // they shadow the fields and are copied to them after the loop.
                double maxColorValue = Double.NegativeInfinity;
                double maxSizeValue = Double.NegativeInfinity;

                double minColorValue = Double.PositiveInfinity;
                double minSizeValue = Double.PositiveInfinity;

                // Row index of the latest break row seen; 0 until one is found.
                int encapsulatingBreakRowPosition = 0;

                int columsLength = values.GetLength(1);

                // Cleared when X or Y cannot be read, so that row is skipped; it is reset at the
                // start of each row.
                bool value = true;

                double x = 0;
                double y = 0;

                // Rows 0 and 1 are never read as points, because the loop starts at StartColumn.
                for (int rowIndex = StartColumn; rowIndex < values.GetLength(0); rowIndex++)
                {
                    value = true;
                    // In grouped mode, a row with a BreakRowCounter of zero is a break row. Its
                    // index is kept for the rows after it, and it gets no point of its own.
                    if (!_UserDefinedColorBlock && rowAttributes[rowIndex].BreakRowCounter == 0)
                    {
                        encapsulatingBreakRowPosition = rowIndex;
                        continue;
                    }
                    // Points are matched to rows by BubbleID.Id, which holds the row index, so a
                    // rebuild can carry flags over from the same row's previous point.
                    var existingPoint = _data.Find(p => p.ID.Id == rowIndex);

                    // A row with no name is left alone, so any point it had from an earlier run
                    // stays in the list unchanged.
                    if (values[rowIndex, BLOCKNAMEPOSITION] != null)
                    {
                        string name = values[rowIndex, BLOCKNAMEPOSITION].ToString();

                        double v;

                        // xIndex only gates this read; the cell itself comes from the layout's X
                        // axis ID. After a setter stores NotFoundIndex for an unknown label, a
                        // grid with 99 or fewer columns marks every row unreadable. An empty cell
                        // plots at 0, and text that does not parse drops the row.
                        if (xIndex < columsLength)
                        {
                            if (values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(m_layout.XAxisID, m_layResponse)] == null)
                            {
                                x = 0.0; //default value
                            }
                            else if (Double.TryParse(values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(m_layout.XAxisID, m_layResponse)].ToString(), out v))
                            {
                                x = v;
                            }
                            else
                            {
                                value = false;
                            }
                        }
                        else
                        {
                            value = false;
                        }

                        // Same rules as X: an empty cell gives 0, while unparsable text or an
                        // unmatched Y label drops the row.
                        if (yIndex < columsLength)
                        {
                            if (values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(m_layout.YAxisID, m_layResponse)] == null)
                            {
                                y = 0.0; //default value
                            }
                            else if (Double.TryParse(values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(m_layout.YAxisID, m_layResponse)].ToString(), out v))
                            {
                                y = v;
                            }
                            else
                            {
                                value = false;
                            }
                        }
                        else
                        {
                            value = false;
                        }

                        double sizeValue;
                        // Size never drops a row: an empty, unparsable or unavailable size cell
                        // gives the bubble the shared size 5.
                        if (sizeIndex < columsLength)
                        {
                            if (values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(m_layout.RadiusID, m_layResponse)] == null)
                            {
                                sizeValue = 5.0; //value of all bubble as same size.
                            }
                            else if (Double.TryParse(values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(m_layout.RadiusID, m_layResponse)].ToString(), out v))
                            {
                                sizeValue = v;
                            }
                            else
                            {
                                sizeValue = 5.0; //value of all bubble as same size.
                            }
                        }
                        else
                        {
                            sizeValue = 5.0; //value of all bubble as same size.
                        }
                        Brush brushColor = null;
                        double colorValue;
                        // With a color block, an empty or unparsable cell gives NaN. NaN fails
                        // every comparison below, so it never moves the color range.
                        if (_UserDefinedColorBlock && colorIndex < columsLength)
                        {
                            if (values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(m_layout.ColorID, m_layResponse)] == null)
                            {
                                colorValue = Double.NaN;
                            }
                            else if (Double.TryParse(values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(m_layout.ColorID, m_layResponse)].ToString(), out v))
                            {
                                colorValue = v;
                            }
                            else
                            {
                                colorValue = Double.NaN;
                            }

                            // Get actual alert brush based on value:
                            var block = m_layout.CoreLayout.GetBlockByID(m_layout.ColorID);
                            // An alert on the color block sets a brush chosen from the block's
                            // first alert for the cell value.
                            if (block != null && block.AlertType != AlertTypeEnum.None)
                            {
                                object blockValue = values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(m_layout.ColorID, m_layResponse)] ?? string.Empty;
                                // When the alert is driven by another block of this layout, that
                                // block's cell replaces the color cell as the alert input.
                                if (m_layout.CoreLayout.Blocks.ContainsKey(block.AlertByBlockID))
                                {
                                    blockValue = values[rowIndex, m_layout.CoreLayout.GetColumnPositionInResult(block.AlertByBlockID, m_layResponse)] ?? string.Empty;    // If not empty, alert by another block id. 
                                }

                                // For example, a blank cell is tested against the alert as 0; text
                                // that still fails to parse leaves brushColor null.
                                string dataToUse = blockValue.ToString() == string.Empty ? "0" : blockValue.ToString();

                                double newBlockValue;

                                if (Double.TryParse(dataToUse, out newBlockValue))
                                {
                                    brushColor = AlertUtils.GetBrushBasedOnValue(block.FirstAlert, newBlockValue);
                                }
                            }
                        }
                        else if (!_UserDefinedColorBlock)
                        {
                            // Grouped mode colors by group: every row under the break row at index
                            // 7 gets color value 7, so bubbles of one group share a color.
                            colorValue = encapsulatingBreakRowPosition;
                        }
                        else
                        {
                            colorValue = Double.NaN;
                        }

                        // Only points with readable X and Y count toward the ranges; for example,
                        // sizes 3, 5 and 8 give MinSizeValue 3 and MaxSizeValue 8.
                        if (value)
                        {
                            if (colorValue < minColorValue)
                            {
                                minColorValue = colorValue;
                            }
                            if (colorValue > maxColorValue)
                            {
                                maxColorValue = colorValue;
                            }
                            if (sizeValue > maxSizeValue)
                            {
                                maxSizeValue = sizeValue;
                            }
                            if (sizeValue < minSizeValue)
                            {
                                minSizeValue = sizeValue;
                            }

                            // With a color block, the parent ID is the negated row index, for
                            // example -12 for row 12. In grouped mode it is the break row index,
                            // and the name gains that break row's label on a new line.
                            int breakPosition = _UserDefinedColorBlock ? -rowIndex : encapsulatingBreakRowPosition;
                            name = _UserDefinedColorBlock ? name : name + GetTheParentName(breakPosition);
                            string pointText = GetDataOnThatPoint(rowIndex);
                            TriPoint point = new TriPoint(name, new BubbleID(breakPosition, rowIndex), x, y, sizeValue, colorValue, pointText, brushColor);

                            // Re-apply property set by user if exist
                            if (existingPoint != null)
                            {
                                // The new point replaces the old one but keeps its highlight, and
                                // it stays marked for drawing if the old one was drawn or marked.
                                point.IsHighlited = existingPoint.IsHighlited;

                                if (existingPoint.MustBeDrawn || existingPoint.Drawn)
                                {
                                    point.MustBeDrawn = true;
                                }

                                _data.Remove(existingPoint);
                            }

                            // Replaced points move to the end of the list, so an earlier sort no
                            // longer holds; this is why isSorted is cleared below.
                            _data.Add(point);
                            value = true;
                        }
                        else if (existingPoint != null)
                        {
                            // A row that had a point but now has unreadable X or Y loses that
                            // point.
                            _data.Remove(existingPoint);
                        }
                    }
                }

                isSorted = false;

                // If no row was counted, each min stays at positive infinity and each max at
                // negative infinity.
                this.minColorValue = minColorValue;
                this.maxColorValue = maxColorValue;
                this.maxSizeValue = maxSizeValue;
                this.minSizeValue = minSizeValue;
            }
        }

        /// <summary>
        /// Returns the given row's label on a new line, or an empty string for an index outside the
        /// row attributes, such as a negative one.
        /// </summary>
        private string GetTheParentName(int parentRowPosition)
        {
            if (parentRowPosition >= 0 && parentRowPosition < rowAttributes.Length)
            {
                // The name cell must hold a string or null for this cast.
                return "\r\n" + (string)rawData[parentRowPosition, BLOCKNAMEPOSITION];
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds a bubble's text from one result row: one "Label: value" line per qualifying
        /// column, in column order.
        /// </summary>
        private string GetDataOnThatPoint(int triPointId)
        {
            StringBuilder sb = new StringBuilder();

            // Column 0 is skipped. Columns whose block is not in this layout or is hidden, and
            // cells that are empty or non-numeric, add nothing.
            for (int index = 1; index < m_layResponse.SpreadColAttributes.Length; index++)
            {
                SpreadColAttribute colAttribute = m_layResponse.SpreadColAttributes[index];

                if (m_layout.CoreLayout.Blocks.ContainsKey(colAttribute.BlockID))
                {
                    Block colBlock = m_layout.CoreLayout.Blocks[colAttribute.BlockID];

                    if (!colBlock.Hidden && (rawData[triPointId, index] != null))
                    {
                        double value;
                        if (Double.TryParse(rawData[triPointId, index].ToString(), out value))
                        {
                            // The number uses the block's decimal digits in the current culture;
                            // for example, 1234.5 with 2 digits gives 1,234.50 under an English
                            // culture.
                            sb.Append(Localize.CapsuleWithCheckDesignMode(colBlock.Label) + ": " + value.ToString("N" + colBlock.DecDigits) + "\r\n");
                        }
                    }
                }
            }

            return sb.ToString();
        }

        public string GetEntityName()
        {
            if (m_layout != null && m_layout.CoreLayout != null && m_layout.CoreLayout.Entities.Count > 0)
            {
                var ddict = BoardContext.Current.GetDataDictionary(m_layout.CoreLayout.DatabaseName);
                var entity = ddict.Entities[m_layout.CoreLayout.Entities[0].EntityIdx];
                string entityDescription = Localize.CapsuleWithCheckDesignMode(entity.Description);
            }

            return string.Empty;
        }

        public string XAxisName
        {
            get
            {
                // Only the upper bound is checked; NotFoundIndex 99 maps to position 97, which
                // gives an empty string unless there are more than 97 blocks.
                if ((xIndex - StartColumn) >= axisNames.Length)
                {
                    return string.Empty;
                }
                return axisNames[xIndex - StartColumn];
            }
            set
            {
                // The first block with an equal label wins, using ordinal, case-sensitive
                // equality. Every assignment, even of the same label, rebuilds the point list from
                // the stored grid.
                bool found = false;
                for (int i = 0; i < axisNames.Length; i++)
                {
                    if (axisNames[i].Equals(value))
                    {
                        xIndex = i + StartColumn;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // An unknown label stores NotFoundIndex; the getter then returns an empty
                    // string, and on grids of up to 99 columns every row is dropped.
                    xIndex = NotFoundIndex;
                }

                PopulateList(rowAttributes, rawData);
            }
        }

        public string YAxisName
        {
            get
            {
                if ((yIndex - StartColumn) >= axisNames.Length)
                {
                    return string.Empty;
                }
                return axisNames[yIndex - StartColumn];
            }
            set
            {
                bool found = false;
                for (int i = 0; i < axisNames.Length; i++)
                {
                    if (axisNames[i].Equals(value))
                    {
                        yIndex = i + StartColumn;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // An unknown Y label drops rows in the same way as an unknown X label.
                    yIndex = NotFoundIndex;
                }

                PopulateList(rowAttributes, rawData);
            }
        }

        public string ZAxisName
        {
            get
            {
                if ((zIndex - StartColumn) >= axisNames.Length)
                {
                    return string.Empty;
                }

                return axisNames[zIndex - StartColumn];
            }
            set
            {
                bool found = false;
                for (int i = 0; i < axisNames.Length; i++)
                {
                    if (axisNames[i].Equals(value))
                    {
                        zIndex = i + StartColumn;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    zIndex = NotFoundIndex;
                }

                PopulateList(rowAttributes, rawData);
            }
        }

        public string SizeAxisName
        {
            get
            {
                if ((sizeIndex - StartColumn) >= axisNames.Length)
                {
                    return string.Empty;
                }

                return axisNames[sizeIndex - StartColumn];
            }
            set
            {
                bool found = false;
                for (int i = 0; i < axisNames.Length; i++)
                {
                    if (axisNames[i].Equals(value))
                    {
                        sizeIndex = i + StartColumn;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // On grids of up to 99 columns, an unknown size label makes every bubble size
                    // 5.
                    sizeIndex = NotFoundIndex;
                }

                PopulateList(rowAttributes, rawData);
            }
        }

        public string ColorAxisName
        {
            get
            {
                if ((colorIndex - StartColumn) >= axisNames.Length)
                {
                    return string.Empty;
                }

                return axisNames[colorIndex - StartColumn];
            }
            set
            {
                bool found = false;
                for (int i = 0; i < axisNames.Length; i++)
                {
                    if (axisNames[i].Equals(value))
                    {
                        colorIndex = i + StartColumn;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // On grids of up to 99 columns, an unknown color label gives NaN colors unless
                    // colors come from break rows.
                    colorIndex = NotFoundIndex;
                }

                PopulateList(rowAttributes, rawData);
            }
        }

        public double MaxColorValue
        {
            get
            {
                return maxColorValue;
            }
        }

        public double MinColorValue
        {
            get
            {
                return minColorValue;
            }
        }

        public double MinSizeValue
        {
            get
            {
                return minSizeValue;
            }
        }

        public double MaxSizeValue
        {
            get
            {
                return maxSizeValue;
            }
        }

        /// <summary>
        /// Returns the label array itself, in the Guid order of the layout's blocks, so changes
        /// made through it reach the axis lookups.
        /// </summary>
        public string[] Blocks
        {
            get
            {
                return axisNames;
            }
        }
        /// <summary>
        /// Cleared by every PopulateList run with data, because replaced points are appended at the
        /// end.
        /// </summary>
        public bool IsSorted
        {
            get
            {
                return isSorted;
            }
            set { isSorted = value; }
        }
        /// <summary>
        /// The setter swaps in a whole list; later rebuilds search and merge into that list.
        /// </summary>
        public List<TriPoint> Data
        {
            get
            {
                return _data;
            }
            set { _data = value; }
        }
    }

    ///<summary>
    /// The ID of the #TriPoint
    ///</summary>
    public class BubbleID
    {
        /// <summary>
        /// As BubbleData builds it, the parent ID is the break row index in grouped mode or the
        /// negated row index otherwise, and Id is the row index.
        /// </summary>
        private readonly int _parentID;
        private readonly int _ID;
        ///<summary>
        /// Parent ID
        ///</summary>
        ///<value>
        /// Corresponds to the parent ID
        ///</value>
        public int ParentId
        {
            get
            {
                return _parentID;
            }
        }
        ///<summary>
        /// ID
        ///</summary>
        ///<value>
        /// Corresponds to the ID
        ///</value>
        public int Id
        {
            get
            {
                return _ID;
            }
        }
        ///<summary>
        /// Constructor!
        ///</summary>
        ///<param name="parentId">
        /// Parent ID
        ///</param>
        ///<param name="id">
        /// The actual ID
        ///</param>
        public BubbleID(int parentId, int id)
        {
            _ID = id;
            _parentID = parentId;
        }
    }
}
