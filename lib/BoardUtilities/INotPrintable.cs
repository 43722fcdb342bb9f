using System;

namespace BoardUtilities
{
    public interface INotPrintable
    {
    }
}
