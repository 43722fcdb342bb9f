using System;

namespace BoardUtilities
{
    public interface IATOContainedElement
    {
    }
}
