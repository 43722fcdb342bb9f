using System;

namespace BoardSharedStructures
{
    public interface IActionExecuter
    {
    }
}
