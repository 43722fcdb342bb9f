using System;

namespace BoardSharedStructures
{
    public class Calculator
    {
    }
}
