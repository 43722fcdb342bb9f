using System;

namespace BoardSharedStructures
{
    public class EntityMemberReportConfiguratorItem
    {
    }
}
