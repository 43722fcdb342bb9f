using System;

namespace BoardUILibrary
{
    public class ChartDropOverlay
    {
    }
}
