using System;

namespace Procedures
{
    /// <summary>
    /// A pager that runs a procedure when a member is chosen.
    /// </summary>
    public interface IPagerWithTrigger
    {
        /// <summary>
        /// The procedure run on selection; null for none.
        /// </summary>
        PagerTriggerCoreProcedure OnSelectCoreProcedure { get; set; }
    }
}
