using System.Collections.ObjectModel;
using BoardBaseClasses;

namespace BoardSharedStructures.BoardBaseClasses
{
    /// <summary>
    /// A panel that edits the settings of the toolbox controls it is given: a ribbon group or a
    /// page of the control configuration window.
    /// </summary>
    public interface IConfigurationControl
    {
        /// <summary>
        /// The controls whose settings the panel shows and changes.
        /// </summary>
        ReadOnlyCollection<BoardBaseControl> ReferenceObjs { get; set; }
    }
}
