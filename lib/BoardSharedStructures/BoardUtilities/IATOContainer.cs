using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// An ATO container: a screen or container whose data entry controls and pagers work
    /// together, so new members can be inserted and data entry is saved and undone as a whole.
    /// </summary>
    public interface IATOContainer
    {
        /// <summary>
        /// ID of the container.
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// Whether the container works as an ATO container.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// The pagers inside the container.
        /// </summary>
        IEnumerable<ITunerState> Tuners { get; }

        /// <summary>
        /// What may be done on each entity inside the container (insert, edit ...), by entity
        /// index.
        /// </summary>
        ATOEntityConfigurationHashtable ATOEntityConfiguration { get; set; }

        /// <summary>
        /// Resets the data entry controls of the container; with <paramref name="refresh"/> they
        /// reload their data.
        /// </summary>
        void ResetContainer(bool refresh);

        /// <summary>
        /// Tells the container that one of its controls has sent data entry to the server.
        /// </summary>
        void NotifyDataEntryStatus();
    }
}
