/*
 * Lists screen transition effects with display names read from their Description attributes.
 */
using System.ComponentModel;

namespace BoardToolbox.Controls
{
    public enum TransformsEffectType
    {
        [Description("Slide And Zoom")]
        SlideAndZoom,

        [Description("Fade")]
        Fade,

        [Description("Flip Warp")]
        FlipWarp,

        [Description("Roll")]
        Roll,

        [Description("Perspective Rotation")]
        PerspectiveRotation,

        [Description("Motion Blurred Zoom")]
        MotionBlurredZoom,

        /// <summary>
        /// Random is the last member, so its underlying value is six.
        /// </summary>
        [Description("Random")]
        Random
    }
}
