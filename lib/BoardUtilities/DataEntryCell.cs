using System;

namespace BoardUtilities
{
    public class DataEntryCell
    {
    }
}
