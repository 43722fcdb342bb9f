using System;

namespace BoardBaseClasses
{
    public class BoardContext
    {
    }
}
