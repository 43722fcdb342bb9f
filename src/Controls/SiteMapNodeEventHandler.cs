using System.Web;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// This delegate handles events raised on a site map node
    /// </summary>
    public delegate void SiteMapNodeEventHandler(object source, SiteMapNodeEventArgs e);
}
