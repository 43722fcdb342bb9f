/*
 * Describes one labelled value row of a screen result, with an optional background brush and a
 * foreground string. Both XmlSerializer and data contracts can serialize it, and all members
 * default to null.
 */
namespace BoardToolbox.Controls
{
    public class ScreenInfoResult
    {
        [System.ComponentModel.DefaultValue(null)]
        [System.Xml.Serialization.XmlAttribute]
        [System.Runtime.Serialization.DataMember]
        public string Label { get; set; }

        [System.ComponentModel.DefaultValue(null)]
        [System.Xml.Serialization.XmlAttribute]
        [System.Runtime.Serialization.DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Unlike the string members, this one has no XmlAttribute, so XmlSerializer writes it as a
        /// child element.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [System.Runtime.Serialization.DataMember]
        public BoardBrush Background { get; set; }

        [System.ComponentModel.DefaultValue(null)]
        [System.Xml.Serialization.XmlAttribute]
        [System.Runtime.Serialization.DataMember]
        public string Foreground { get; set; }
    }
}
