using System;

namespace BoardSharedStructures
{
    public class ScreenEventArgs : EventArgs
    {
    }
}
