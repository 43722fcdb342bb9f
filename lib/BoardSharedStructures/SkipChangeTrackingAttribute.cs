using System;

namespace BoardSharedStructures
{
    public class SkipChangeTrackingAttribute : Attribute
    {
    }
}
