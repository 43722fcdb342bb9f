using System;

namespace BoardSharedStructures
{
    public class GridSelectionChangedEventArgs : EventArgs
    {
    }
}
