/*
 * Serializable bundle of edited cells together with the layout they belong to, the control and
 * sender ids, and a group-flattening flag, sent as one data-entry payload.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BoardSharedStructures;
using System.Runtime.Serialization;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class DataEntryComponents
    {
        [DataMember]
        public List<BoardSharedStructures.SpreadCellChangedClass> Cells { get; set; }
        [DataMember]
        public CoreLayout CoreLayout { get; set; }

        [DataMember]
        public Guid ControlGuid { get; set; }

        [DataMember]
        public Guid SenderID { get; set; }

        [DataMember]
        public bool FlattenGroups { get; set; }
    }
}
