using System;
using System.Collections.Generic;
using System.Linq;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace Procedures
{
    /// <summary>
    /// Runs the actions that the toolbox sets off by itself rather than through a procedure the
    /// user built: the procedure a data view triggers after data entry, narrowed to the cells
    /// entered, and the jump to another screen of a drill down, carrying the drilled selection.
    /// </summary>
    public static class AutomaticProcedureGenerator
    {
        /// <summary>
        /// Runs the procedure a data view triggers after data entry, on the selection of the
        /// screen narrowed to the members of the cells entered and to the pages of the layout.
        /// </summary>
        /// <param name="capsule">The open capsule; nothing runs without one.</param>
        /// <param name="procedure">The procedure of the data view; nothing runs when it is null.</param>
        /// <param name="atoContainer">The ATO container of the data view; may be null.</param>
        /// <param name="database">The database of the layout.</param>
        /// <param name="triggerValues">The cells entered, each with the members it stands on.</param>
        /// <param name="filters">The selection of the screen.</param>
        /// <param name="entitiesByPage">The entities by page of the layout, with their current member.</param>
        public static void ExecuteDataEntryTrigger(Capsule capsule, OnOpenCoreProcedure procedure, IATOContainer atoContainer, string database,
            IEnumerable<DataEntryCell> triggerValues, ClientFilters filters, List<LayoutEntityByPage> entitiesByPage)
        {
            if (capsule == null || procedure == null)
                return;

            var narrowed = filters == null ? new ClientFilters() : Cloner.Clone(filters);

            var membersByEntity = new Dictionary<int, List<int>>();
            if (entitiesByPage != null)
            {
                foreach (var page in entitiesByPage)
                    AddMember(membersByEntity, page.EntityIdx, page.CurrentElementIdx);
            }
            if (triggerValues != null)
            {
                foreach (var cell in triggerValues)
                {
                    foreach (var coordinate in cell.Selections)
                        AddMember(membersByEntity, coordinate.First, coordinate.Second);
                }
            }

            foreach (var entity in membersByEntity)
                ClientFilters.MergeFilters(narrowed, UserSelection.Create(entity.Key, entity.Value), database, true);

            ClientProcedureRunner.RunProcedure(procedure, narrowed, atoContainer, true);
        }

        /// <summary>
        /// Opens the screen a drill down goes to, carrying the drilled selection of the database:
        /// in the tab of the screen that drills when asked, or else in a new one.
        /// </summary>
        /// <param name="screenGuid">The screen to open.</param>
        /// <param name="database">The database whose selection is carried.</param>
        /// <param name="capsulePath">The capsule that holds the screen; it must be the open one.</param>
        /// <param name="filters">The drilled selection.</param>
        /// <param name="self">Whether the screen opens in the tab of the screen that drills.</param>
        /// <param name="onScreen">Whether the drilled members also become the pages of the screen
        /// opened.</param>
        public static void ExecuteGotoScreenFromDrilldown(Guid screenGuid, string database, string capsulePath, ClientFilters filters, bool self, bool onScreen)
        {
            var capsule = BoardContext.Current.CurrentCapsule;
            if (capsule == null || (!string.IsNullOrEmpty(capsulePath) && !string.Equals(capsule.Path, capsulePath, StringComparison.OrdinalIgnoreCase)))
            {
                BoardMessageBox.Show(Localize.Me("The screen of the drill down is not in the open capsule."));
                return;
            }

            var parameter = new GotoScreenParameter
            {
                Screen = screenGuid,
                PropagateSelect = true,
                PropagatePagers = onScreen
            };
            if (filters != null)
            {
                parameter.Selections = OfDatabase(filters.Selections, database);
                if (onScreen)
                    parameter.Pagers = OfDatabase(filters.Pages, database);
            }

            var command = self ? WorkspaceCommands.GoToScreenSelf : WorkspaceCommands.GoToScreen;
            command.Execute(parameter, BoardContext.Current.MainWindow);
        }

        private static void AddMember(Dictionary<int, List<int>> membersByEntity, int entityIdx, int memberIdx)
        {
            List<int> members;
            if (!membersByEntity.TryGetValue(entityIdx, out members))
            {
                members = new List<int>();
                membersByEntity.Add(entityIdx, members);
            }
            if (!members.Contains(memberIdx))
                members.Add(memberIdx);
        }

        private static GenericSerializableHashtable<string, List<UserSelection>> OfDatabase(GenericSerializableHashtable<string, List<UserSelection>> selections, string database)
        {
            var result = new GenericSerializableHashtable<string, List<UserSelection>>();
            if (selections != null && !string.IsNullOrEmpty(database) && selections.ContainsKey(database) && selections[database] != null)
                result.Add(database, selections[database].Select(s => s.Copy()).ToList());
            return result;
        }
    }
}
