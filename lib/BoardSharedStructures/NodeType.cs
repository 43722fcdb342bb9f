using System;

namespace BoardSharedStructures
{
    public enum NodeType
    {
        SiteMapScreen,
        SiteMapCapsule,
        singlecapsule,
        Screen,
        Chart,
    }
}
