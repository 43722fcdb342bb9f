/*
 * Turns clipboard data into a two-dimensional array of cell strings for pasting into a grid.
 * PerformPaste picks a format with GetPreferredPasteFormat, checks that the data object holds it,
 * asks CreateEncoding for a PlainTextClipboardEncoding set up for that format, and hands the
 * parsing to it. Each step returns null when it cannot go on, so an absent data object, no usable
 * format or an unsupported format all reach the caller as null.
 */
using System.Text;
using System;
using System.Windows;

namespace BoardToolbox.Controls.DXGrid
{
    public static class ClipboardHelper
    {
        private static readonly Encoding CsvEncoding = Encoding.UTF8;
        /// <summary>
        /// Character sets handed to PlainTextClipboardEncoding; the general CSV set also lists the
        /// quote and the space, which both Excel sets leave out.
        /// </summary>
        private static readonly char[] CSVCriteria = { ',', '"', '\r', '\n', ' ' };
        private static readonly char[] ExcelTSVCriteria = { '\t', '\r', '\n' };
        private static readonly char[] ExcelCSVCriteria = { ',', '\r', '\n' };

        public static string[,] PerformPaste(IDataObject dataObject)
        {
            //  Get the paste format
            var format = GetPreferredPasteFormat(dataObject);
            if (string.IsNullOrEmpty(format))
                return null;

            //  Check the paste data is present.
            if (dataObject == null) return null;
            if (!dataObject.GetDataPresent(format)) return null;

            //  Create an encoding.
            ClipboardEncoding encoding = CreateEncoding(dataObject, format);

            //  Get the cell values.
            if (encoding == null) return null;
            return encoding.GetCellValues(format, dataObject);
        }

        private static ClipboardEncoding CreateEncoding(IDataObject dataObject, string format)
        {
            //  Depending on the format, return the encoding.

            //  HTML not yet supported.
            if (format == DataFormats.Html)
                return null;

            if (format == DataFormats.CommaSeparatedValue)
            {
                // Data that also carries both the BIFF8 and BIFF5 formats is taken as coming from
                // Excel and gets the narrower ExcelCSVCriteria set.
                if (IsExcelClipboardData(dataObject))
                    return new PlainTextClipboardEncoding(System.Environment.NewLine, ",", "\"", ExcelCSVCriteria, "\"", CsvEncoding);
                return new PlainTextClipboardEncoding(System.Environment.NewLine, ",", "\"", CSVCriteria, "\"", CsvEncoding);
            }

            if (format == DataFormats.Text || format == DataFormats.UnicodeText || format == DataFormats.StringFormat)
                return new PlainTextClipboardEncoding(System.Environment.NewLine, "\t", "\"", ExcelTSVCriteria, "\"", null);

            //  Not supported.
            return null;
        }

        private static bool IsExcelClipboardData(IDataObject dataObject)
        {
            return dataObject != null && dataObject.GetDataPresent("BIFF8") && dataObject.GetDataPresent("BIFF5");
        }

        /// <summary>
        /// Uses the type's full name, namespace included, as the clipboard format string.
        /// </summary>
        internal static string GetClipboardDataFormat(Type type)
        {
            return type.FullName;
        }

        private static string GetPreferredPasteFormat(IDataObject dataObject)
        {
            //  The order of preference is Unicode, Ansi, CSV.

            if (dataObject == null) return string.Empty;
            // UnicodeText is checked before Text and CSV, so the CSV branch in CreateEncoding is
            // reached only when no text format is present.
            if (dataObject.GetDataPresent(DataFormats.UnicodeText)) return DataFormats.UnicodeText;
            if (dataObject.GetDataPresent(DataFormats.Text)) return DataFormats.Text;
            if (dataObject.GetDataPresent(DataFormats.CommaSeparatedValue)) return DataFormats.CommaSeparatedValue;
            return string.Empty;
        }


    }
}
