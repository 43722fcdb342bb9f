/*
 * Turns a button control into a serializable mobile label and renders it as HTML. The constructor
 * takes the caption, annotation, title and id, and HTML-encodes the caption once. ToHtml maps the
 * horizontal alignment to a text alignment and builds a style from the button's border, colours,
 * font and size. When a shared list of CSS rules is passed in, the style goes into that list and
 * the div gets an autoStyle class named by its index. Otherwise the style is written inline on the
 * div.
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
    public class BoardMobileLabelControl : BoardMobileControl
    {
        [DataMember]
        public String TextContent { get; set; }
        /// <summary>
        /// Has no DataMember attribute, so it stays out of the serialized contract, but ToHtml
        /// reads it to build the style.
        /// </summary>
        public TransitButtonConfigurationProperties ConfigurationProperties { get; set; }

        public BoardMobileLabelControl(TransitButton silverControl)
        {
            ConfigurationProperties = silverControl.ButtonConfigurationProperties;
            LayoutAnnotation = AnnotationToHtml(ConfigurationProperties.Annotation);
            // Encoded at construction, so ToHtml appends TextContent without encoding it again;
            // encoding it twice would show entities such as &amp;amp; literally.
            TextContent = HttpUtility.HtmlEncode(ConfigurationProperties.Caption);
            Id = silverControl.objectGuid;
            // A missing core layout gives an empty title, which ToHtml renders as &nbsp;.
            LayoutTitle = silverControl.coreLayout != null ? silverControl.coreLayout.Title : String.Empty;
        }

        public override string ToHtml(bool showAnnotation, List<String> cssContainer)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<h1>");
            // A title that is null, empty or only whitespace becomes &nbsp;, so the h1 keeps its
            // height and items stay aligned.
            sb.Append(String.IsNullOrEmpty(LayoutTitle) || String.IsNullOrEmpty(LayoutTitle.Trim()) ? "&nbsp;" : HttpUtility.HtmlEncode(LayoutTitle));
            sb.AppendLine("</h1>");

            // Left is the default, so any alignment value outside the four cases below still gives
            // left-aligned text.
            TextAlignment ta = TextAlignment.Left;
            switch (ConfigurationProperties.HAlignment)
            {
                case HorizontalAlignment.Center: ta = TextAlignment.Center; break;
                case HorizontalAlignment.Left: ta = TextAlignment.Left; break;
                case HorizontalAlignment.Right: ta = TextAlignment.Right; break;
                // Stretch has no text equivalent, so it is rendered as justified text.
                case HorizontalAlignment.Stretch: ta = TextAlignment.Justify; break;
            }
            // A non-null list is shared across controls, so identical styles end up as one rule in
            // a common stylesheet.
            if (cssContainer != null)
            {
                String stylerule = MakeCSSStyleStandalone(ConfigurationProperties.BorderHTML, ConfigurationProperties.ForegroundHTML, ConfigurationProperties.BackgroundHTML,
                    ConfigurationProperties.FontFamily, ConfigurationProperties.FontWeight, ConfigurationProperties.FontSize, ConfigurationProperties.FontStyle,
                    ta, ConfigurationProperties.Width, ConfigurationProperties.Height, null);
                // Identical rules are stored once, and the index names the class. If the rule is
                // already at index 2, the div gets class "autoStyle2" and the list does not grow.
                if (!cssContainer.Contains(stylerule))
                    cssContainer.Add(stylerule);

                sb.Append("<div class=\"autoStyle");
                sb.Append(cssContainer.IndexOf(stylerule));
            }
            else
            {
                String inlinestyle = MakeCSSStyleInline(ConfigurationProperties.BorderHTML, ConfigurationProperties.ForegroundHTML, ConfigurationProperties.BackgroundHTML,
                    ConfigurationProperties.FontFamily, ConfigurationProperties.FontWeight, ConfigurationProperties.FontSize, ConfigurationProperties.FontStyle,
                    ta, ConfigurationProperties.Width, ConfigurationProperties.Height, null);
                sb.Append("<div style=\"");
                sb.Append(inlinestyle);
            }
            // Closes whichever attribute either branch opened, class or style.
            sb.Append("\">");
            sb.Append(TextContent);
            sb.AppendLine("</div>");

            if (showAnnotation)
            {
                sb.Append("<div>");
                sb.Append(LayoutAnnotation);
                sb.AppendLine("</div>");
            }

            return sb.ToString();
        }
    }
}
