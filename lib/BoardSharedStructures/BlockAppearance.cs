using System;

namespace BoardSharedStructures
{
    public enum BlockAppearance
    {
        Keys,
        AsCheckboxY,
        DropDown,
        Button,
        Combobox,
    }
}
