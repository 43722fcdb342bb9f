using System;

namespace BoardSharedStructures
{
    public class BoardClientException : Exception
    {
    }
}
