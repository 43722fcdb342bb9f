using System;

namespace BoardUtilities
{
    /// <summary>
    /// States that the marked element may hold or return null; callers must check.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Method | AttributeTargets.Delegate | AttributeTargets.Event, AllowMultiple = false, Inherited = true)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
