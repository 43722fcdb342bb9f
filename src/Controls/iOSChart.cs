/*
 * Holds the display settings of a chart for the mobile client, readable both by the data contract
 * serializer and by XmlSerializer, which writes them as XML attributes. DefaultValue attributes
 * let XmlSerializer omit any attribute whose value equals the stated default, keeping the XML
 * short. Accept completes a visitor pattern, so code that walks these controls reaches
 * chart-specific handling without type tests.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Inherits from iOSDrillableControl and adds only chart settings and the visitor hook. Every
    /// setting is both a data member and an XML attribute, so the two serialized forms carry the
    /// same fields.
    /// </summary>
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class iOSChart : iOSDrillableControl
    {
        /// <summary>
        /// No DefaultValue, so XmlSerializer writes the title whenever it is not null.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public string Title { get; set; }

        /// <summary>
        /// DefaultValue does not set the starting value; it only marks false as omittable. That
        /// matches the CLR default, so a missing attribute reads back as false.
        /// </summary>
        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool ShowTitle { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool ShowAxisX { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool ShowAxisY { get; set; }

        /// <summary>
        /// Angles default to 0, so an unrotated axis writes no attribute.
        /// </summary>
        [DefaultValue(0d)]
        [DataMember]
        [XmlAttribute]
        public double ChartAxisXAngle { get; set; }

        [DefaultValue(0d)]
        [DataMember]
        [XmlAttribute]
        public double ChartAxisYAngle { get; set; }

        [DefaultValue(0d)]
        [DataMember]
        [XmlAttribute]
        public double SecondaryAxisYAngle { get; set; }

        [DefaultValue(0d)]
        [DataMember]
        [XmlAttribute]
        public double MarkersAngle { get; set; }

        /// <summary>
        /// Colour strings default to null, so unset colours are left out of the XML.
        /// </summary>
        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string LineAxisXColor { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string LineAxisYColor { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string SecondaryLineAxisYColor { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string AxisXForeground { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string AxisYForeground { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string GridLineAxisXColor { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string GridLineAxisYColor { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool ShowAxisXGrid { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool ShowAxisYGrid { get; set; }

        /// <summary>
        /// With both bounds at 0 the range is omitted from the XML; what 0 means for the chart is
        /// decided by the code that reads these values.
        /// </summary>
        [DefaultValue(0d)]
        [DataMember]
        [XmlAttribute]
        public double PrimaryAxisYMinimum { get; set; }

        [DefaultValue(0d)]
        [DataMember]
        [XmlAttribute]
        public double PrimaryAxisYMaximum { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool ShowSecondaryAxisY { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool PrimaryAxisYRangeFromZero { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool SecondaryAxisYRangeFromZero { get; set; }

        [DefaultValue(0d)]
        [DataMember]
        [XmlAttribute]
        public double SecondaryAxisYMinimum { get; set; }

        [DefaultValue(0d)]
        [DataMember]
        [XmlAttribute]
        public double SecondaryAxisYMaximum { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool ShowMarkersValues { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string MarkerForeground { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string MarkerBackground { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string MarkerPostfix { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string MarkerPrefix { get; set; }

        /// <summary>
        /// Decimal counts default to 0, so a marker with no decimals writes no attribute.
        /// </summary>
        [DefaultValue(0)]
        [DataMember]
        [XmlAttribute]
        public int MarkerDecimalNumber { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool MarkerPercentage { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool MarkerThousandSeparator { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool ShowLegend { get; set; }

        /// <summary>
        /// Has no DefaultValue, so XmlSerializer always writes it, as the enum member name.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public ChartLegendPosition LegendPosition { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool AxisYPercentage { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string AxisYPostfix { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string AxisYPrefix { get; set; }

        [DefaultValue(0)]
        [DataMember]
        [XmlAttribute]
        public int AxisYDecimalNumber { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool AxisYThousandSeparator { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool SecondaryAxisYPercentage { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string SecondaryAxisYPostfix { get; set; }

        [DefaultValue(null)]
        [DataMember]
        [XmlAttribute]
        public string SecondaryAxisYPrefix { get; set; }

        [DefaultValue(0)]
        [DataMember]
        [XmlAttribute]
        public int SecondaryAxisYDecimalNumber { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool SecondaryAxisYThousandSeparator { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool SecondaryAxisYLogarithmic { get; set; }

        [DefaultValue(false)]
        [DataMember]
        [XmlAttribute]
        public bool PrimaryAxisYLogarithmic { get; set; }

        [DefaultValue(0)]
        [DataMember]
        [XmlAttribute]
        public double AxisYUnit { get; set; }

        [DefaultValue(0)]
        [DataMember]
        [XmlAttribute]
        public double SecondaryAxisYUnit { get; set; }



        /// <summary>
        /// Double dispatch: the call binds at compile time to the visitor's overload for iOSChart,
        /// so each control type reaches its own handler. A null visitor throws
        /// NullReferenceException.
        /// </summary>
        public override void Accept(IiOSControlVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
