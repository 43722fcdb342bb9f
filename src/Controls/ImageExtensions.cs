/*
 * Turns a Windows Forms control's on-screen pixels into a WPF BitmapImage, through a GDI capture
 * and a PNG round trip.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media.Imaging;

namespace BoardToolbox.Controls
{
    public static class ImageExtensions
    {
        public static Image DrawToImage(this Control control)
        {
            return Utilities.CaptureWindow(control.Handle);
        }

        public static BitmapImage ToBitmapImage(this Image image)
        {
            var memoryStream = new MemoryStream();
            image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
            // Rewinds the stream after writing, so that BitmapImage reads the PNG from its first
            // byte.
            memoryStream.Seek(0, SeekOrigin.Begin);
            var bitmapimage = new BitmapImage();
            bitmapimage.BeginInit();
            bitmapimage.StreamSource = memoryStream;
            bitmapimage.EndInit();
            return bitmapimage;
        }
    }
}
