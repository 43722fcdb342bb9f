using System;

namespace BoardSharedStructures
{
    public class SortStringComparer
    {
    }
}
