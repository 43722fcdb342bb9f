/*
 * Data contracts that describe a mobile screen. The screen holds its controls and its entity
 * selection definitions, and each definition lists the elements of one entity by index and name. A
 * separate element type pairs an index with a description.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// KnownType lets the serializer accept the selection definition type when it appears in this
    /// contract.
    /// </summary>
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    [KnownType(typeof(BoardMobileEntitySelectionDefinition))]
    public class BoardMobileScreenDefinition
    {
        [DataMember]
        public List<BoardMobileControl> Layouts { get; set; }
        [DataMember]
        public List<BoardMobileEntitySelectionDefinition> SelectionDefinitions { get; set; }
        [DataMember]
        public String DefaultDatabase { get; set; }
    }

    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    [KnownType(typeof(BoardMobileElement))]
    public class BoardMobileEntitySelectionDefinition
    {
        [DataMember]
        public Int32 EntityIdx { get; set; }
        [DataMember]
        public String DataBaseName { get; set; }
        [DataMember]
        public String EntityName { get; set; }
        /// <summary>
        /// Declared as IEnumerable, so the serializer must handle whatever concrete collection is
        /// assigned here.
        /// </summary>
        [DataMember]
        public IEnumerable<BoardMobileElement> Elements { get; set; }
    }

    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class BoardMobileElement
    {
        [DataMember]
        public Int32 ElementIdx { get; set; }

        [DataMember]
        public String ElementName { get; set; }
    }

    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class BoardMobileSelectionElement
    {
        [DataMember]
        public Int32 ElementIdx { get; set; }

        [DataMember]
        public String ElementDescription { get; set; }
    }
}
