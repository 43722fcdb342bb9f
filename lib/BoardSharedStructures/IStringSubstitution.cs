using System;

namespace BoardSharedStructures
{
    public interface IStringSubstitution
    {
    }
}
