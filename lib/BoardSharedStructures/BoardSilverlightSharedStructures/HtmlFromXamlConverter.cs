/*
 * Turns flow-document XAML into HTML by parsing it into an XElement tree and walking it
 * recursively: ConvertXamlToHtml parses and optionally wraps the result, WriteElement maps each
 * element to a tag through GetHtmlTag, and WriteContent recurses into child elements and encodes
 * text nodes. WriteElement gathers an element's attributes first, turning some into href, colspan
 * or rowspan and passing the rest to AppendStyle as inline CSS. ToCssColor and ToCssThickness
 * convert colour and thickness values into CSS. Everything is appended in document order to one
 * shared StringBuilder; only each element's style text is built separately before its start tag is
 * written.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// Turns the markup of a flow document (paragraphs, runs, spans, lists, tables, links) into
    /// HTML, carrying the character and paragraph formatting over as inline styles.
    /// </summary>
    public static class HtmlFromXamlConverter
    {
        /// <summary>
        /// Converts a flow document's markup into HTML. With asFullDocument the result is a
        /// whole page (html and body); otherwise it is a fragment that can be put inside another
        /// page. Markup that cannot be read gives an empty string.
        /// </summary>
        public static string ConvertXamlToHtml(string xamlString, bool asFullDocument)
        {
            // Null or empty input returns before parsing, so even with asFullDocument no html or
            // body tags are produced.
            if (string.IsNullOrEmpty(xamlString))
            {
                return string.Empty;
            }
            XElement root;
            try
            {
                // PreserveWhitespace keeps whitespace-only text between elements, such as the
                // space in "<Run>a</Run> <Run>b</Run>", as XText nodes that WriteContent copies
                // out; without it adjacent runs would run together.
                root = XElement.Parse(xamlString, LoadOptions.PreserveWhitespace);
            }
            catch (XmlException)
            {
                // Only XmlException is caught: markup that is not well-formed XML yields an empty
                // string, not a partial page.
                return string.Empty;
            }
            var html = new StringBuilder();
            if (asFullDocument)
            {
                html.Append("<html><body>");
            }
            // The root goes through the same mapping as every other element, so a FlowDocument
            // root becomes a div, while a root with no mapped tag leaves nothing between the
            // wrapper tags.
            WriteElement(root, html);
            if (asFullDocument)
            {
                html.Append("</body></html>");
            }
            return html.ToString();
        }

        /// <summary>
        /// Writes an element of the document with its content.
        /// </summary>
        private static void WriteElement(XElement element, StringBuilder html)
        {
            string name = element.Name.LocalName;
            // Property elements such as Paragraph.Inlines hold content; others such as
            // Table.Columns hold nothing to show.
            int dot = name.IndexOf('.');
            if (dot >= 0)
            {
                // For "Paragraph.Inlines" the dot is at index 9 and the property is "Inlines", so
                // the children are written with no tag of their own; for any property not listed
                // here, the children are skipped along with the element.
                string property = name.Substring(dot + 1);
                if (property == "Inlines" || property == "Blocks" || property == "ListItems" || property == "RowGroups" || property == "Rows" || property == "Cells")
                {
                    WriteContent(element, html);
                }
                return;
            }

            string tag = GetHtmlTag(element);
            if (tag == null)
            {
                // Controls hosted in the document have no counterpart.
                return;
            }
            // A line break is written as a self-closed tag before its attributes are read, so any
            // attributes or children it has are ignored.
            if (tag == "br")
            {
                html.Append("<br />");
                return;
            }

            var style = new StringBuilder();
            string href = null;
            string text = null;
            string colSpan = null;
            string rowSpan = null;
            // Attributes are gathered before the start tag is written because href, the spans and
            // the style all belong inside it; names AppendStyle does not list, such as
            // MarkerStyle, add nothing.
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration)
                {
                    continue;
                }
                switch (attribute.Name.LocalName)
                {
                    case "NavigateUri":
                        href = attribute.Value;
                        break;
                    // A Text attribute, as on a run written with its text inline, is written
                    // encoded just before any child content.
                    case "Text":
                        text = attribute.Value;
                        break;
                    case "ColumnSpan":
                        colSpan = attribute.Value;
                        break;
                    case "RowSpan":
                        rowSpan = attribute.Value;
                        break;
                    default:
                        AppendStyle(style, attribute.Name.LocalName, attribute.Value);
                        break;
                }
            }

            html.Append('<').Append(tag);
            // Only a Hyperlink maps to "a", so a NavigateUri on any other element is dropped; the
            // span attributes, by contrast, are copied onto whatever tag carries them.
            if (href != null && tag == "a")
            {
                html.Append(" href=\"").Append(WebUtility.HtmlEncode(href)).Append('"');
            }
            if (colSpan != null)
            {
                html.Append(" colspan=\"").Append(WebUtility.HtmlEncode(colSpan)).Append('"');
            }
            if (rowSpan != null)
            {
                html.Append(" rowspan=\"").Append(WebUtility.HtmlEncode(rowSpan)).Append('"');
            }
            if (style.Length > 0)
            {
                // The whole style string is encoded, so a quote inside a value such as a font
                // family name cannot end the attribute early.
                html.Append(" style=\"").Append(WebUtility.HtmlEncode(style.ToString())).Append('"');
            }
            html.Append('>');
            if (text != null)
            {
                html.Append(WebUtility.HtmlEncode(text));
            }
            WriteContent(element, html);
            // Every tag except br gets a closing tag after its content, so the output nests the
            // same way the source elements do.
            html.Append("</").Append(tag).Append('>');
        }

        /// <summary>
        /// Writes the children of an element: nested elements and text.
        /// </summary>
        private static void WriteContent(XElement element, StringBuilder html)
        {
            foreach (XNode node in element.Nodes())
            {
                var child = node as XElement;
                if (child != null)
                {
                    WriteElement(child, html);
                    continue;
                }
                var text = node as XText;
                if (text != null)
                {
                    // Document text is encoded, so characters such as < or & in the text show
                    // literally rather than becoming markup.
                    html.Append(WebUtility.HtmlEncode(text.Value));
                }
            }
        }

        private static string GetHtmlTag(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "FlowDocument":
                case "Section":
                    return "div";
                case "Paragraph":
                    return "p";
                case "Run":
                case "Span":
                    return "span";
                case "Bold":
                    return "b";
                case "Italic":
                    return "i";
                case "Underline":
                    return "u";
                case "Hyperlink":
                    return "a";
                case "LineBreak":
                    return "br";
                case "List":
                    string marker = (string)element.Attribute("MarkerStyle");
                    // A missing MarkerStyle or one of the five bullet-like names gives an
                    // unordered list; any other value, for example "Decimal", gives an ordered
                    // list.
                    return marker == null || marker == "Disc" || marker == "Circle" || marker == "Square" || marker == "Box" || marker == "None" ? "ul" : "ol";
                case "ListItem":
                    return "li";
                case "Table":
                    return "table";
                case "TableRowGroup":
                    return "tbody";
                case "TableRow":
                    return "tr";
                case "TableCell":
                    return "td";
                default:
                    return null;
            }
        }

        private static void AppendStyle(StringBuilder style, string property, string value)
        {
            switch (property)
            {
                case "FontFamily":
                    style.Append("font-family:").Append(value).Append(';');
                    break;
                case "FontSize":
                    double size;
                    // The size is parsed with the invariant culture, so "14.5" becomes
                    // "font-size:14.5px;"; a size that does not parse adds no declaration at all.
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out size))
                    {
                        style.Append("font-size:").Append(size.ToString(CultureInfo.InvariantCulture)).Append("px;");
                    }
                    break;
                case "FontWeight":
                    // The weight is only lowercased, so "Bold" becomes "bold" and "SemiBold"
                    // becomes "semibold".
                    style.Append("font-weight:").Append(value.ToLowerInvariant()).Append(';');
                    break;
                case "FontStyle":
                    style.Append("font-style:").Append(value.ToLowerInvariant()).Append(';');
                    break;
                case "Foreground":
                    style.Append("color:").Append(ToCssColor(value)).Append(';');
                    break;
                case "Background":
                    style.Append("background-color:").Append(ToCssColor(value)).Append(';');
                    break;
                case "TextAlignment":
                    style.Append("text-align:").Append(value.ToLowerInvariant() == "justify" ? "justify" : value.ToLowerInvariant()).Append(';');
                    break;
                case "TextDecorations":
                    // "Strikethrough" becomes "line-through"; any other value, such as
                    // "Underline", is passed through lowercased.
                    style.Append("text-decoration:").Append(value.ToLowerInvariant() == "strikethrough" ? "line-through" : value.ToLowerInvariant()).Append(';');
                    break;
                case "Margin":
                    style.Append("margin:").Append(ToCssThickness(value)).Append(';');
                    break;
                case "Padding":
                    style.Append("padding:").Append(ToCssThickness(value)).Append(';');
                    break;
                case "BorderThickness":
                    // A solid border style is added along with the width, since CSS draws no
                    // border when the style is missing.
                    style.Append("border-width:").Append(ToCssThickness(value)).Append(";border-style:solid;");
                    break;
                case "BorderBrush":
                    style.Append("border-color:").Append(ToCssColor(value)).Append(';');
                    break;
                case "TextIndent":
                    // The indent is not parsed; "px" is appended to the text as written.
                    style.Append("text-indent:").Append(value).Append("px;");
                    break;
            }
        }

        /// <summary>
        /// "#AARRGGBB" becomes an rgba() colour; other values (names, "#RRGGBB") pass as they are.
        /// </summary>
        private static string ToCssColor(string value)
        {
            // Only nine-character values starting with '#' are converted. For example, "#80FF0000"
            // gives a=128, r=255, g=0, b=0, which becomes "rgba(255,0,0,0.502)", while "#FFFF0000"
            // is fully opaque and becomes "#FF0000".
            if (value != null && value.Length == 9 && value[0] == '#')
            {
                int argb;
                if (int.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
                {
                    // An alpha of 0x80 or more makes the parsed int negative, and the shift then
                    // carries the sign; masking with 0xFF keeps each channel in the range 0 to
                    // 255.
                    int a = (argb >> 24) & 0xFF;
                    int r = (argb >> 16) & 0xFF;
                    int g = (argb >> 8) & 0xFF;
                    int b = argb & 0xFF;
                    if (a == 0xFF)
                    {
                        return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", r, g, b);
                    }
                    return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3:0.###})", r, g, b, a / 255.0);
                }
            }
            return value;
        }

        /// <summary>
        /// A thickness of one, two or four numbers (left, top, right, bottom) in CSS order (top,
        /// right, bottom, left).
        /// </summary>
        private static string ToCssThickness(string value)
        {
            // Both commas and spaces separate the numbers. "5,10,15,20" (left, top, right, bottom)
            // becomes "10px 15px 20px 5px", and "5,10" (horizontal, vertical) becomes "10px 5px";
            // three numbers, or more than four, fall through to "0".
            string[] parts = value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 4)
            {
                return parts[1] + "px " + parts[2] + "px " + parts[3] + "px " + parts[0] + "px";
            }
            if (parts.Length == 2)
            {
                return parts[1] + "px " + parts[0] + "px";
            }
            if (parts.Length == 1)
            {
                return parts[0] + "px";
            }
            return "0";
        }
    }
}
