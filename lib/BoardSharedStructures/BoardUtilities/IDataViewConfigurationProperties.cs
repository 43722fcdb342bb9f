using System;

namespace BoardUtilities
{
    public interface IDataViewConfigurationProperties
    {
    }
}
