/*
 * Image control with an optional drill target; Accept sends it to the visitor's image overload.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://schemas.vendor.example/Schemas/")]
    public class iOSImage : iOSDrillableControl
    {
        public override void Accept(IiOSControlVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
