using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BoardUtilities
{
    /// <summary>
    /// A hashtable that can be saved with the configuration: it is [Serializable], it is an
    /// <see cref="IDictionary"/> (so XAML writes and reads its entries) and it writes itself as
    /// XML. Subclasses fix the key and value types in <see cref="typeOfKey"/> and
    /// <see cref="typeOfValue"/>, which the XML reader needs to rebuild the entries, and add typed
    /// accessors over <see cref="data"/>.
    /// </summary>
    [Serializable]
    public class SerializableHashtable : IDictionary, IXmlSerializable
    {
        /// <summary>
        /// The entries.
        /// </summary>
        public Hashtable data = new Hashtable();

        /// <summary>
        /// Type of the keys, used when the table is read back from XML.
        /// </summary>
        protected Type typeOfKey = typeof(string);

        /// <summary>
        /// Type of the values, used when the table is read back from XML.
        /// </summary>
        protected Type typeOfValue = typeof(string);

        /// <summary>
        /// Number of entries.
        /// </summary>
        public int Count
        {
            get { return data.Count; }
        }

        /// <summary>
        /// The keys, in the table's order.
        /// </summary>
        public ICollection Keys
        {
            get { return data.Keys; }
        }

        /// <summary>
        /// The values, in the same order as <see cref="Keys"/>.
        /// </summary>
        public ICollection Values
        {
            get { return data.Values; }
        }

        /// <summary>
        /// Removes every entry.
        /// </summary>
        public void Clear()
        {
            data.Clear();
        }

        /// <summary>
        /// Enumerates the entries as <see cref="DictionaryEntry"/> items.
        /// </summary>
        public IDictionaryEnumerator GetEnumerator()
        {
            return data.GetEnumerator();
        }

        /// <summary>
        /// The entries with each key in its invariant text form, as a table hands them out through
        /// <see cref="IDictionary"/> and copies them through <see cref="ICollection.CopyTo"/>:
        /// XAML writes the keys of such a table only when they are text, and
        /// <see cref="KeyFromXaml"/> turns them back when the entries are added again.
        /// </summary>
        public static IDictionaryEnumerator WithTextKeys(IDictionary entries)
        {
            var texts = new ListDictionary();
            foreach (DictionaryEntry entry in entries)
            {
                var text = entry.Key as string ?? TypeDescriptor.GetConverter(entry.Key).ConvertToInvariantString(entry.Key);
                texts.Add(text, entry.Value);
            }
            return texts.GetEnumerator();
        }

        #region IDictionary

        object IDictionary.this[object key]
        {
            get { return data[key]; }
            set { data[key] = value; }
        }

        bool IDictionary.IsFixedSize
        {
            get { return false; }
        }

        bool IDictionary.IsReadOnly
        {
            get { return false; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return data.SyncRoot; }
        }

        void IDictionary.Add(object key, object value)
        {
            data.Add(KeyFromXaml(key), value);
        }

        /// <summary>
        /// The key an entry added through <see cref="IDictionary"/> is stored under. XAML reads
        /// every key back as text, so a text key becomes a <see cref="typeOfKey"/> again.
        /// </summary>
        protected virtual object KeyFromXaml(object key)
        {
            var text = key as string;
            if (text == null || typeOfKey == typeof(string) || typeOfKey == typeof(object))
            {
                return key;
            }
            return TypeDescriptor.GetConverter(typeOfKey).ConvertFromInvariantString(text);
        }

        bool IDictionary.Contains(object key)
        {
            return data.Contains(key);
        }

        void IDictionary.Remove(object key)
        {
            data.Remove(key);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            IDictionaryEnumerator entries = WithTextKeys(data);
            while (entries.MoveNext())
            {
                array.SetValue(entries.Entry, index++);
            }
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return WithTextKeys(data);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return WithTextKeys(data);
        }

        #endregion

        #region IXmlSerializable

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the entries written by <see cref="IXmlSerializable.WriteXml"/>: one Item element
        /// per entry, holding a Key and a Value element.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeOfKey);
            XmlSerializer valueSerializer = new XmlSerializer(typeOfValue);
            data.Clear();

            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (isEmpty)
            {
                return;
            }
            reader.MoveToContent();
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                reader.ReadStartElement("Item");
                reader.ReadStartElement("Key");
                object key = keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("Value");
                object value = valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadEndElement();
                data[key] = value;
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes every entry as an Item element holding a Key and a Value element.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeOfKey);
            XmlSerializer valueSerializer = new XmlSerializer(typeOfValue);
            foreach (DictionaryEntry entry in data)
            {
                writer.WriteStartElement("Item");
                writer.WriteStartElement("Key");
                keySerializer.Serialize(writer, entry.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("Value");
                valueSerializer.Serialize(writer, entry.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
