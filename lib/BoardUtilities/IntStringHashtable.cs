using System;
using System.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// Texts by integer, for example a cube name by entity index. The keys are stored in their
    /// invariant string form, so the table can be written as XAML.
    /// </summary>
    [Serializable]
    public class IntStringHashtable : SerializableHashtable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public IntStringHashtable()
        {
            typeOfKey = typeof(string);
            typeOfValue = typeof(string);
        }

        /// <summary>
        /// The text stored under <paramref name="key"/>, or null. Setting adds or replaces the
        /// entry.
        /// </summary>
        public string this[int key]
        {
            get { return (string)data[ToKey(key)]; }
            set { data[ToKey(key)] = value; }
        }

        /// <summary>
        /// Adds an entry; a key that is already present throws.
        /// </summary>
        public void Add(int key, string value)
        {
            data.Add(ToKey(key), value);
        }

        /// <summary>
        /// Removes the entry of <paramref name="key"/>, if any.
        /// </summary>
        public void Remove(int key)
        {
            data.Remove(ToKey(key));
        }

        /// <summary>
        /// Whether an entry for <paramref name="key"/> exists.
        /// </summary>
        public bool ContainsKey(int key)
        {
            return data.ContainsKey(ToKey(key));
        }

        private static string ToKey(int key)
        {
            return key.ToString(CultureInfo.InvariantCulture);
        }
    }
}
