using System;

namespace ViewModelUtils
{
    /// <summary>
    /// Asks the data-entry engines to write the changed cells into the cubes their blocks are
    /// based on.
    /// </summary>
    public class PerformDataEntryBasedOnDXMessage : Message
    {
    }
}
