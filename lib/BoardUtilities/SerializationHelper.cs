using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace BoardUtilities
{
    /// <summary>
    /// Writes objects and pictures to files, streams and byte arrays, and reads them back.
    /// </summary>
    public static class SerializationHelper
    {
        /// <summary>
        /// Writes <paramref name="value"/> (a [Serializable] object) to the file
        /// <paramref name="path"/> with the binary formatter, replacing the file.
        /// </summary>
        public static void SerializeToBinaryFile(object value, string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new BinaryFormatter().Serialize(stream, value);
            }
        }

        /// <summary>
        /// Writes <paramref name="value"/> (for example a flow document) as XAML into a new
        /// stream, positioned at its end. The caller owns the stream.
        /// </summary>
        public static Stream SerializeToStream(object value)
        {
            MemoryStream stream = new MemoryStream();
            XamlWriter.Save(value, stream);
            return stream;
        }

        /// <summary>
        /// Encodes <paramref name="image"/> as PNG; null gives null.
        /// </summary>
        public static byte[] SerializeImageToBytes(BitmapSource image)
        {
            if (image == null)
            {
                return null;
            }
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Decodes a picture written by <see cref="SerializeImageToBytes"/> (or any PNG, JPEG,
        /// BMP, GIF or TIFF); null or empty gives null.
        /// </summary>
        public static BitmapImage DeserializeFromBytesToImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }
    }
}
