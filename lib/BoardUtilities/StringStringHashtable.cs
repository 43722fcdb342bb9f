using System;

namespace BoardUtilities
{
    /// <summary>
    /// Texts by text, for example named constants.
    /// </summary>
    [Serializable]
    public class StringStringHashtable : SerializableHashtable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public StringStringHashtable()
        {
            typeOfKey = typeof(string);
            typeOfValue = typeof(string);
        }

        /// <summary>
        /// The text stored under <paramref name="key"/>, or null. Setting adds or replaces the
        /// entry.
        /// </summary>
        public string this[string key]
        {
            get { return (string)data[key]; }
            set { data[key] = value; }
        }
    }
}
