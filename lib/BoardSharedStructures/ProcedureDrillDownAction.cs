using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Procedures;

namespace BoardSharedStructures
{
    /// <summary>
    /// Runs procedures with the members of the row drilled from as selection.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class ProcedureDrillDownAction : AbstractDrillDownAction
    {
        /// <summary>
        /// Creates an action with no procedures.
        /// </summary>
        public ProcedureDrillDownAction()
        {
            Procedures = new CoreProcedureList();
        }

        /// <summary>
        /// The procedures offered; the user picks one when there are several.
        /// </summary>
        [DataMember]
        public CoreProcedureList Procedures { get; set; }
    }
}
