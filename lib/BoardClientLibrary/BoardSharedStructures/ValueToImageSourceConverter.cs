using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using BoardBaseClasses;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Turns the value of a cell into the picture it stands for: a picture document stored in a
    /// file cube (downloaded from the server into the local cache), an address of a picture, or
    /// picture bytes. The values are the cell value and the name of its database; anything that
    /// is no picture gives null.
    /// </summary>
    public class ValueToImageSourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// The picture of a cell value; values[0] is the value, values[1] the database name.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0 || values[0] == null)
            {
                return null;
            }
            object value = values[0];
            string database = values.Length > 1 ? values[1] as string : null;
            try
            {
                var image = value as BitmapImage;
                if (image != null)
                {
                    return image;
                }
                var blobs = value as IEnumerable<BLOBType>;
                if (blobs != null)
                {
                    BLOBType blob = blobs.FirstOrDefault();
                    return blob == null ? null : LoadFromFile(DownloadBlob(blob, database, GetCacheFolder()));
                }
                var single = value as BLOBType;
                if (single != null)
                {
                    return LoadFromFile(DownloadBlob(single, database, GetCacheFolder()));
                }
                var bytes = value as byte[];
                if (bytes != null)
                {
                    return LoadFromBytes(bytes);
                }
                var uri = value as Uri;
                if (uri != null)
                {
                    return LoadFromUri(uri);
                }
                var text = value as string;
                if (!string.IsNullOrWhiteSpace(text))
                {
                    text = text.Trim();
                    Uri address;
                    if (Uri.TryCreate(text, UriKind.Absolute, out address) && (address.IsFile ? File.Exists(address.LocalPath) : true))
                    {
                        return LoadFromUri(address);
                    }
                    if (File.Exists(text))
                    {
                        return LoadFromFile(text);
                    }
                }
            }
            catch (NotSupportedException)
            {
                // Not a picture.
            }
            catch (IOException)
            {
                // The picture cannot be read.
            }
            catch (UnauthorizedAccessException)
            {
                // The picture cannot be read.
            }
            return null;
        }

        /// <summary>
        /// A picture cannot be turned back into a cell value.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Downloads the document of a file cube cell into a folder, unless the same document is
        /// already there, and gives its path; null when the cell holds no document. The file is
        /// named after the database, the cube and the cell's members, with the cube's document
        /// extension.
        /// </summary>
        public static string DownloadBlob(BLOBType blob, string database, string folder)
        {
            if (blob == null || string.IsNullOrEmpty(database) || string.IsNullOrEmpty(folder))
            {
                return null;
            }
            byte[] content;
            using (MemoryStream stream = BoardServerInterface.BoardServerInterface.GetBLOBFile(database, blob))
            {
                content = stream == null ? null : stream.ToArray();
            }
            if (content == null || content.Length == 0)
            {
                return null;
            }
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, GetFileName(blob, database, content));
            if (!File.Exists(path) || !File.ReadAllBytes(path).SequenceEqual(content))
            {
                File.WriteAllBytes(path, content);
            }
            return path;
        }

        private static string GetCacheFolder()
        {
            return Path.Combine(Path.GetTempPath(), "BoardDocuments");
        }

        private static string GetFileName(BLOBType blob, string database, byte[] content)
        {
            var key = new StringBuilder();
            key.Append(database).Append('|').Append(blob.CubeName);
            foreach (var pair in blob.BLOBEntities.OrderBy(p => p.First))
            {
                key.Append('|').Append(pair.First.ToString(CultureInfo.InvariantCulture)).Append(':').Append(pair.Second.ToString(CultureInfo.InvariantCulture));
            }
            string hash;
            using (var sha = SHA1.Create())
            {
                hash = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(key.ToString())).Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
            }
            return hash + GetExtension(blob, database, content);
        }

        /// <summary>
        /// The cube's document extension, or else the one the document's first bytes tell.
        /// </summary>
        private static string GetExtension(BLOBType blob, string database, byte[] content)
        {
            DataDictionary dictionary = BoardContext.Current == null ? null : BoardContext.Current.GetDataDictionary(database);
            Cube cube = dictionary == null || blob.CubeName == null ? null : dictionary.GetCube(blob.CubeName);
            if (cube != null && !string.IsNullOrWhiteSpace(cube.BLOBExtension))
            {
                string extension = cube.BLOBExtension.Trim();
                return extension.StartsWith(".", StringComparison.Ordinal) ? extension : "." + extension;
            }
            if (StartsWith(content, 0x89, 0x50, 0x4E, 0x47))
            {
                return ".png";
            }
            if (StartsWith(content, 0xFF, 0xD8, 0xFF))
            {
                return ".jpg";
            }
            if (StartsWith(content, 0x47, 0x49, 0x46, 0x38))
            {
                return ".gif";
            }
            if (StartsWith(content, 0x42, 0x4D))
            {
                return ".bmp";
            }
            return ".bin";
        }

        private static bool StartsWith(byte[] content, params byte[] prefix)
        {
            if (content.Length < prefix.Length)
            {
                return false;
            }
            for (int i = 0; i < prefix.Length; i++)
            {
                if (content[i] != prefix[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static BitmapImage LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            return LoadFromBytes(File.ReadAllBytes(path));
        }

        private static BitmapImage LoadFromBytes(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            var image = new BitmapImage();
            using (var stream = new MemoryStream(bytes))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }

        private static BitmapImage LoadFromUri(Uri uri)
        {
            if (uri.IsFile)
            {
                return LoadFromFile(uri.LocalPath);
            }
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = uri;
            image.EndInit();
            return image;
        }
    }
}
