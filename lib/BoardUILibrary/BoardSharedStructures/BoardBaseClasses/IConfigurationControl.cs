using System;

namespace BoardSharedStructures.BoardBaseClasses
{
    public interface IConfigurationControl
    {
    }
}
