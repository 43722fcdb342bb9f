using System;

namespace BoardUtilities
{
    public interface IDataEntryControl
    {
    }
}
