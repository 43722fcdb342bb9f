using System;

namespace BoardSharedStructures
{
    public class DynaWriteControlLayout
    {
    }
}
