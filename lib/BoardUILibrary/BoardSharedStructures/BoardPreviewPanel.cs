using BoardBaseClasses;

namespace BoardSharedStructures
{
    /// <summary>
    /// The toolbox panel that shows the preview of a screen; the screen compilers visit it as any
    /// other control.
    /// </summary>
    public class BoardPreviewPanel : BoardBaseControl
    {
    }
}
