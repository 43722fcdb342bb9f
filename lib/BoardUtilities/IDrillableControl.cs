using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that supports drill-down on its values.
    /// </summary>
    public interface IDrillableControl
    {
    }
}
