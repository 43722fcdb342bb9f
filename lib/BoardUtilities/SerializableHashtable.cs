using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

namespace BoardUtilities
{
    /// <summary>
    /// A hashtable that can be saved with the configuration: it is [Serializable], and it is an
    /// <see cref="IDictionary"/>, so XAML writes its entries with text keys, whether the table is
    /// a property's value or is written on its own, and reads them back. Subclasses fix the key
    /// and value types in <see cref="typeOfKey"/> and <see cref="typeOfValue"/>, and add typed
    /// accessors over <see cref="data"/>.
    /// </summary>
    [Serializable]
    public class SerializableHashtable : IDictionary
    {
        /// <summary>
        /// The entries.
        /// </summary>
        public Hashtable data = new Hashtable();

        /// <summary>
        /// Type of the keys, which a text key read back from XAML is turned into.
        /// </summary>
        protected Type typeOfKey = typeof(string);

        /// <summary>
        /// Type of the values.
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
    }
}
