using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that is printed as it looks on the screen.
    /// </summary>
    public interface IBoardWYSIWYGPrintingObject
    {
    }
}
