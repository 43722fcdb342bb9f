using System;

namespace BoardUILibrary
{
    public class SortTemporalComparer
    {
    }
}
