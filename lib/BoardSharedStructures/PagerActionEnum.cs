using System;

namespace BoardSharedStructures
{
    public enum PagerActionEnum
    {
        NavigateNext,
        NavigatePrevious,
    }
}
