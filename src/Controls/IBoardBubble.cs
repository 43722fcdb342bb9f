#region Using Directives

using System.Windows.Media;

#endregion

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Represents a bubble to be used on BubbleChart3DLayer
    /// </summary>
    public interface IBoardBubble
    {
        /// <summary>
        /// Brushes used to paint the bubble's body and its outline.
        /// </summary>
        Brush Fill { get; set; }
        Brush Stroke { get; set; }
        string BubbleDescription { get; set; }
    }
}
