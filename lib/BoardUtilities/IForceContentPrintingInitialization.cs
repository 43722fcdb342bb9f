using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a container whose content must always be initialized before printing, even when
    /// it is shown.
    /// </summary>
    public interface IForceContentPrintingInitialization
    {
    }
}
