using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How serious a message of the screen compiler is, in rising order: the compile result lists
    /// the messages from the highest value down.
    /// </summary>
    public enum CompilerErrorType
    {
        Success,
        Message,
        Info,
        Warning,
        CosmeticSevere,
        FunctionalSevere,
        Error,
    }
}
