using System;

namespace BoardSharedStructures
{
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
