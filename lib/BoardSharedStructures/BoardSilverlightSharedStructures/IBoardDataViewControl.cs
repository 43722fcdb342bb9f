using System;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// A data view control.
    /// </summary>
    public interface IBoardDataViewControl
    {
    }
}
