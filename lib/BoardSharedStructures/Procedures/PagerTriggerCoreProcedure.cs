using System;
using System.Runtime.Serialization;
using BoardSharedStructures;

namespace Procedures
{
    /// <summary>
    /// A procedure run when a member is chosen in a pager.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class PagerTriggerCoreProcedure : CoreProcedure
    {
        /// <summary>
        /// The layouts of the screen are not refreshed after the procedure.
        /// </summary>
        [DataMember]
        public bool DisableLayoutRefresh { get; set; }

        /// <summary>
        /// The procedure also runs, and the layouts refresh, when the pager is reset.
        /// </summary>
        [DataMember]
        public bool RefreshAlsoOnReset { get; set; }
    }
}
