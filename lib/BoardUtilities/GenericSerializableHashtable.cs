using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// A <see cref="SerializableHashtable"/> with typed keys and values.
    /// </summary>
    /// <typeparam name="TKey">Type of the keys.</typeparam>
    /// <typeparam name="TValue">Type of the values.</typeparam>
    [Serializable]
    public class GenericSerializableHashtable<TKey, TValue> : SerializableHashtable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public GenericSerializableHashtable()
        {
            typeOfKey = typeof(TKey);
            typeOfValue = typeof(TValue);
        }

        /// <summary>
        /// The value stored under <paramref name="key"/>; a missing key gives the default value.
        /// Setting adds or replaces the entry.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                object value = data[key];
                return value == null ? default(TValue) : (TValue)value;
            }
            set { data[key] = value; }
        }

        /// <summary>
        /// Adds an entry; a key that is already present throws.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            data.Add(key, value);
        }

        /// <summary>
        /// Removes the entry of <paramref name="key"/>, if any.
        /// </summary>
        public void Remove(TKey key)
        {
            data.Remove(key);
        }

        /// <summary>
        /// Whether an entry for <paramref name="key"/> exists.
        /// </summary>
        public bool ContainsKey(TKey key)
        {
            return data.ContainsKey(key);
        }

        /// <summary>
        /// Whether an entry for <paramref name="key"/> exists (same as <see cref="ContainsKey"/>).
        /// </summary>
        public bool Contains(TKey key)
        {
            return data.Contains(key);
        }
    }
}
