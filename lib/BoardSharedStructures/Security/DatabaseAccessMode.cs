using System;

namespace BoardSharedStructures.Security
{
    public enum DatabaseAccessMode
    {
        ReadOnly,
        ReadWrite,
        None,
    }
}
