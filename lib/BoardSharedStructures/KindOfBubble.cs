using System;

namespace BoardSharedStructures
{
    public enum KindOfBubble
    {
        Normal,
        NoText,
        Simple,
    }
}
