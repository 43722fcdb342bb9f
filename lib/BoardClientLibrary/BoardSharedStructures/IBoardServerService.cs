using System;
using System.Collections.Generic;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The requests to the BI server that the controls make through the service locator (the
    /// others go through the static facade <c>BoardServerInterface</c>).
    /// </summary>
    public interface IBoardServerService
    {
        /// <summary>
        /// Returns a member of an entity, or null when the entity has no such member.
        /// </summary>
        Element GetElementByIdx(string database, int entityIdx, int elementIdx);

        /// <summary>
        /// Runs the selection and narrows the members of an entity to those the cube holds data
        /// for (non-zero data only when <paramref name="nonEmptyOnly"/> is set).
        /// </summary>
        SelectResponse GetFiltersBasedOn(string database, ClientFilters filters, int entityIdx, string cubeName, bool nonEmptyOnly = false);

        /// <summary>
        /// Runs a layout under the given filters.
        /// </summary>
        LayoutResponse ExecuteLayout(CoreLayout layout, ClientFilters filters, string capsulePath, Guid screenId, string screenName);

        /// <summary>
        /// Makes the simulated data entry of a screen permanent, writes the values of the given
        /// blocks (block position to based-on cube and previous-year flag) into their based-on
        /// cubes, and runs the layout again.
        /// </summary>
        LayoutResponse CommitDataEntryChanges(Guid controlId, CoreLayout layout, ClientFilters filters, string screenName, string capsulePath, bool autoAlignCubeVersions, GenericSerializableHashtable<short, TypedPair<string, bool>> blocks, Guid screenId);

        /// <summary>
        /// Empties cubes, only within the filters when <paramref name="selectionOnly"/> is set.
        /// </summary>
        void ClearCubes(string database, bool selectionOnly, ClientFilters filters, List<string> cubes);

        /// <summary>
        /// Writes the point-and-click formulas of a database into a workbook and returns its path,
        /// or null when there is nothing to write.
        /// </summary>
        string GetPaCExcel(string database);

        /// <summary>
        /// Returns the write-back configurations saved in a database.
        /// </summary>
        List<NexelConfiguration> GetNexelConfigurations(string database);

        /// <summary>
        /// Saves a write-back configuration, replacing the one with the same name.
        /// </summary>
        void SaveNexelConfiguration(string database, NexelConfiguration configuration);

        /// <summary>
        /// Removes the write-back configuration with the given name.
        /// </summary>
        void RemoveNexelConfiguration(string database, string name);

        /// <summary>
        /// Writes the point-and-click results of a layout back into its cubes and runs it again.
        /// </summary>
        LayoutResponse NexelWriteInplace(ClientFilters filters, Guid screenId, Guid controlId, CoreLayout layout);

        /// <summary>
        /// Returns the row format with the given name of an entity (member index to format).
        /// </summary>
        GenericSerializableHashtable<int, RowFormat> EntityRowsFormatLoad(string database, int entityIdx, string name);
    }
}
