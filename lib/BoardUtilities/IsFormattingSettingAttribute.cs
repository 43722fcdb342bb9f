using System;

namespace BoardUtilities
{
    public class IsFormattingSettingAttribute : Attribute
    {
    }
}
