/*
 * Turns controls into bitmap snapshots and maps bound list elements back to those snapshots
 * through the Guid in their Tag, using the shared image table filled by ControlListReorder.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using BoardUtilities;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Ink;
using BoardToolbox.Controls;

namespace BoardToolbox
{
    internal class InternalUtilities
    {
        #region GenerateImage
        public static BitmapSource GenerateImage(object value, int width, int height)
        {
            // Picks what to snapshot: the content of a headered control, the first child of a Grid
            // (such as the watermark wrapper), or the value itself.
            FrameworkElement img = null;
            if (value is HeaderedContentControl)
            {
                img = (FrameworkElement)((HeaderedContentControl)value).Content;
            }
            else if (value is Grid)
            {
                img = (FrameworkElement)((Grid)value).Children[0];
            }
            else
            {
                img = (FrameworkElement)value;
            }
            return Utils.GetBitmapImageSnapshot(img, width, height, false);
        }
        #endregion


    }

    #region ControlListReorderConverter
    [ValueConversion(typeof(FrameworkElement), typeof(ImageSource))]
    public class ControlListReorderConverter : IValueConverter
    {
        #region Convert
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null item yields no image rather than a cast failure.
            if (value == null)
            {
                return null;
            }
            object tag = ((FrameworkElement)value).GetValue(FrameworkElement.TagProperty);
            // Hashtable returns null for a missing key, so a Tag not in the table also yields no
            // image.
            return tag == null ? null : ImagesDataStructure.Images[tag];
        }
        #endregion
        #region ConvertBack
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
    #endregion
}
