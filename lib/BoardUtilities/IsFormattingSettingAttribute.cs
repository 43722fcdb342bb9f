using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a configuration property as a formatting setting: copy, paste and clear formatting
    /// carry the properties that bear it from one control to another.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class IsFormattingSettingAttribute : Attribute
    {
    }
}
