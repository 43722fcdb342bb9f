/*
 * Selector control settings: type, display mode, list color and whether only active members are
 * shown; it derives straight from iOSControl, so it has neither a drill target nor a button
 * action.
 */
using System.Runtime.Serialization;
using BoardUtilities;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://schemas.vendor.example/Schemas/")]
    public class iOSSelector : iOSControl
    {
        [XmlAttribute]
        [DataMember]
        [DefaultValue(SelectorType.Summarized)]
        public SelectorType Type { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(false)]
        public bool ShowOnlyActiveMembers { get; set; }

        /// <summary>
        /// Omitted from the XML while it equals 0.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        [DefaultValue(0)]
        public int EIdx { get; set; }

        [DataMember]
        [DefaultValue(DisplayEnum.Customized)]
        [XmlAttribute]
        public DisplayEnum DisplayMode { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string ListForeground { get; set; }

        public override void Accept(IiOSControlVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
