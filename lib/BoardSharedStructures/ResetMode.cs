using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// What a reset of data entry discards.
    /// </summary>
    public enum ResetMode
    {
        FullReset,
        KeepSimulatedChanges,
        RemoveSimulatedCells,
        ClearAll,
        ChangesResetOnly,
    }
}
