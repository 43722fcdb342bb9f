using System;

namespace BoardUtilities
{
    /// <summary>
    /// Numbers by Guid, for example column widths by block ID. The keys are stored as the string
    /// form of the Guid, so the table can be written as XAML.
    /// </summary>
    [Serializable]
    public class GuidDoubleHashtable : SerializableHashtable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public GuidDoubleHashtable()
        {
            typeOfKey = typeof(string);
            typeOfValue = typeof(double);
        }

        /// <summary>
        /// The number stored under <paramref name="key"/>; a missing key gives 0. Setting adds or
        /// replaces the entry.
        /// </summary>
        public double this[Guid key]
        {
            get
            {
                object value = data[key.ToString()];
                return value == null ? 0 : Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            set { data[key.ToString()] = value; }
        }

        /// <summary>
        /// Adds an entry; a key that is already present throws.
        /// </summary>
        public void Add(Guid key, double value)
        {
            data.Add(key.ToString(), value);
        }

        /// <summary>
        /// Removes the entry of <paramref name="key"/>, if any.
        /// </summary>
        public void Remove(Guid key)
        {
            data.Remove(key.ToString());
        }

        /// <summary>
        /// Whether an entry for <paramref name="key"/> exists.
        /// </summary>
        public bool ContainsKey(Guid key)
        {
            return data.ContainsKey(key.ToString());
        }

        /// <summary>
        /// Whether an entry for <paramref name="key"/> exists (same as <see cref="ContainsKey"/>).
        /// </summary>
        public bool Contains(Guid key)
        {
            return data.Contains(key.ToString());
        }
    }
}
