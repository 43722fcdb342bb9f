using System;

namespace BoardUtilities
{
    public class DataEntrySimulatedCell
    {
    }
}
