using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Marks a property whose changes do not count as changes of the screen (values computed
    /// or shown only, not saved).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class SkipChangeTrackingAttribute : Attribute
    {
    }
}
