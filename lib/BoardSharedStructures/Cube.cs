using System;

namespace BoardSharedStructures
{
    public class Cube
    {
    }
}
