/*
 * Mobile rendering contract. RenderMobileControl takes filters, layout results, a three-argument
 * layout callback, a screen, local and remote image folder paths and a color flag.
 * RenderImageForiOS needs only the layout results.
 */
using System;
using BoardServerInterface;
using BoardSharedStructures;
using System.Windows;

namespace BoardToolbox.Controls
{
    public interface IMobileControlProvider
    {
        BoardMobileControl RenderMobileControl(ClientFilters clientFilters, ServerFilters serverFilters, 
            BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Screen scr, string ImageFolderPath, string remoteImageFolderPath, bool forceColors);

        TransitImageControl RenderImageForiOS(BoardLayoutDirectProxyResult layoutResults);
    }
}
