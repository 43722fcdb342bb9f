using System;
using System.Windows.Media;

namespace BoardUtilities
{
    /// <summary>
    /// Figures that adapt the product's effects to what the workstation can draw.
    /// </summary>
    public static class BenchmarkUtilities
    {
        /// <summary>
        /// Frame rate for animations: 60 with full hardware rendering, 30 with partial hardware
        /// rendering, 15 with software rendering.
        /// </summary>
        public static int FPS
        {
            get
            {
                switch (RenderCapability.Tier >> 16)
                {
                    case 2:
                        return 60;
                    case 1:
                        return 30;
                    default:
                        return 15;
                }
            }
        }
    }
}
