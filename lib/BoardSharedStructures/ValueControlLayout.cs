using System;

namespace BoardSharedStructures
{
    public class ValueControlLayout
    {
    }
}
