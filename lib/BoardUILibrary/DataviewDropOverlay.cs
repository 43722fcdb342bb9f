using System;

namespace BoardUILibrary
{
    public class DataviewDropOverlay
    {
    }
}
