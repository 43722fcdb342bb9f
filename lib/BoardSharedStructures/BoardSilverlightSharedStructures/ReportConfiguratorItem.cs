using System;

namespace BoardSilverlightSharedStructures
{
    public class ReportConfiguratorItem
    {
    }
}
