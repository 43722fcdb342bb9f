using System;

namespace BoardUtilities
{
    public interface IBoardWYSIWYGPrintingObject
    {
    }
}
