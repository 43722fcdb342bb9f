using System;

namespace BoardUtilities
{
    public class NotNullAttribute : Attribute
    {
    }
}
