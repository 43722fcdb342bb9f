using System;

namespace BoardSharedStructures
{
    public enum ResetMode
    {
        FullReset,
        KeepSimulatedChanges,
        RemoveSimulatedCells,
        ClearAll,
        ChangesResetOnly,
    }
}
