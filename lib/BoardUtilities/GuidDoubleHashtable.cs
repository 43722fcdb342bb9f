using System;

namespace BoardUtilities
{
    public class GuidDoubleHashtable
    {
    }
}
