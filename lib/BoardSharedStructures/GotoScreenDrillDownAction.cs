using System;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// Goes to another screen, selecting there the members of the row drilled from.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class GotoScreenDrillDownAction : AbstractDrillDownAction
    {
        /// <summary>
        /// The screen to go to.
        /// </summary>
        [DataMember]
        public Guid ScreenGuid { get; set; }

        /// <summary>
        /// The block whose cell value names the screen to go to; empty for the fixed screen.
        /// </summary>
        [DataMember]
        public Guid DynamicScreenBasedOnBlock { get; set; }

        /// <summary>
        /// The screen drilled from is refreshed with the selection instead of opening another.
        /// </summary>
        [DataMember]
        public bool Self { get; set; }

        /// <summary>
        /// Where the screen opens.
        /// </summary>
        [DataMember]
        public DrillToScreenMode DrillToScreenMode { get; set; }
    }
}
