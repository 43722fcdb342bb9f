/*
 * Abstract base for the serializable description of a control on a screen, holding the position,
 * size, colors, border and database settings common to every control type. It is set up for both
 * XmlSerializer and DataContractSerializer, and the XmlInclude and KnownType lists name the
 * subtypes so either serializer can read and write them through a base-typed reference. Subtypes
 * implement Accept to pass themselves to the visitor.
 */
using System;
using System.Windows;
using BoardUtilities;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
using Procedures;

namespace BoardToolbox.Controls
{
    [XmlRoot(Namespace = "http://schemas.vendor.example/Schemas/")]
    [DataContract(Namespace = "http://schemas.vendor.example/Schemas/")]
    [XmlInclude(typeof(iOSValueControl))]
    [XmlInclude(typeof(iOSLabel))]
    [XmlInclude(typeof(iOSDataView))]
    [XmlInclude(typeof(iOSChart))]
    [XmlInclude(typeof(iOSImage))]
    [XmlInclude(typeof(iOSSelector))]
    [XmlInclude(typeof(iOSDrillableControl))]
    [KnownType(typeof(iOSValueControl))]
    [KnownType(typeof(iOSLabel))]
    [KnownType(typeof(iOSDataView))]
    [KnownType(typeof(iOSChart))]
    [KnownType(typeof(iOSImage))]
    [KnownType(typeof(iOSSelector))]
    [KnownType(typeof(iOSDrillableControl))]
    public abstract class iOSControl
    {
        [XmlAttribute]
        [DataMember]
        public Guid ID { get; set; }

        /// <summary>
        /// DefaultValue makes XmlSerializer omit the attribute when the value equals the default,
        /// e.g. a Width of 0 is not written; DataContractSerializer ignores it.
        /// </summary>
        [DataMember]
        [DefaultValue(0)]
        [XmlAttribute]
        public double Width { get; set; }

        [DataMember]
        [DefaultValue(0)]
        [XmlAttribute]
        public double Height { get; set; }

        [DefaultValue(0)]
        [DataMember]
        [XmlAttribute]
        public double Top { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(0)]
        public double Left { get; set; }

        /// <summary>
        /// Brushes have no XmlAttribute, so they are written as child elements.
        /// </summary>
        [DataMember]
        [DefaultValue(null)]
        public BoardBrush Background { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(null)]
        public string Foreground { get; set; }

        [DefaultValue(null)]
        [DataMember]
        public BoardBrush BorderBrush { get; set; }

        /// <summary>
        /// Kept as a string; the default "0,0,0,0" is left out of the XML.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        [DefaultValue("0,0,0,0")]
        public string BorderThickness { get; set; }

        [DataMember]
        [XmlAttribute]
        [DefaultValue(false)]
        public bool CanExecuteLayout { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(false)]
        public bool IsMaster { get; set; }

        [DataMember]
        [XmlAttribute]
        [DefaultValue(null)]
        public string Database { get; set; }

        /// <summary>
        /// Double dispatch: each concrete subtype calls visitor.Visit(this) so the overload for its
        /// own type is chosen.
        /// </summary>
        public abstract void Accept(IiOSControlVisitor visitor);
    }
}
