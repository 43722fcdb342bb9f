// Stand-in for Telerik UI for WPF: the rich text box. It edits its document with the WPF rich
// text editor.
using System.Windows.Controls;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Edits a <see cref="RadDocument"/>.
    /// </summary>
    public class RadRichTextBox : RichTextBox
    {
        private RadDocument _document;

        /// <summary>
        /// Gets or sets the edited document.
        /// </summary>
        public new RadDocument Document
        {
            get
            {
                if (_document == null || _document.FlowDocument != base.Document)
                {
                    _document = new RadDocument(base.Document);
                }

                return _document;
            }

            set
            {
                _document = value ?? new RadDocument();
                base.Document = _document.FlowDocument;
            }
        }
    }
}
