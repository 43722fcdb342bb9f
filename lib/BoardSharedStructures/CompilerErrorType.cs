using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How serious a message of the screen compiler is.
    /// </summary>
    public enum CompilerErrorType
    {
        Error,
        Info,
        Warning,
        CosmeticSevere,
        Success,
        Message,
        FunctionalSevere,
    }
}
