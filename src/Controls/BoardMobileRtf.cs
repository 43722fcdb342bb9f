/*
 * Holds rich text as HTML for mobile output. The constructor converts a FlowDocument to HTML once.
 * ToHtml wraps that HTML, unencoded, in a div under an h1 title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Web;
using System.Windows.Documents;

using System.Runtime.Serialization;
using BoardClientLibrary;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class BoardMobileRtf : BoardMobileControl
    {
        [DataMember]
        public String TextContent { get; set; }

        public BoardMobileRtf(FlowDocument textContent)
        {
            // Converted at construction, so the serialized item carries HTML rather than the flow
            // document.
            TextContent = BoardClientUtils.FromFlowDocToHTML(textContent);
        }

        public override string ToHtml(bool showAnnotation, List<String> cssContainer)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<h1>");
            sb.Append(String.IsNullOrEmpty(LayoutTitle) || String.IsNullOrEmpty(LayoutTitle.Trim()) ? "&nbsp;" : HttpUtility.HtmlEncode(LayoutTitle));
            sb.AppendLine("</h1>");

            sb.Append("<div>");
            // Appended as-is because the converter already produced HTML.
            sb.Append(TextContent);
            sb.AppendLine("</div>");

            return sb.ToString();
        }
    }
}
