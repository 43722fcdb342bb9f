using System;

namespace BoardSilverlightSharedStructures
{
    public static class EnumUtils
    {
    }
}
