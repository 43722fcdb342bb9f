using System;

namespace BoardSharedStructures
{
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
