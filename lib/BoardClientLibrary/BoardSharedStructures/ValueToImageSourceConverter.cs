using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Shows the picture stored in a cell of a file cube: the first file of the cell (the first
    /// value, a list of <see cref="BLOBType"/>) is downloaded from the database (the second
    /// value) and loaded as an image.
    /// </summary>
    public class ValueToImageSourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// Returns the image of the first file of the cell, or null when the cell has none or it
        /// is not a picture.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var blobs = values == null || values.Length < 2 ? null : values[0] as List<BLOBType>;
            var database = values == null || values.Length < 2 ? null : values[1] as string;
            if (blobs == null || blobs.Count == 0 || string.IsNullOrEmpty(database))
            {
                return null;
            }
            var path = DownloadBlob(blobs[0], database, BoardCapsuleManager.BoardCapsuleManager.TMP_MEDIA_DIRECTORY);
            if (path == null)
            {
                return null;
            }
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(path, UriKind.Absolute);
                image.EndInit();
                image.Freeze();
                return image;
            }
            catch (NotSupportedException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>
        /// Not supported: images are not written back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Downloads the file of a cell into a folder and returns its path (the file is named by
        /// the cube and the cell's members, so a second download of the same cell replaces it);
        /// null when the cell holds no file.
        /// </summary>
        public static string DownloadBlob(BLOBType blob, string database, string folder)
        {
            using (var content = BoardServerInterface.BoardServerInterface.GetBLOBFile(database, blob))
            {
                if (content.Length == 0)
                {
                    return null;
                }
                Directory.CreateDirectory(folder);
                var name = blob.CubeName + "_" + string.Join("_", blob.BLOBEntities.Select(p => p.First + "-" + p.Second));
                var path = Path.Combine(folder, string.Concat(name.Split(Path.GetInvalidFileNameChars())));
                File.WriteAllBytes(path, content.ToArray());
                return path;
            }
        }
    }
}
