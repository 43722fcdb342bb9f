using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a configuration property as part of a control's style: applying a theme or a style
    /// sets the properties that bear it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class IsStyleSettingAttribute : Attribute
    {
    }
}
