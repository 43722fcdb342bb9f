using System;

namespace BoardUILibrary
{
    public class DialogCloseEventArgs : EventArgs
    {
    }
}
