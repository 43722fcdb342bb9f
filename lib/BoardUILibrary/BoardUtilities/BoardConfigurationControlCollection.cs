using System.Collections.Generic;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardUtilities
{
    /// <summary>
    /// The configuration panels of a toolbox control, in the order the ribbon or the configuration
    /// window shows them.
    /// </summary>
    public class BoardConfigurationControlCollection : List<IConfigurationControl>
    {
    }
}
