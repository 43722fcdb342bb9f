using System;

namespace BoardUtilities
{
    public class IsStyleSettingAttribute : Attribute
    {
    }
}
