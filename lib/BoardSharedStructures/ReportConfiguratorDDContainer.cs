using System;

namespace BoardSharedStructures
{
    public class ReportConfiguratorDDContainer
    {
    }
}
