using System;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// Drills through to the source records of the cell drilled from.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class DrillThroughDrillDownAction : AbstractDrillDownAction
    {
        /// <summary>
        /// Creates a drill-through on the first source.
        /// </summary>
        public DrillThroughDrillDownAction()
        {
        }

        /// <summary>
        /// Creates a drill-through on the given source.
        /// </summary>
        public DrillThroughDrillDownAction(int idx)
        {
            Idx = idx;
        }

        /// <summary>
        /// The drill-through source (query) of the database.
        /// </summary>
        [DataMember]
        public int Idx { get; set; }
    }
}
