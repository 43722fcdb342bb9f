using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Xml;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Turns data objects into compact bytes for the web and mobile clients, and back: the object
    /// is written by the data contract serializer in binary XML and deflated. Reading the bytes
    /// back gives an equal object.
    /// </summary>
    public static class SilverlightSerializer
    {
        private static readonly Type[] KnownTypes = { typeof(Element), typeof(UserSelectionElement) };

        /// <summary>
        /// The bytes of an object; null for null.
        /// </summary>
        public static byte[] Serialize<T>(T item)
        {
            if (ReferenceEquals(item, null))
            {
                return null;
            }
            var serializer = new DataContractSerializer(typeof(T), KnownTypes);
            using (var output = new MemoryStream())
            {
                using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
                using (var writer = XmlDictionaryWriter.CreateBinaryWriter(deflate))
                {
                    serializer.WriteObject(writer, item);
                    writer.Flush();
                }
                return output.ToArray();
            }
        }

        /// <summary>
        /// The object written as bytes by <see cref="Serialize{T}"/>; the default value for null
        /// or empty bytes.
        /// </summary>
        public static T Deserialize<T>(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return default(T);
            }
            var serializer = new DataContractSerializer(typeof(T), KnownTypes);
            using (var input = new MemoryStream(bytes))
            using (var inflate = new DeflateStream(input, CompressionMode.Decompress))
            using (var reader = XmlDictionaryReader.CreateBinaryReader(inflate, XmlDictionaryReaderQuotas.Max))
            {
                return (T)serializer.ReadObject(reader);
            }
        }
    }
}
