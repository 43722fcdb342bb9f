using System;
using System.Collections;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Names by identifier (screens of a capsule, masks), which can also be searched by name.
    /// </summary>
    [Serializable]
    public class GuidStringHashtable : GenericSerializableHashtable<Guid, string>
    {
        /// <summary>
        /// The identifier whose name is the given one (case ignored); empty when none is.
        /// </summary>
        public Guid GetKey(string name)
        {
            if (name == null)
            {
                return Guid.Empty;
            }
            string wanted = name.Trim();
            foreach (DictionaryEntry entry in data)
            {
                var value = entry.Value as string;
                if (value != null && string.Equals(value.Trim(), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return (Guid)entry.Key;
                }
            }
            return Guid.Empty;
        }
    }
}
