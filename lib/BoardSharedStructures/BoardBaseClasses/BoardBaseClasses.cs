using System;

namespace BoardSharedStructures.BoardBaseClasses
{
    public class BoardBaseClasses
    {
    }
}
