using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control of the DravaBex family (transition and bubble controls).
    /// </summary>
    public interface IDravaBexControl
    {
    }
}
