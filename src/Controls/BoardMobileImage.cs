/*
 * Turns an image control into a serializable mobile item and renders it as an HTML fragment. The
 * constructor copies the title, the annotation (already converted to HTML), the drill-down screen,
 * the clickable sections and the id from the source control. It also builds the full-size and
 * preview image paths and sizes under the remote folder. ToHtml then writes an h1 title, an img
 * tag pointing at the full-size image and, if asked, the annotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;
using System.Web;
using System.Windows.Documents;
using System.Runtime.Serialization;
using BoardClientLibrary;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class BoardMobileImage : BoardMobileControl
    {
        /// <summary>
        /// Only members marked DataMember go into the serialized contract, together with whatever
        /// the base type contributes.
        /// </summary>
        [DataMember]
        public String TempImagePath { get; set; }
        [DataMember]
        public Size TempImageSize { get; set; }
        [DataMember]
        public String PreviewTempImagePath { get; set; }
        [DataMember]
        public Size PreviewTempImageSize { get; set; }
        [DataMember]
        public Guid DrillScreenID { get; set; }
        [DataMember]
        public List<ClickableSection> ClickableSections { get; set; }

        /// <summary>
        /// The preview is fixed at 300 wide, with its height scaled by the source aspect ratio. For
        /// example, 600x400 gives 300x200. Both images are in remoteImageFolder: the preview's name
        /// starts with "S_", the full-size one's with "mob-".
        /// </summary>
        public BoardMobileImage(TransitImageControl silverCtrl, String remoteImageFolder, Guid drillScreenID)
        {
            LayoutTitle = silverCtrl.coreLayout.Title;
            LayoutAnnotation = AnnotationToHtml(silverCtrl.ConfigurationProperties.Annotation);
            TempImageSize = new System.Windows.Size(silverCtrl.Width, silverCtrl.Height);
            TempImagePath = String.Concat(remoteImageFolder, "/mob-", silverCtrl.ImageID, ".png");
            PreviewTempImageSize = new Size(300, (silverCtrl.Height/silverCtrl.Width)*300);
            PreviewTempImagePath = String.Concat(remoteImageFolder, "/S_", silverCtrl.ImageID, ".png");
            DrillScreenID = drillScreenID;
            ClickableSections = silverCtrl.ClickableSections;
            Id = silverCtrl.objectGuid;
        }

        public override string ToHtml(bool showAnnotation, List<String> cssContainer)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<h1>");
            // A title that is null, empty or only whitespace becomes &nbsp;, so the h1 keeps its
            // height; any other title is HTML-encoded.
            sb.Append(String.IsNullOrEmpty(LayoutTitle) || String.IsNullOrEmpty(LayoutTitle.Trim()) ? "&nbsp;" : HttpUtility.HtmlEncode(LayoutTitle));
            sb.AppendLine("</h1>");
            sb.Append("<div class=\"imageContainer\">");
            sb.Append("<img src=\"");
            // Only the file name goes into src, so "folder/mob-7.png" becomes "mob-7.png" and
            // resolves relative to the page, not to remoteImageFolder.
            sb.Append(Path.GetFileName(TempImagePath));
            sb.Append("\" />");
            sb.AppendLine("</div>");

            if (showAnnotation)
            {
                sb.Append("<div>");
                // Appended without encoding because the constructor already converted the
                // annotation to HTML.
                sb.Append(LayoutAnnotation);
                sb.AppendLine("</div>");
            }

            return sb.ToString();
        }
    }
}
