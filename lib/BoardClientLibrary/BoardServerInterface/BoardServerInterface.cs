using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BoardBaseClasses;
using BoardServer;
using BoardServerInterface.ServerActions;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardServerInterface
{
    /// <summary>
    /// The client's requests to the BI server: each call builds a request from the client model,
    /// hands it to the server and turns the answer back into the model.
    /// </summary>
    public static class BoardServerInterface
    {
        /// <summary>
        /// Runs a selection: returns the filters as applied and, for every entity the selection
        /// narrows, the members that remain.
        /// </summary>
        /// <param name="filters">The selects and pages to apply.</param>
        /// <param name="database">The database.</param>
        /// <param name="source">Where the request comes from; the in-process server keeps no state
        /// per screen, so the screen's own filters carry the selection.</param>
        public static SelectResponse ExecuteSelection(ClientFilters filters, string database, ActionSource source = null)
        {
            var selection = ServerTranslation.ToSelection(filters, database);
            return InProcessServer.Current.Execute(database, db => ServerTranslation.ToSelectResponse(filters, db, db.ExecuteSelection(selection)));
        }

        /// <summary>
        /// Searches the members of an entity by their text in a cube (CutIron): the members whose
        /// text, for every word of the search text, contains it or has a word at most
        /// <paramref name="distance"/> edits away from it, within the given selection.
        /// </summary>
        public static UserSelectionList ExecuteCutIronSelection(ClientFilters originalSelection, string database, int entityIdx, string cubeName, string text, int distance)
        {
            var selection = ServerTranslation.ToSelection(originalSelection, database);
            var found = InProcessServer.Current.Execute(database, db => db.SearchMembers(entityIdx, cubeName, selection, text, distance));
            var list = new UserSelectionList();
            if (found.Count > 0)
            {
                list.Items.Add(UserSelection.Create(entityIdx, found));
            }
            return list;
        }

        /// <summary>
        /// Returns the selection of one member of an entity.
        /// </summary>
        public static UserSelection CrawlerGetSelect(string database, int entityIdx, int memberIdx)
        {
            InProcessServer.Current.Execute(database, db => db.GetEntity(entityIdx));
            return UserSelection.Create(entityIdx, new[] { memberIdx });
        }

        /// <summary>
        /// Returns a layout that shows an entity by row with one block per cube that the entity
        /// splits.
        /// </summary>
        public static CoreLayout CrawlerGetLayout(string database, int entityIdx)
        {
            return InProcessServer.Current.Execute(database, db =>
            {
                var entity = db.GetEntity(entityIdx);
                var layout = new CoreLayout { DatabaseName = db.Name, Title = entity.Description };
                layout.ByRowIdx.Add(entityIdx);
                var position = 0;
                foreach (var cube in db.Cubes.Where(c => c.Dimensions.Any(d => db.RollsUpTo(d, entityIdx))))
                {
                    layout.AddBlock(new InfocubeBlock(db.Name, cube.Name) { Position = position++ });
                }
                return layout;
            });
        }

        /// <summary>
        /// Runs a layout under the given filters and returns its result as the grids read it.
        /// </summary>
        /// <param name="layout">The layout.</param>
        /// <param name="controlId">The control that shows the layout.</param>
        /// <param name="database">The database (the layout's own when empty).</param>
        /// <param name="filters">The selects and pages to apply (none when null).</param>
        /// <param name="source">Where the request comes from.</param>
        /// <param name="screenName">The name of the screen of the control.</param>
        /// <param name="capsulePath">The capsule of the screen.</param>
        /// <param name="screenId">The screen of the control; the layout shows that screen's
        /// simulated data entry, if any.</param>
        public static LayoutResponse ExecuteLayoutToSpread(CoreLayout layout, Guid controlId, string database, ClientFilters filters, ActionSource source, string screenName, string capsulePath, Guid screenId)
        {
            return ServerTranslation.ExecuteLayout(layout, string.IsNullOrEmpty(database) ? layout.DatabaseName : database, filters, screenId);
        }

        /// <summary>
        /// Returns the source records of a drill-through: the cells of the cube with the given
        /// index that fall in the filters, one row per cell.
        /// </summary>
        public static DataTable ExecuteDrillThrough(string database, int idx, ClientFilters filters)
        {
            var selection = ServerTranslation.ToSelection(filters, database);
            return InProcessServer.Current.Execute(database, db => db.DrillThrough(idx, selection));
        }

        /// <summary>
        /// Returns the calendar settings of a database.
        /// </summary>
        public static DBManager_TimeProperties GetTimeRange(string database)
        {
            return InProcessServer.Current.Execute(database, db => new DBManager_TimeProperties
            {
                ActiveDay = db.Time.ActiveDay,
                ActiveWeek = db.Time.ActiveWeek,
                ActiveQuarter = db.Time.ActiveQuarter,
                FirstWeekOfTheYear = (int)db.Time.FirstWeekOfTheYear,
            });
        }

        /// <summary>
        /// Writes changed cells of a layout result into their cubes (into the based-on cube when
        /// the cell names one; into the screen's simulation when <paramref name="simulation"/> is
        /// set) and runs the layout again.
        /// </summary>
        public static LayoutResponse UpdateCells(Guid controlId, List<SpreadCellChangedClass> cells, CoreLayout layout, ClientFilters filters, ActionSource source,
            string screenName, string capsulePath, bool autoAlignCubeVersions, bool simulation, Guid screenId)
        {
            var session = simulation ? screenId : Guid.Empty;
            ServerTranslation.WriteCells(layout, filters, cells, session);
            return ServerTranslation.ExecuteLayout(layout, layout.DatabaseName, filters, screenId);
        }

        /// <summary>
        /// Writes the values of a new row: each cube named in <paramref name="preValues"/> gets
        /// its value at the row's members (<paramref name="axis"/>, entity to member) within the
        /// filters.
        /// </summary>
        public static void InsertRows(string database, ClientFilters filters, string screenName, string capsulePath,
            GenericSerializableHashtable<int, int> axis, GenericSerializableHashtable<string, object> preValues, bool autoAlignCubeVersions)
        {
            var selection = ServerTranslation.ToSelection(filters, database);
            var coordinates = new Dictionary<int, int>();
            foreach (int entity in axis.Keys)
            {
                coordinates[entity] = axis[entity];
            }
            InProcessServer.Current.Execute(database, db =>
            {
                foreach (string cubeName in preValues.Keys)
                {
                    ServerTranslation.Write(db, db.GetCube(cubeName), coordinates, selection, preValues[cubeName], Guid.Empty);
                }
            });
        }

        /// <summary>
        /// Adds a member to an entity (or, when it exists, moves it) under the given members of
        /// the more aggregate entities.
        /// </summary>
        public static void InsertNewElement(string database, ATONewElement element)
        {
            InProcessServer.Current.Execute(database, db =>
            {
                var entity = db.GetEntity(element.EntityIdx);
                var member = element.ThisElement == null ? null
                    : entity.GetMember(element.ThisElement.Idx) ?? entity.FindMember(element.ThisElement.Code);
                var parents = element.MoreAggElements.Where(p => p != null && p.ThisElement != null)
                                                     .ToDictionary(p => p.EntityIdx, p => p.ThisElement.Idx);
                if (member == null)
                {
                    db.InsertMember(element.EntityIdx, element.ThisElement.Code, element.ThisElement.Description, parents);
                }
                else
                {
                    db.SetParents(element.EntityIdx, member.Idx, parents);
                }
            });
        }

        /// <summary>
        /// Changes the description of a member.
        /// </summary>
        public static void EditElementDescription(string database, int entityIdx, int elementIdx, string description)
        {
            InProcessServer.Current.Execute(database, db => db.EditMemberDescription(entityIdx, elementIdx, description));
        }

        /// <summary>
        /// Stores the file of a cell of a file cube (an empty content removes it).
        /// </summary>
        public static void SaveBLOBFile(string database, Stream content, ClientFilters filters, CoreLayout layout, SpreadCellChangedClass cell)
        {
            byte[] bytes;
            using (var copy = new MemoryStream())
            {
                content.CopyTo(copy);
                bytes = copy.ToArray();
            }
            ServerTranslation.SaveFile(layout, filters, cell, bytes);
        }

        /// <summary>
        /// Returns the file stored in a cell of a file cube (an empty stream when there is none).
        /// </summary>
        public static MemoryStream GetBLOBFile(string database, BLOBType blob)
        {
            var content = InProcessServer.Current.Execute(database, db =>
            {
                var cube = db.GetCube(blob.CubeName);
                var members = cube.Dimensions.Select(d => blob.BLOBEntities.Where(p => p.First == d).Select(p => p.Second).FirstOrDefault()).ToArray();
                var cell = cube.GetCell(members);
                return cell == null || string.IsNullOrEmpty(cell.Text) ? null : db.GetFile(cell.Text);
            });
            return content == null ? new MemoryStream() : new MemoryStream(content, false);
        }

        /// <summary>
        /// Returns the names of the procedures of a database.
        /// </summary>
        public static List<string> GetDatabaseProcedures(string database)
        {
            return InProcessServer.Current.Execute(database, db => db.Procedures.ToList());
        }

        /// <summary>
        /// Returns the tree of the server's capsule folder.
        /// </summary>
        public static FullSelectableDirectory GetCapsulesTree()
        {
            return ServerTranslation.ToDirectory(InProcessServer.Current.GetCapsulesTree());
        }

        /// <summary>
        /// Runs a procedure of a database on the given selection. The in-process server keeps its
        /// procedures by name only and has no steps to carry out: running one checks that the
        /// database holds it, and an unknown procedure is an error.
        /// </summary>
        public static void RunProcedure(string database, string procedureName, ClientFilters filters)
        {
            InProcessServer.Current.Execute(database, db =>
            {
                if (!db.Procedures.Contains(procedureName))
                    throw new ArgumentException(string.Format("The database '{0}' has no procedure '{1}'.", database, procedureName));
            });
        }
    }
}
