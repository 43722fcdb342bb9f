using System;

namespace BoardSharedStructures
{
    public class PointAndClickProvider
    {
    }
}
