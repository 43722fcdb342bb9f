using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How serious a client error is.
    /// </summary>
    public enum ExceptionTypeEnum
    {
        Ok,
        CLIENT,
        Major,
        MenuStructureProblem,
        Critical,
        PageDropped,
    }
}
