// Stand-in for Telerik UI for WPF: the rich text document model, held as a WPF flow document.
using System.Windows.Documents;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// A rich text document.
    /// </summary>
    public class RadDocument
    {
        /// <summary>
        /// An empty document.
        /// </summary>
        public RadDocument() : this(new FlowDocument())
        {
        }

        internal RadDocument(FlowDocument flowDocument)
        {
            FlowDocument = flowDocument;
        }

        /// <summary>
        /// The content of the document.
        /// </summary>
        internal FlowDocument FlowDocument { get; private set; }
    }
}
