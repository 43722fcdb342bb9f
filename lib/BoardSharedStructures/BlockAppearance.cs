using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How the cells of a block are edited.
    /// </summary>
    public enum BlockAppearance
    {
        Keys,
        AsCheckboxY,
        DropDown,
        Button,
        Combobox,
    }
}
