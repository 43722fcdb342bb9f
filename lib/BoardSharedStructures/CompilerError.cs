using System;

namespace BoardSharedStructures
{
    public class CompilerError
    {
    }
}
