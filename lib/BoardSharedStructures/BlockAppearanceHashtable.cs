using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// How the cells of each block of a grid are drawn, by block identifier, in a table of a class
    /// of its own so that XAML can write it with the layout that holds it.
    /// </summary>
    [Serializable]
    public class BlockAppearanceHashtable : GenericSerializableHashtable<Guid, BlockAppearance>
    {
    }
}
