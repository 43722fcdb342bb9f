/*
 * Abstract base for controls that show a value, adding bold and italic text, a button action with
 * an optional procedure and target screen, and a flag for propagating selection.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
using Procedures;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://schemas.vendor.example/Schemas/")]
    public abstract class iOSValueControl : iOSControl
    {
        [DataMember]
        [DefaultValue(false)]
        [XmlAttribute]
        public bool IsBold { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool IsItalic { get; set; }

        [DataMember]
        [XmlAttribute]
        [DefaultValue(ButtonActionType.None)]
        public ButtonActionType ActionType { get; set; }

        /// <summary>
        /// Written as a child element, not an attribute, since the procedure is an object rather
        /// than a simple value.
        /// </summary>
        [DataMember]
        [DefaultValue(null)]
        [XmlElement]
        public CoreProcedure CoreProcedure { get; set; }

        /// <summary>
        /// XmlSerializer matches this method by its name and leaves GoToScreenID out while it is
        /// Guid.Empty.
        /// </summary>
        public bool ShouldSerializeGoToScreenID()
        {
            return GoToScreenID != Guid.Empty;
        }

        [DataMember]
        [XmlAttribute]
        public Guid GoToScreenID { get; set; }

        [DataMember]
        [DefaultValue(false)]
        [XmlAttribute]
        public bool PropagateSelect { get; set; }
    }
}
