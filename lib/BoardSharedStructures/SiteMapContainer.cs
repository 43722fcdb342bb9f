using System;

namespace BoardSharedStructures
{
    public class SiteMapContainer
    {
    }
}
