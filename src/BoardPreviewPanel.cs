using BoardToolbox.Controls;

namespace BoardToolbox
{
    /// <summary>
    /// The toolbox panel that shows the preview of a screen; the screen compilers visit it as any
    /// other control.
    /// </summary>
    public class BoardPreviewPanel : BoardToolboxControl
    {
        /// <summary>
        /// Hands the panel to the visitor's overload for preview panels.
        /// </summary>
        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
