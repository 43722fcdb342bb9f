/*
 * Turns plain-text clipboard data into a rectangular array of cell strings, with optional
 * delimited (quoted) cells. GetCellValues gets the data as a stream or a string, then calls
 * ReadLine until it returns false. Each call moves a shared position index past one row. ReadLine
 * either splits an undelimited row directly or calls ReadDelimitedCell once per cell, and
 * UnescapeDelimiter turns escape sequences back into the delimiter. Every separator and delimiter
 * match goes through StartsWith, which never matches an empty string, so empty settings switch
 * those checks off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Handles parsing values from a clipboard format
    /// </summary>
    internal class PlainTextClipboardEncoding : ClipboardEncoding
    {
        private string _rowSeparator;
        private string _cellSeparator;
        private string _cellDelimiter;
        /// <summary>
        /// Characters that make an undecided cell count as delimited; when empty, an opening
        /// delimiter alone does.
        /// </summary>
        private char[] _delimiterCriteria;
        /// <summary>
        /// Full escape sequence: the given prefix, or the delimiter itself when none is given,
        /// followed by the delimiter.
        /// </summary>
        private string _delimiterEscape;
        private Encoding _encoding;

        /// <summary>
        /// Initializes a new instance of the PlainTextClipboardEncoding class
        /// </summary>
        public PlainTextClipboardEncoding(string rowSeparator, string cellSeparator, string cellDelimiter, char[] delimiterCriteria, string delimiterEscape, Encoding encoding)
        {
            // Null separators and delimiter become empty strings, which StartsWith never matches.
            _rowSeparator = rowSeparator ?? string.Empty;
            _cellDelimiter = cellDelimiter ?? string.Empty;
            _cellSeparator = cellSeparator ?? string.Empty;
            _delimiterCriteria = delimiterCriteria ?? new char[0];
            // With a double-quote delimiter and a null escape this gives two double quotes; with a
            // backslash escape it gives a backslash followed by a double quote.
            _delimiterEscape = (delimiterEscape ?? _cellDelimiter) + _cellDelimiter;
            // May stay null; stream data is then read as UTF-8.
            _encoding = encoding;
        }

        /// <summary>
        /// Reads a clipboard data object and returns a 2-dimensional array of cell values
        /// represented by strings
        /// </summary>
        public override string[,] GetCellValues(string format, IDataObject dataObject)
        {
            // A missing format and null data both give null rather than an empty array.
            object clipboardObject = dataObject.GetDataPresent(format) ? dataObject.GetData(format) : null;
            if (clipboardObject == null)
                return null;

            var clipboardStream = clipboardObject as System.IO.Stream;
            string clipboardString = null;
            if (clipboardStream != null)
            {
                // Disposing the reader also closes the clipboard stream.
                using (var reader = new System.IO.StreamReader(clipboardStream, _encoding ?? Encoding.UTF8))
                {
                    clipboardString = reader.ReadToEnd();
                }
            }
            else
            {
                clipboardString = clipboardObject as string;
            }

            if (string.IsNullOrEmpty(clipboardString))
                return null;

            string[,] cellValues = null;
            if (clipboardString != null)
            {
                int position = 0;
                var rows = new List<string[]>();
                string[] cells;
                int maxColumnCount = 0;
                // Each call reads one row and advances position past it; rows may have different
                // cell counts.
                while (ReadLine(clipboardString, ref position, out cells))
                {
                    if (cells == null)
                        cells = new string[0];

                    rows.Add(cells);
                    maxColumnCount = Math.Max(maxColumnCount, cells.Length);
                }

                // Rows are padded to the widest one: rows [a, b] and [c] give a 2 by 2 array whose
                // cell [1,1] is the empty string.
                cellValues = new string[rows.Count, maxColumnCount];
                for (int i = 0, n = rows.Count; i < n; i++)
                {
                    cells = rows[i];
                    for (int j = 0; j < maxColumnCount; j++)
                    {
                        string value;
                        if (j < cells.Length)
                            value = cells[j];
                        else
                            value = string.Empty;

                        cellValues[i,j] = value;
                    }
                }
            }

            return cellValues;
        }

        /// <summary>
        /// Reads a row of cell values from a string
        /// </summary>
        /// <remarks>
        /// ReadLine is intended to be called repeatedly until it returns false
        /// </remarks>
        private bool ReadLine(string data, ref int position, out string[] cells)
        {
            int dataLength = data.Length;
            if (position >= 0 && position < (data.Length))
            {
                var cellCollection = new List<string>();
                int rowSeparatorLength = _rowSeparator.Length;
                // A row that begins with the row separator is an empty row: it yields a
                // zero-length cell array and only skips the separator.
                if (!StartsWith(data, position, _rowSeparator))
                {
                    // Without a delimiter there is no quoting, so the row runs to the next row
                    // separator or the end and is split keeping empty cells: a, tab, tab, b with a
                    // tab separator gives a, empty, b.
                    if (_cellDelimiter.Length == 0)
                    {
                        int rowEndPosition = data.IndexOf(_rowSeparator, position);
                        string cellValues;
                        if (rowEndPosition < 0)
                        {
                            cellValues = data.Substring(position);
                            position = dataLength;
                        }
                        else
                        {
                            cellValues = data.Substring(position, rowEndPosition - position);
                            position = rowEndPosition + _rowSeparator.Length;
                        }

                        var cells2 = cellValues.Split(new string[] { _cellSeparator }, StringSplitOptions.None);
                        cellCollection.AddRange(cells2);
                    }
                    else while (position < dataLength)
                    {
                        bool isEndOfLine;
                        // Cells are read until one ends at a row separator or the data runs out.
                        var cell = ReadDelimitedCell(data, ref position, out isEndOfLine);
                        if (position == dataLength && cell == "\0"
                            && cellCollection.Count == 0)
                        {
                            // this ensures there aren't an extra null cell retrieved if a new line
                            // is included at the end
                            cells = null;
                            return false;
                        }
                        cellCollection.Add(cell);
                        if (isEndOfLine)
                            break;
                    }
                }
                else
                {
                    position += rowSeparatorLength;
                }
                cells = cellCollection.ToArray();
                return true;
            }

            cells = null;
            return position < data.Length;
        }

        /// <summary>
        /// Reads a single delimited cell value
        /// </summary>
        private string ReadDelimitedCell(string data, ref int position, out bool isEndOfLine)
        {
            // inDelimiter has three states: false for a cell that does not open with the
            // delimiter, true once it is known to be delimited, and null while undecided.
            // Separators end the cell only while it is not true.
            int delimiterLength = _cellDelimiter.Length;
            int separatorLength = _cellSeparator.Length;
            int escapeLength = _delimiterEscape.Length;
            int dataLength = data.Length;
            int rowSeparatorLength = _rowSeparator.Length;
            bool? inDelimiter = null;

            isEndOfLine = false;
            int beginningCellPosition = position;
            // An opening delimiter is skipped, but beginningCellPosition still points at it; the
            // closing branches below strip it.
            if (position + delimiterLength <= dataLength)
            {
                if (!StartsWith(data, position, _cellDelimiter))
                    inDelimiter = false;
                else
                {
                    position += delimiterLength;
                    if (_delimiterCriteria.Length == 0)
                        inDelimiter = true;
                }
            }
            
            while (position < data.Length)
            {
                // Escape sequences are skipped whole, so an escaped delimiter inside a cell is
                // never taken as the closing one.
                if ((inDelimiter == true || inDelimiter == null) && StartsWith(data, position, _delimiterEscape))
                {
                    inDelimiter = true;
                    position += escapeLength;
                    continue;
                }
                else if (inDelimiter == null && Array.IndexOf(_delimiterCriteria, data[position]) >= 0)
                {
                    // A criteria character in an undecided cell makes it delimited, so later
                    // separators become part of its text.
                    inDelimiter = true;
                    position += 1;
                    continue;
                }

                if ((inDelimiter != true) && StartsWith(data, position, _cellSeparator))
                {
                    var cell = data.Substring(beginningCellPosition, position - beginningCellPosition);
                    position += separatorLength;
                    return UnescapeDelimiter(cell, inDelimiter);
                }
                else if ((inDelimiter != true) && StartsWith(data, position, _rowSeparator))
                {
                    var cell = data.Substring(beginningCellPosition, position - beginningCellPosition);
                    isEndOfLine = true;
                    position += rowSeparatorLength;
                    return UnescapeDelimiter(cell, inDelimiter);
                }
                else if ((inDelimiter == true || inDelimiter == null) && StartsWith(data, position, _cellDelimiter))
                {
                    // A delimiter followed by a separator closes the cell. With a tab separator
                    // and double-quote delimiter, on quote, a, tab, b, quote, tab, c: reading
                    // starts at index 1, the inner tab is text, the quote at index 4 is followed
                    // by a tab, so the cell is indices 1 to 3 and position moves to 6.
                    if (StartsWith(data, position + delimiterLength, _cellSeparator))
                    {
                        beginningCellPosition += delimiterLength;
                        var cell = data.Substring(beginningCellPosition, position - beginningCellPosition);
                        position += delimiterLength + separatorLength;
                        return UnescapeDelimiter(cell, inDelimiter);
                    }
                    else if (StartsWith(data, position + delimiterLength, _rowSeparator))
                    {
                        // At a row end, a delimited cell drops both delimiters, while an undecided
                        // one keeps them in the returned text.
                        if (inDelimiter == true)
                            beginningCellPosition += delimiterLength;
                        else
                            position += delimiterLength;
                        var cell = data.Substring(beginningCellPosition, position - beginningCellPosition);
                        if (inDelimiter == true)
                            position += delimiterLength;
                        position += rowSeparatorLength;
                        isEndOfLine = true;
                        return UnescapeDelimiter(cell, inDelimiter);
                    }
                    else
                    {
                        // A delimiter followed by anything else stays in the text and reading goes
                        // on.
                        position += delimiterLength;
                        continue;
                    }
                }

                position += 1;
            }

            // Data ends without a closing separator: a quoted cell has its delimiters trimmed and
            // is unescaped, otherwise the rest is returned as is; isEndOfLine is not set.
            if (inDelimiter == true && dataLength - beginningCellPosition >= 2 * delimiterLength
                && StartsWith(data, dataLength - delimiterLength, _cellDelimiter))
                return UnescapeDelimiter(data.Substring(beginningCellPosition + delimiterLength,
                    dataLength - beginningCellPosition - 2 * delimiterLength), inDelimiter);
            return data.Substring(beginningCellPosition, dataLength - beginningCellPosition);
        }

        /// <summary>
        /// Returns a value indicating whether the specified string appears in the data at the
        /// specified position
        /// </summary>
        private static bool StartsWith(string data, int index, string comparison)
        {
            int length = comparison.Length;
            if (index + length <= data.Length)
            {
                // Empty comparisons never match, so empty separator or delimiter settings disable
                // their checks.
                if (length == 0)
                    return false;
                if (length == 1)
                    return data[index] == comparison[0];

                // The search covers exactly length characters from index, so it succeeds only on a
                // match at index itself.
                return data.IndexOf(comparison, index, length) == index;
            }

            return false;
        }

        /// <summary>
        /// Unescapes the end cell
        /// </summary>
        private string UnescapeDelimiter(string cell, bool? inDelimiter)
        {
            // Only delimited cells are unescaped; with the default escape, a, two quotes, b
            // becomes a, quote, b.
            if (inDelimiter == true && !string.IsNullOrEmpty(cell))
                cell = cell.Replace(_delimiterEscape, _cellDelimiter);

            return cell;
        }
    }
}
