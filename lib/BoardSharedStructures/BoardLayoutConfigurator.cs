using System;

namespace BoardSharedStructures
{
    public class BoardLayoutConfigurator
    {
    }
}
