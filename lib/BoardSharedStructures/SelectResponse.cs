using System;

namespace BoardSharedStructures
{
    public class SelectResponse
    {
    }
}
