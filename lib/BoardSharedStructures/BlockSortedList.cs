using System;
using System.Collections;
using System.Collections.Generic;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The blocks of a layout by identifier, in a table of a class of its own so that XAML can
    /// write it with the layout that holds it: through <see cref="IDictionary"/>, which XAML
    /// uses, the identifiers are handed out as text and taken back as text or as identifiers.
    /// </summary>
    [Serializable]
    public class BlockSortedList : SortedList<Guid, Block>, IDictionary
    {
        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return SerializableHashtable.WithTextKeys(new SortedList<Guid, Block>(this));
        }

        void IDictionary.Add(object key, object value)
        {
            var text = key as string;
            Add(text != null ? Guid.Parse(text) : (Guid)key, (Block)value);
        }
    }
}
