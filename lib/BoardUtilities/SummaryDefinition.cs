using System;

namespace BoardUtilities
{
    public class SummaryDefinition
    {
    }
}
