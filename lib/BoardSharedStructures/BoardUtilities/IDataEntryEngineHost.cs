using System;

namespace BoardUtilities
{
    public interface IDataEntryEngineHost
    {
    }
}
