using System;
using System.Runtime.Serialization;
using BoardSharedStructures;

namespace Procedures
{
    /// <summary>
    /// A procedure run when a screen opens, or after data is entered in a grid.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class OnOpenCoreProcedure : CoreProcedure
    {
        /// <summary>
        /// The procedure runs before the layouts of the screen, which then refresh after it.
        /// </summary>
        [DataMember]
        public bool ExecuteBeforeLayouts { get; set; }
    }
}
