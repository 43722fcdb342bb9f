using System;

namespace BoardUtilities
{
    /// <summary>
    /// A screen kept in a pool of compiled screens.
    /// </summary>
    public interface IScreenPoolItem : IDisposable
    {
        /// <summary>
        /// Name of the screen.
        /// </summary>
        string ScreenName { get; }
    }
}
