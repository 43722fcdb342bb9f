/*
 * Turns a BoardDataTable layout result into a CompressedDataTable. Each GenerateCells call appends
 * a header row built from the column names, then one DataCell row per source row, skipping rows
 * whose first value has an AABM or AEBM row attribute type. Cell formats, row and column
 * attributes, brushes and font families are gathered in per-creator collections, and each cell
 * stores the index that the matching Add call returns. SealDataTable copies those collections into
 * the table's arrays at the moment it is called, so it has to come after every GenerateCells call
 * whose cells should be covered.
 */
namespace DravaBex.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Markup;
    using System.Windows.Media;

    using BoardSharedStructures;
    using BoardSilverlightSharedStructures;
    using BoardUtilities;
    using BoardToolbox.Controls;


    public class CompressedDataTableCreator
    {
        /// <summary>
        /// The output object; the row builders append to its Rows and SealDataTable fills its
        /// lookup arrays and returns this same instance.
        /// </summary>
        private readonly CompressedDataTable dataTable;

        /// <summary>
        /// Cells refer to entries in these collections through the integer that Add returns;
        /// SealDataTable copies each collection into the table's arrays.
        /// </summary>
        private readonly DistinctValuesDictionary<DataCellFormat> _formats = new DistinctValuesDictionary<DataCellFormat>();
        private readonly DistinctValuesDictionary<SpreadRowAttribute> _rowAttributes = new DistinctValuesDictionary<SpreadRowAttribute>();
        private readonly DistinctValuesDictionary<SpreadColAttribute> _colAttributes = new DistinctValuesDictionary<SpreadColAttribute>();
        private readonly DistinctValuesDictionary<Brush> _colors = new DistinctValuesDictionary<Brush>();
        private readonly DistinctValuesDictionary<FontFamily> _fonts = new DistinctValuesDictionary<FontFamily>();

        /// <summary>
        /// Keyed by brush, holding the XAML text of non-solid brushes so that repeated brushes are
        /// written out only once for the life of this creator.
        /// </summary>
        private Dictionary<Brush, string> BrushToStringCache = new Dictionary<Brush, string>();

        /// <summary>
        /// Null columns or groups become empty lists. The given row and column attributes go into
        /// the collections before any cell registers its own.
        /// </summary>
        public CompressedDataTableCreator(SpreadRowAttribute[] rowAttributes, SpreadColAttribute[] colAttributes, List<string> columns, List<string> groups)
        {
            dataTable = new CompressedDataTable();
            dataTable.Columns = columns ?? new List<string>();
            dataTable.Groups = groups ?? new List<string>();
            dataTable.Rows = new List<DataCell[]>();
            _rowAttributes.AddAll(rowAttributes);
            _colAttributes.AddAll(colAttributes);
        }

        /// <summary>
        /// Row and column attributes are converted through DataTableUtils. Colours become a uint
        /// for solid brushes, XAML text for other brushes, and null for null. Fonts become their
        /// ToString text, with null kept. Calling this again rewrites the arrays from the current
        /// collections.
        /// </summary>
        public CompressedDataTable SealDataTable()
        {
            dataTable.CellFormats = _formats.ToArray();
            dataTable.SpreadRowAttributes = _rowAttributes.ToList().Select(a => DataTableUtils.ToRowAttribute(a)).ToArray();
            dataTable.SpreadColAttributes = _colAttributes.ToList().Select(a => DataTableUtils.ToColAttribute(a)).ToArray();
            dataTable.Colors = _colors.ToList().Select(b => BrushToString(b)).ToArray();
            dataTable.FontFamilies = _fonts.ToList().Select(f => f == null ? null : f.ToString()).ToArray();
            return dataTable;
        }

        /// <summary>
        /// A null or empty source table adds nothing, not even a header row. blocks and
        /// editableColumns are indexed by column number, so each must have at least Columns.Count
        /// entries.
        /// </summary>
        public void GenerateCells(BoardDataTable layoutResultsDataTable, CoreLayout coreLayout, LayoutResponse layoutResponse, DataViewPropertiesStruct dataviewProperties, bool[] editableColumns, RowFormatterSettings rowFormatter, bool keepFormattingSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, bool isHtml)
        {
            if (layoutResultsDataTable == null || layoutResultsDataTable.Rows.Count == 0)
            {
                return;
            }

            CreateHeadersRow(layoutResultsDataTable, coreLayout, dataviewProperties, rowFormatter, keepFormattingSettings, lastLayoutAnalysis, isHtml);

            // Fetched once per call and shared by every data row, one Block per column.
            Block[] blocks = layoutResultsDataTable.GetBlocks(coreLayout);

            for (int i = 0; i < layoutResultsDataTable.Rows.Count; i++)
            {
                CreateDataRow(layoutResultsDataTable, coreLayout, dataviewProperties, editableColumns, rowFormatter, keepFormattingSettings, lastLayoutAnalysis, isHtml, blocks, i);
            }
        }

        private void CreateDataRow(BoardDataTable layoutResultsDataTable, CoreLayout coreLayout, DataViewPropertiesStruct dataviewProperties, bool[] editableColumns, RowFormatterSettings rowFormatter, bool keepFormattingSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, bool isHtml, Block[] blocks, int rowNum)
        {
            // Such rows produce no output row, so the output can hold fewer than one header row
            // plus one row per source row.
            if (layoutResultsDataTable.Rows[rowNum][0] is BoardDataViewValue && ((BoardDataViewValue)layoutResultsDataTable.Rows[rowNum][0]).RowAttribute != null && (((BoardDataViewValue)layoutResultsDataTable.Rows[rowNum][0]).RowAttribute.LTVGtype == LTVGenum.AABM || ((BoardDataViewValue)layoutResultsDataTable.Rows[rowNum][0]).RowAttribute.LTVGtype == LTVGenum.AEBM))
            {
                return;
            }

            DataRow thisRow = layoutResultsDataTable.Rows[rowNum];
            int columnCount = layoutResultsDataTable.Columns.Count;
            DataCell[] rowCells = new DataCell[columnCount];
            for (int colNum = 0; colNum < columnCount; colNum++)
            {
                // The neighbours below and to the right are passed on for border calculation. On
                // the last row or last column they are null, and so is any item that is not a
                // BoardDataViewValue.
                BoardDataViewValue underBoardDataViewValue = (rowNum >= layoutResultsDataTable.Rows.Count - 1) ? null : layoutResultsDataTable.Rows[rowNum + 1].ItemArray[colNum] as BoardDataViewValue;
                BoardDataViewValue rightBoardDataViewValue = (colNum >= columnCount - 1) ? null : thisRow[colNum + 1] as BoardDataViewValue;
                Block block = blocks[colNum];
                rowCells[colNum] = CreateCell(thisRow[colNum] as BoardDataViewValue, coreLayout, editableColumns[colNum], 
                                              dataviewProperties, rowFormatter, keepFormattingSettings, lastLayoutAnalysis, 
                                              layoutResultsDataTable, underBoardDataViewValue, rightBoardDataViewValue, 
                                              colNum == 0, block, isHtml);
            }

            dataTable.Rows.Add(rowCells);
        }

        /// <summary>
        /// Uses a direct cast on row 0, so every cell of the first source row must be a
        /// BoardDataViewValue or an InvalidCastException is thrown.
        /// </summary>
        private void CreateHeadersRow(BoardDataTable layoutResultsDataTable, CoreLayout coreLayout, DataViewPropertiesStruct dataviewProperties, RowFormatterSettings rowFormatter, bool keepFormattingSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, bool isHtml)
        {
            DataCell[] headerCells = new DataCell[layoutResultsDataTable.Columns.Count];
            DataRow thisRow = layoutResultsDataTable.Rows[0];

            for (int colNum = 0; colNum < headerCells.Length; colNum++)
            {
                // A synthetic value holding the column name as text, the column attribute taken
                // from row 0, and row position 0.
                BoardDataViewValue headerValue = new BoardDataViewValue
                {
                    FormattedValue = colNum < layoutResultsDataTable.Columns.Count ? layoutResultsDataTable.Columns[colNum].ColumnName : string.Empty,
                    ColumnAttribute = ((BoardDataViewValue)thisRow[colNum]).ColumnAttribute,
                    RowPosition = 0
                };
                BoardDataViewValue underBoardDataViewValue = null;
                BoardDataViewValue rightBoardDataViewValue = null;
                // Header cells are never editable, have no neighbours for borders and have no
                // block.
                headerCells[colNum] = CreateCell(headerValue, coreLayout, false,
                                                 dataviewProperties, rowFormatter, keepFormattingSettings, lastLayoutAnalysis,
                                                 layoutResultsDataTable, underBoardDataViewValue, rightBoardDataViewValue,
                                                 colNum == 0, null, isHtml);
            }

            dataTable.Rows.Add(headerCells);
        }

        /// <summary>
        /// A null value gives a DataCell with default fields and registers no attributes.
        /// OriginalValue is dropped when it is a BoardIntervalTime or an IEnumerable of BLOBType.
        /// Both attributes are passed to Add even when null.
        /// </summary>
        private DataCell CreateCell(BoardDataViewValue val)
        {
            var p = new DataCell();
            if (val != null)
            {
                p.FormattedValue = val.FormattedValue;
                p.RowPosition = val.RowPosition;
                p.ColumnPosition = val.ColumnPosition;
                p.OriginalValue = (val.OriginalValue == null || val.OriginalValue is BoardIntervalTime || val.OriginalValue is IEnumerable<BLOBType>) ? null : val.OriginalValue;
                p.RowAttributeIndex = _rowAttributes.Add(val.RowAttribute);
                p.ColumnAttributeIndex = _colAttributes.Add(val.ColumnAttribute);
            }

            return p;
        }

        /// <summary>
        /// Without keepFormatting only the basic fields from the one-argument overload are filled;
        /// all colour, border, font and format indexes keep their defaults.
        /// </summary>
        private DataCell CreateCell(BoardDataViewValue val, CoreLayout coreLayout, bool blockIsEditable, DataViewPropertiesStruct dataviewProperties, RowFormatterSettings rowFormatter, bool keepFormatting, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, BoardDataTable table, BoardDataViewValue downValue, BoardDataViewValue rightValue, bool isFirstColumn, Block block, bool isHtml)
        {
            var p = CreateCell(val);

            if (val != null)
            {
                if (keepFormatting)             // Save other cell settings
                {
                    p.PreString = val.PreSymbol;
                    p.PostString = val.PostSymbol;

                    // Even row positions count as checkered, so rows 0, 2 and 4 give true and rows
                    // 1 and 3 give false.
                    bool ischeckered = val.RowPosition % 2 == 0;
                    bool isHighlighted = blockIsEditable;
                    // The && short-circuits, so CellIsEditable is only called for editable blocks.
                    bool cellIsEditable = blockIsEditable && DataViewUtils.CellIsEditable(val, coreLayout, blockIsEditable, false, lastLayoutAnalysis, table, false, block, false, false, null, null);
                    DataCellFormat fmt = new DataCellFormat((byte)val.TextAlignment, isHighlighted, val.IsItalic, val.IsBold, cellIsEditable, (byte)val.TextWrapping, val.FontSize);
                    Brush bg = DataViewUtils.GetBackground(null, coreLayout, val, ischeckered, fmt.IsEditable, ref dataviewProperties, rowFormatter, lastLayoutAnalysis, table, block, null, null);
                    Brush fg = DataViewUtils.GetForeground(coreLayout, val, fmt.IsEditable, ref dataviewProperties, rowFormatter, lastLayoutAnalysis, table, block);
                    // Called before the border thickness and colour reads below, which all take
                    // their values from val.
                    DataViewAbstractControl.SetBorderOnValue(val, ref dataviewProperties.BORDER, rowFormatter, coreLayout, rightValue, downValue, isFirstColumn);
                    // The byte cast drops any fraction, so a thickness of 1.5 is stored as 1.
                    p.BottomBorderThicknessEncoded = (byte)val.BottomBorderThickness.Bottom;
                    p.RightBorderThicknessEncoded = (byte)val.RightBorderThickness.Right;
                    p.LeftBorderThicknessEncoded = (byte)val.RightBorderThickness.Left;
                    p.CellFormatIndex = _formats.Add(fmt);
                    p.RightBorderBrushIndex = _colors.Add(val.RightBorderColor);
                    p.BottomBorderBrushIndex = _colors.Add(val.BottomBorderColor);
                    p.BackColorIndex = _colors.Add(bg);
                    p.ForeColorIndex = _colors.Add(fg);
                    p.FontFamilyIndex = _fonts.Add(val.FontFamily);
                    // The HTML strings are stored next to the indexed colours. White is passed as
                    // the fallback for the background, and black for the foreground and border.
                    if (isHtml)
                    {
                        p.BackColorHtml = HtmlUtils.BrushToHtmlString(bg, "#ffffff", false);
                        p.ForeColorHtml = HtmlUtils.BrushToHtmlString(fg, "#000000", false);
                        p.BorderColorHtml = HtmlUtils.BrushToHtmlString(val.RightBorderColor, "#000000", false);
                    }
                }
            }
            return p;
        }

        /// <summary>
        /// Returns object because solid brushes give a packed uint while other brushes give
        /// serialised XAML text.
        /// </summary>
        private object BrushToString(Brush brush)
        {
            if (brush == null)
            {
                return null;
            }
            else if (brush is SolidColorBrush)
            {
                return RGBToInt(((SolidColorBrush)brush).Color);
            }
            else
            {
                string s = null;
                // A cache hit reuses the earlier XAML, so XamlWriter.Save runs once per distinct
                // key.
                if (!BrushToStringCache.TryGetValue(brush, out s))
                {
                    s = XamlWriter.Save(brush);
                    BrushToStringCache.Add(brush, s);
                }
                return s;
            }
        }

        /// <summary>
        /// Packs the colour as ARGB from the high byte down. For example, A=255, R=16, G=32, B=48
        /// gives 0xFF102030.
        /// </summary>
        private uint RGBToInt(Color color)
        {
            uint i = 0;
            i |= color.B;
            i |= (uint)color.G << 8;
            i |= (uint)color.R << 16;
            i |= (uint)color.A << 24;
            return i;
        }
    }
}
