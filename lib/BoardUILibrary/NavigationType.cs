using System;

namespace BoardUILibrary
{
    public enum NavigationType
    {
        Folder,
        Item,
        FIRSTLEVEL,
        container,
    }
}
