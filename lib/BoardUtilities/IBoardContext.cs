using System;

namespace BoardUtilities
{
    /// <summary>
    /// The client context (capsule, screens, databases) as seen from the utility layer, so it
    /// can be handed to worker threads; see <see cref="BoardContextExtensions.AsCurrent"/>.
    /// </summary>
    public interface IBoardContext
    {
    }
}
