using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Markup;

namespace BoardUtilities
{
    /// <summary>
    /// Deep copies of objects, through serialization (<see cref="Clone{T}"/>) or through XAML
    /// (<see cref="XamlClone{T}"/>).
    /// </summary>
    public static class Cloner
    {
        /// <summary>
        /// Returns a deep copy of <paramref name="source"/> made by serializing and deserializing
        /// it: with the binary formatter when the type is [Serializable], otherwise with the data
        /// contract serializer. Fields marked [NonSerialized] are not copied. Null gives the
        /// default value.
        /// </summary>
        public static T Clone<T>(this T source)
        {
            if (ReferenceEquals(source, null))
            {
                return default(T);
            }
            Type type = source.GetType();
            if (type.IsSerializable)
            {
                try
                {
                    return BinaryClone(source);
                }
                catch (SerializationException)
                {
                    // A [Serializable] type may hold members that are data contracts only; those
                    // graphs are copied by the data contract serializer below.
                }
            }
            return DataContractClone(source, type);
        }

        /// <summary>
        /// Returns a copy of <paramref name="source"/> made by writing it as XAML and reading the
        /// XAML back, so every public read/write property and every XAML-visible content is
        /// copied. Null gives the default value.
        /// </summary>
        public static T XamlClone<T>(this T source)
        {
            if (ReferenceEquals(source, null))
            {
                return default(T);
            }
            string xaml = XamlWriter.Save(source);
            return (T)XamlReader.Parse(xaml);
        }

        private static T BinaryClone<T>(T source)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        private static T DataContractClone<T>(T source, Type type)
        {
            DataContractSerializer serializer = new DataContractSerializer(type, null, int.MaxValue, false, true, null);
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
