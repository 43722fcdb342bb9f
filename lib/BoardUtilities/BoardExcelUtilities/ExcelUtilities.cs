using System;
using System.Diagnostics;
using System.IO;

namespace BoardExcelUtilities
{
    /// <summary>
    /// Hands workbooks to the spreadsheet application of the workstation.
    /// </summary>
    public static class ExcelUtilities
    {
        /// <summary>
        /// Opens the workbook at <paramref name="path"/> with the application registered for its
        /// file type.
        /// </summary>
        public static void OpenExcelFromPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(null, path);
            }
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
