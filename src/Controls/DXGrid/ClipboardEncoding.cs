/*
 * Base type for clipboard parsers; unless a subclass overrides GetCellValues, parsing yields null,
 * which callers treat as no cells.
 */
using System.Windows;

namespace BoardToolbox.Controls.DXGrid
{
    internal abstract class ClipboardEncoding
    {
        public virtual string[,] GetCellValues(string format, IDataObject dataObject)
        {
            return null;
        }
    }
}
