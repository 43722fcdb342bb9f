using System;
using System.Runtime.InteropServices;

namespace BoardUtilities
{
    /// <summary>
    /// Questions to the desktop window manager.
    /// </summary>
    public static class GlassHelper
    {
        [DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled", PreserveSig = true)]
        private static extern int DwmIsCompositionEnabledNative(out bool enabled);

        /// <summary>
        /// Whether desktop composition (the glass effect) is on; false where the desktop window
        /// manager is not available.
        /// </summary>
        public static bool DwmIsCompositionEnabled()
        {
            try
            {
                bool enabled;
                return DwmIsCompositionEnabledNative(out enabled) == 0 && enabled;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }
    }
}
