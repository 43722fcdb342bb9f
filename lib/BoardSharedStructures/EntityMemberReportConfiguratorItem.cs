using System;
using BoardSilverlightSharedStructures;

namespace BoardSharedStructures
{
    /// <summary>
    /// A report configurator item that stands for a member of an entity: dropped on a screen, it
    /// becomes a data view of the entity selected on that member.
    /// </summary>
    [Serializable]
    public class EntityMemberReportConfiguratorItem : ReportConfiguratorItem
    {
        /// <summary>
        /// The database of the entity.
        /// </summary>
        public string DbName { get; set; }

        /// <summary>
        /// The index of the entity.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// The index of the member.
        /// </summary>
        public int MemberIdx { get; set; }
    }
}
