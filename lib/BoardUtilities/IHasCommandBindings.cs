using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that installs its own command bindings.
    /// </summary>
    public interface IHasCommandBindings
    {
    }
}
