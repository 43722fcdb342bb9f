/*
 * Describes a rectangle with an optional tooltip and a row position, serializable as a data
 * contract and as XML attributes, with Width and Height written as W and H.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class ClickableSection
    {
        [DataMember]
        [XmlAttribute]
        [DefaultValue(0D)]
        public double X { get; set; }
        [DataMember]
        [XmlAttribute]
        [DefaultValue(0D)]
        public double Y { get; set; }
        [DataMember]
        [XmlAttribute("W")]
        [DefaultValue(0D)]
        public double Width { get; set; }
        [DataMember]
        [XmlAttribute("H")]
        [DefaultValue(0D)]
        public double Height { get; set; }

        /// <summary>
        /// XmlSerializer finds this method by its naming pattern, so the Tooltip attribute is left
        /// out whenever the text is null or empty.
        /// </summary>
        public bool ShouldSerializeTooltip()
        {
            return !String.IsNullOrEmpty(this.Tooltip);
        }

        [DataMember]
        [XmlAttribute]
        public string Tooltip { get; set; }

        [DataMember]
        [XmlAttribute]
        public int RowPosition { get; set; }
    }
}
