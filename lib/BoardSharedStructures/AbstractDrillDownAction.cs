using System;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// What happens when the user drills from a cell: drill down to another entity, drill through
    /// to the source records, run procedures or go to another screen.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    [KnownType(typeof(ContinueDrillDownAction))]
    [KnownType(typeof(DrillThroughDrillDownAction))]
    [KnownType(typeof(GotoScreenDrillDownAction))]
    [KnownType(typeof(ProcedureDrillDownAction))]
    public abstract class AbstractDrillDownAction
    {
    }
}
