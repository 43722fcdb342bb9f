using System;

namespace BoardSharedStructures
{
    public class SiteMapNode
    {
    }
}
