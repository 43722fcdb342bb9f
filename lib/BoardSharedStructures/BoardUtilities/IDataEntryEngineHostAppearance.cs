using System;

namespace BoardUtilities
{
    public interface IDataEntryEngineHostAppearance
    {
    }
}
