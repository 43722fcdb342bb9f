// Stand-in for Telerik UI for WPF: reads and writes documents as RTF text.
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.FormatProviders.Rtf
{
    /// <summary>
    /// Converts between RTF text and <see cref="RadDocument"/>.
    /// </summary>
    public class RtfFormatProvider
    {
        /// <summary>
        /// Reads a document from RTF text; null or empty text gives an empty document.
        /// </summary>
        public RadDocument Import(string input)
        {
            var document = new RadDocument();
            if (string.IsNullOrEmpty(input))
            {
                return document;
            }

            var content = new TextRange(document.FlowDocument.ContentStart, document.FlowDocument.ContentEnd);
            using (var stream = new MemoryStream(Encoding.Default.GetBytes(input)))
            {
                content.Load(stream, DataFormats.Rtf);
            }

            return document;
        }

        /// <summary>
        /// Writes the document as RTF text.
        /// </summary>
        public string Export(RadDocument document)
        {
            var content = new TextRange(document.FlowDocument.ContentStart, document.FlowDocument.ContentEnd);
            using (var stream = new MemoryStream())
            {
                content.Save(stream, DataFormats.Rtf);
                return Encoding.Default.GetString(stream.ToArray());
            }
        }
    }
}
