using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// What a site map node opens.
    /// </summary>
    public enum NodeType
    {
        SiteMapScreen,
        SiteMapCapsule,
        singlecapsule,
        Screen,
        Chart,
    }
}
