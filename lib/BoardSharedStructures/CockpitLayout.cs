using System;

namespace BoardSharedStructures
{
    public class CockpitLayout
    {
    }
}
