using System;

namespace BoardSharedStructures
{
    public class BoardException : Exception
    {
    }
}
