using System;

namespace BoardUtilities
{
    /// <summary>
    /// Describes the host a capsule's media are fetched from; handed through to the media
    /// download function.
    /// </summary>
    [Serializable]
    public class HostDescription
    {
    }
}
