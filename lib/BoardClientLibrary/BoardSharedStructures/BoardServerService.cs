using System;
using System.Collections.Generic;
using System.Linq;
using BoardServer;
using BoardServerInterface;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The default server service: the requests go to the in-process server.
    /// </summary>
    public class BoardServerService : IBoardServerService
    {
        private const string NEXEL_CONFIGURATIONS = "NexelConfiguration";
        private const string ROW_FORMATS = "RowFormat";

        /// <summary>
        /// Returns a member of an entity, or null when the entity has no such member.
        /// </summary>
        public Element GetElementByIdx(string database, int entityIdx, int elementIdx)
        {
            return InProcessServer.Current.Execute(database, db => ServerTranslation.ToElement(db.GetEntity(entityIdx).GetMember(elementIdx)));
        }

        /// <summary>
        /// Runs the selection and narrows the members of an entity to those the cube holds data
        /// for (non-zero data only when <paramref name="nonEmptyOnly"/> is set).
        /// </summary>
        public SelectResponse GetFiltersBasedOn(string database, ClientFilters filters, int entityIdx, string cubeName, bool nonEmptyOnly = false)
        {
            var selection = ServerTranslation.ToSelection(filters, database);
            return InProcessServer.Current.Execute(database, db =>
            {
                var found = db.SelectMembersInCube(entityIdx, cubeName, selection, nonEmptyOnly);
                var narrowed = selection.Clone();
                narrowed.Select(entityIdx, found);
                var newFilters = filters == null ? new ClientFilters() : Cloner.Clone(filters);
                ClientFilters.UpdateFilters(database, newFilters, new SortedDictionary<int, List<int>> { { entityIdx, found } });
                var response = ServerTranslation.ToSelectResponse(newFilters, db, db.ExecuteSelection(narrowed));
                response.ClientFilters = newFilters;
                return response;
            });
        }

        /// <summary>
        /// Runs a layout under the given filters (and the screen's simulated data entry, if any).
        /// </summary>
        public LayoutResponse ExecuteLayout(CoreLayout layout, ClientFilters filters, string capsulePath, Guid screenId, string screenName)
        {
            return ServerTranslation.ExecuteLayout(layout, layout.DatabaseName, filters, screenId);
        }

        /// <summary>
        /// Makes the simulated data entry of a screen permanent, writes the values of the given
        /// blocks (block position to based-on cube and previous-year flag) into their based-on
        /// cubes, and runs the layout again.
        /// </summary>
        public LayoutResponse CommitDataEntryChanges(Guid controlId, CoreLayout layout, ClientFilters filters, string screenName, string capsulePath, bool autoAlignCubeVersions, GenericSerializableHashtable<short, TypedPair<string, bool>> blocks, Guid screenId)
        {
            InProcessServer.Current.Execute(layout.DatabaseName, db => db.CommitSimulation(screenId));
            if (blocks != null && blocks.Count > 0)
            {
                var result = ServerTranslation.ExecuteLayout(layout, layout.DatabaseName, filters, Guid.Empty);
                var cells = new List<SpreadCellChangedClass>();
                for (int column = 1; column < result.SpreadColAttributes.Length; column++)
                {
                    var attribute = result.SpreadColAttributes[column];
                    var block = attribute.LTVGtype == LTVGenum.Value ? layout.GetBlockByID(attribute.BlockID) : null;
                    if (block == null || !blocks.ContainsKey((short)block.Position))
                    {
                        continue;
                    }
                    for (int row = ServerTranslation.FIRST_DATA_ROW; row < result.SpreadRowAttributes.Length; row++)
                    {
                        if (result.SpreadRowAttributes[row].LTVGtype == LTVGenum.Value)
                        {
                            cells.Add(new SpreadCellChangedClass
                            {
                                Row = row,
                                Col = column,
                                NewValue = result.Values[row, column],
                                BasedOnCubeName = blocks[(short)block.Position].First,
                                BasedOnPreviousYear = blocks[(short)block.Position].Second,
                            });
                        }
                    }
                }
                ServerTranslation.WriteCells(layout, filters, cells, Guid.Empty);
            }
            return ServerTranslation.ExecuteLayout(layout, layout.DatabaseName, filters, Guid.Empty);
        }

        /// <summary>
        /// Empties cubes, only within the filters when <paramref name="selectionOnly"/> is set.
        /// </summary>
        public void ClearCubes(string database, bool selectionOnly, ClientFilters filters, List<string> cubes)
        {
            var selection = selectionOnly ? ServerTranslation.ToSelection(filters, database) : new ServerSelection();
            InProcessServer.Current.Execute(database, db =>
            {
                foreach (var cube in cubes.Where(c => !string.IsNullOrEmpty(c)))
                {
                    db.ClearCube(cube, selection);
                }
            });
        }

        /// <summary>
        /// Returns the path of a workbook of the point-and-click formulas of a database; the
        /// server stand-in computes no such formulas, so there is none (null).
        /// </summary>
        public string GetPaCExcel(string database)
        {
            InProcessServer.Current.Execute(database, db => db.Name);
            return null;
        }

        /// <summary>
        /// Returns the write-back configurations saved in a database.
        /// </summary>
        public List<NexelConfiguration> GetNexelConfigurations(string database)
        {
            return InProcessServer.Current.Execute(database, db => db.GetDocuments(NEXEL_CONFIGURATIONS).Cast<NexelConfiguration>().ToList());
        }

        /// <summary>
        /// Saves a write-back configuration, replacing the one with the same name.
        /// </summary>
        public void SaveNexelConfiguration(string database, NexelConfiguration configuration)
        {
            InProcessServer.Current.Execute(database, db => db.SaveDocument(NEXEL_CONFIGURATIONS, configuration.Name, configuration));
        }

        /// <summary>
        /// Removes the write-back configuration with the given name.
        /// </summary>
        public void RemoveNexelConfiguration(string database, string name)
        {
            InProcessServer.Current.Execute(database, db => db.RemoveDocument(NEXEL_CONFIGURATIONS, name));
        }

        /// <summary>
        /// Writes the point-and-click results of a layout back into its cubes and runs it again;
        /// the server stand-in evaluates no point-and-click formulas, so only the run is done.
        /// </summary>
        public LayoutResponse NexelWriteInplace(ClientFilters filters, Guid screenId, Guid controlId, CoreLayout layout)
        {
            return ServerTranslation.ExecuteLayout(layout, layout.DatabaseName, filters, screenId);
        }

        /// <summary>
        /// Returns the row format with the given name of an entity, or null when the database has
        /// none.
        /// </summary>
        public GenericSerializableHashtable<int, RowFormat> EntityRowsFormatLoad(string database, int entityIdx, string name)
        {
            return InProcessServer.Current.Execute(database, db => db.GetDocument(ROW_FORMATS + "/" + entityIdx, name) as GenericSerializableHashtable<int, RowFormat>);
        }
    }
}
