using System;

namespace BoardUILibrary
{
    public class ItemsSelectedEventArgs : EventArgs
    {
    }
}
