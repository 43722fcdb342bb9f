/*
 * Declares the user32 functions that the capture code uses to find a window, get its DC and
 * measure it.
 */
using System;
using System.Runtime.InteropServices;

namespace BoardToolbox.Controls
{
    public class User32
    {
        [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Fills the RECT with the window's bounds; the caller takes the width from right minus
        /// left and the height from bottom minus top.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        public static extern IntPtr GetWindowRect(IntPtr hWnd, ref RECT rect);
    }
}
