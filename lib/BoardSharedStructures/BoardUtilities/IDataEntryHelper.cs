using System;

namespace BoardUtilities
{
    public interface IDataEntryHelper
    {
    }
}
