/*
 * Carries one SiteMapNode as event data; the constructor sets the public field.
 */
using System.Windows.Controls;
using System;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    public class SiteMapNodeEventArgs : System.EventArgs
    {
        public SiteMapNode SiteMapNode;

        public SiteMapNodeEventArgs(SiteMapNode siteMapNode)
        {
            SiteMapNode = siteMapNode;
        }
    }
}
