using System;

namespace BoardSharedStructures
{
    public class SiteMapDefinition
    {
    }
}
