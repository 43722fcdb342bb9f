/*
 * Describes a data-view control with cell, header and group-by styling plus the drill target from
 * iOSDrillableControl; Accept sends it to the visitor's data-view overload.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://schemas.vendor.example/Schemas/")]
    public class iOSDataView : iOSDrillableControl
    {
        [DataMember]
        [XmlAttribute]
        [DefaultValue(null)]
        public string CellBorder { get; set; }

        /// <summary>
        /// Has no DefaultValue, so XmlSerializer always writes FontSize, even when it is 0.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public double FontSize { get; set; }

        [DataMember]
        [XmlAttribute]
        [DefaultValue(null)]
        public string GroupByBackground { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(null)]
        public string HeaderBorder { get; set; }

        [XmlAttribute]
        [DefaultValue(null)]
        [DataMember]
        public string GroupByForeground { get; set; }

        public override void Accept(IiOSControlVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
