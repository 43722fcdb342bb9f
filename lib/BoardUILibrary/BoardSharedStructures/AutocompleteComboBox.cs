using System;

namespace BoardSharedStructures
{
    public class AutocompleteComboBox
    {
    }
}
