using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How the bubbles of a bubble chart are drawn.
    /// </summary>
    public enum KindOfBubble
    {
        Normal,
        NoText,
        Simple,
    }
}
