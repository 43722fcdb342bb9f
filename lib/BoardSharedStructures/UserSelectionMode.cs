using System;

namespace BoardSharedStructures
{
    public enum UserSelectionMode
    {
        Indexes,
    }
}
