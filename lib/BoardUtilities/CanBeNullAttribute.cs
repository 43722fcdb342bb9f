using System;

namespace BoardUtilities
{
    public class CanBeNullAttribute : Attribute
    {
    }
}
