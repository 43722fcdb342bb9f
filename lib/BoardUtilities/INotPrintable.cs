using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that is left out of printing.
    /// </summary>
    public interface INotPrintable
    {
    }
}
