using System;

namespace BoardSharedStructures
{
    public class SiteMapFolder
    {
    }
}
