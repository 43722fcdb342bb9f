using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// The state of a pager of an ATO container: the entity it pages and the element it is on.
    /// </summary>
    public interface ITunerState
    {
        /// <summary>
        /// Whether the pager is on an element.
        /// </summary>
        bool IsSet { get; }

        /// <summary>
        /// Enables or disables the pager, for example while its container saves data entry.
        /// </summary>
        bool IsEnabled { set; }

        /// <summary>
        /// Name of the database of the pager.
        /// </summary>
        string DataBaseName { get; }

        /// <summary>
        /// Index of the entity paged.
        /// </summary>
        int SelectedEntityIdx { get; }

        /// <summary>
        /// The entity paged, or null.
        /// </summary>
        Entity SelectedEntity { get; }

        /// <summary>
        /// The element the pager is on, or null.
        /// </summary>
        Element SelectedElement { get; }

        /// <summary>
        /// The filters the pager applies.
        /// </summary>
        ClientFilters ClientFilters { get; }

        /// <summary>
        /// Reloads the elements of the pager after <paramref name="changedTuner"/> (another pager
        /// of the same container, or null) has changed.
        /// </summary>
        void RefreshTuner(ITunerControl changedTuner);
    }
}
