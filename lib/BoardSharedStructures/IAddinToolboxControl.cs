using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A control that can also be shown in the office add-ins.
    /// </summary>
    public interface IAddinToolboxControl
    {
    }
}
