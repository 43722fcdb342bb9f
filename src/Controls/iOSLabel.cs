/*
 * Label description adding font size, caption, alignment and corner radius to iOSValueControl's
 * text style and action settings; Accept sends it to the visitor's label overload.
 */
using System.Runtime.Serialization;
using System.Windows;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://schemas.vendor.example/Schemas/")]
    public class iOSLabel : iOSValueControl
    {
        /// <summary>
        /// Has no DefaultValue, so XmlSerializer always writes FontSize.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public double FontSize { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string CaptionText { get; set; }

        [DataMember]
        [XmlAttribute]
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment HAlignment { get; set; }

        /// <summary>
        /// Also without a DefaultValue, so the vertical alignment is always written.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public VerticalAlignment VAlignment { get; set; }

        [DataMember]
        [DefaultValue("0,0,0,0")]
        [XmlAttribute]
        public string CornerRadius { get; set; }

        public override void Accept(IiOSControlVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
