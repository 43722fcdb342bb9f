using System;
using BoardClientLibrary;
using System.Windows.Controls;
using BoardUILibrary;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using System.Drawing.Imaging;
using System.Drawing;
using System.Runtime.InteropServices;
using BoardSharedStructures;
using BoardUtilities;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Serialization;


namespace BoardToolbox.Controls
{
    /// <summary>
    /// Win32 calls used to capture the desktop window. Every DC taken with GetWindowDC must be
    /// given back with ReleaseDC for the same window, or GDI handles leak.
    /// </summary>
    public static class User32
    {
        /// <summary>
        /// Returns the desktop windows
        /// </summary>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// Returns the device context of a window
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        /// <summary>
        /// Get Window Rectangle
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowRect(IntPtr hWnd, ref RECT rect);

        /// <summary>
        /// Release the device context of a window
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="hDC"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);
    }
}
