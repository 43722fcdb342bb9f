using System;

namespace BoardSharedStructures
{
    public class SummaryValue
    {
    }
}
