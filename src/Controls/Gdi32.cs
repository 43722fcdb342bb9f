/*
 * Declares the GDI functions that Utilities.CaptureWindow uses to copy a window's pixels into an
 * off-screen bitmap.
 */
using System;
using System.Runtime.InteropServices;

namespace BoardToolbox.Controls
{
    public class Gdi32
    {
        /// <summary>
        /// Copies a width-by-height block from the source device context to the destination; dwRop
        /// picks the raster operation, and the caller passes SRCCOPY.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        public static extern bool BitBlt(IntPtr hObject,
            int nXDest,
            int nYDest,
            int nWidth,
            int nHeight,
            IntPtr hObjectSource,
            int nXSrc,
            int nYSrc,
            int dwRop);

        /// <summary>
        /// Creates a bitmap in the same format as the given DC, which is the window DC in the
        /// caller.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int nWidth, int nHeight);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        public static extern bool DeleteDC(IntPtr hDC);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Returns the object that was selected before, so the caller can restore it.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
    }
}
