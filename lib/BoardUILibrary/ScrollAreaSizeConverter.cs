using System;

namespace BoardUILibrary
{
    public class ScrollAreaSizeConverter
    {
    }
}
