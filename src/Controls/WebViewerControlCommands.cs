/*
 * Provides the two ribbon commands for the web viewer's address and tooltip as lazily created
 * static singletons. Each getter creates its command on first access and returns that same
 * instance afterwards. Both commands name Ribbon as their owner type and carry a localized label
 * and description.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
   public class WebViewerControlCommands
    {
        private static ActiproSoftware.Windows.Controls.Ribbon.Input.RibbonCommand m_WebViewerCaption;
        public static ActiproSoftware.Windows.Controls.Ribbon.Input.RibbonCommand WebViewerCaption
        {
            get
            {
                if (m_WebViewerCaption == null)
                {
                    // "WebViewerCaption" is the command name. Its label reads "Address" because
                    // the caption holds the viewer's address.
                    m_WebViewerCaption = new ActiproSoftware.Windows.Controls.Ribbon.Input.RibbonCommand(
                        "WebViewerCaption", typeof(Ribbon), Localize.Me("Address"), null, null, Localize.Me("Insert the WebViewer address."));
                }
                return m_WebViewerCaption;
            }
        }

        private static ActiproSoftware.Windows.Controls.Ribbon.Input.RibbonCommand m_WebViewerToolTip;
        public static ActiproSoftware.Windows.Controls.Ribbon.Input.RibbonCommand WebViewerToolTip
        {
            get
            {
                if (m_WebViewerToolTip == null)
                {
                    // Same pattern as the caption command, with the tooltip's name and texts.
                    m_WebViewerToolTip = new ActiproSoftware.Windows.Controls.Ribbon.Input.RibbonCommand(
                        "WebViewerToolTip", typeof(Ribbon), Localize.Me("ToolTip"), null, null, Localize.Me("Insert the WebViewer tooltip."));
                }
                return m_WebViewerToolTip;
            }
        }
    }
}
