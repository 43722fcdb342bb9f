/*
 * Abstract base adding a screen to drill to; XmlSerializer finds ShouldSerializeDrillToScreenID by
 * name and leaves the ID out while it is Guid.Empty.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    [XmlRoot(Namespace = "http://schemas.vendor.example/Schemas/")]
    [DataContract(Namespace = "http://schemas.vendor.example/Schemas/")]
    public abstract class iOSDrillableControl : iOSControl
    {
        public bool ShouldSerializeDrillToScreenID()
        {
            return DrillToScreenID != Guid.Empty;
        }

        [XmlAttribute]
        [DataMember]
        public Guid DrillToScreenID { get; set; }
    }
}
