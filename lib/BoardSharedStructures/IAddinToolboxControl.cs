using System;

namespace BoardSharedStructures
{
    public interface IAddinToolboxControl
    {
    }
}
