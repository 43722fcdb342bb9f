using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a trellis: a control that repeats a source control once per element of an entity.
    /// </summary>
    public interface IBoardTrellisControl
    {
    }
}
