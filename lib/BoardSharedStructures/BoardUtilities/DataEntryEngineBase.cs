using System;

namespace BoardUtilities
{
    public class DataEntryEngineBase
    {
    }
}
