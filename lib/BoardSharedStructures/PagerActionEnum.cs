using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The moves of a pager through its members.
    /// </summary>
    public enum PagerActionEnum
    {
        NavigateNext,
        NavigatePrevious,
    }
}
