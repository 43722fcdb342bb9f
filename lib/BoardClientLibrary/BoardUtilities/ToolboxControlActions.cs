using System;
using System.Collections.Generic;
using System.Linq;
using BoardClientLibrary;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// Turns what the user picks in a control (result rows and columns, members) into the
    /// selections of a screen, and takes them back.
    /// </summary>
    public static class ToolboxControlActions
    {
        /// <summary>
        /// Adds to <paramref name="selectionList"/> (entity index to member indexes) the members
        /// of every row entity of <paramref name="rowAttribute"/> and, when given, of every
        /// column entity of <paramref name="columnAttribute"/>. Members already listed are not
        /// repeated.
        /// </summary>
        public static void FillSelection(LayoutResponse result, CoreLayout coreLayout, SortedDictionary<int, List<int>> selectionList,
                                         SpreadRowAttribute rowAttribute, SpreadColAttribute columnAttribute = null)
        {
            if (selectionList == null)
            {
                throw new ArgumentNullException("selectionList");
            }
            var members = LayoutUtilities.CreateListDrillDownFrom(coreLayout, result, rowAttribute);
            if (columnAttribute != null)
            {
                members.AddRange(LayoutUtilities.CreateListDrillDownFromColumn(coreLayout, result, columnAttribute));
            }
            foreach (var entry in LayoutUtilities.ConvertEntitiesByPageToSelections(members.Where(m => m.CurrentElementIdx >= 0).ToList()))
            {
                List<int> selected;
                if (!selectionList.TryGetValue(entry.Key, out selected))
                {
                    selected = new List<int>();
                    selectionList.Add(entry.Key, selected);
                }
                foreach (int member in entry.Value)
                {
                    if (!selected.Contains(member))
                    {
                        selected.Add(member);
                    }
                }
            }
        }

        /// <summary>
        /// Makes <paramref name="selection"/> the select of its entity in the selects of
        /// <paramref name="databaseName"/> (a selection with no member removes the select). With
        /// <paramref name="clearAllLessAggregateEntities"/>, the selects of the entities that
        /// break that entity down (its less aggregate entities, at every depth) are removed too, since
        /// they no longer agree with it. Returns the selection as entity index to member indexes.
        /// </summary>
        public static SortedDictionary<int, List<int>> ApplySelection(string databaseName, UserSelection selection, bool clearAllLessAggregateEntities,
                                                                     DataDictionary dataDictionary, ClientFilters filters)
        {
            var result = new SortedDictionary<int, List<int>>();
            if (selection == null)
            {
                return result;
            }
            var members = (selection.ElementsList ?? new List<UserSelectionElement>())
                .Select(e => e.ElementIdx)
                .Distinct()
                .ToList();
            result.Add(selection.EntityIdx, members);

            ClientFilters.UpdateFilters(databaseName, filters, result);
            if (clearAllLessAggregateEntities && filters != null && dataDictionary != null)
            {
                var lessAggregate = GetLessAggregateEntities(dataDictionary, selection.EntityIdx);
                var selects = filters.Selections[databaseName];
                if (selects != null)
                {
                    selects.RemoveAll(s => s != null && lessAggregate.Contains(s.EntityIdx));
                }
            }
            return result;
        }

        /// <summary>
        /// Gives back the entities <paramref name="resettedEntIdx"/> of
        /// <paramref name="databaseName"/> the selects they had in
        /// <paramref name="originalSelection"/> (none when they had none), then applies again the
        /// members that other controls of the screen still select on those entities.
        /// </summary>
        /// <param name="databaseName">The database.</param>
        /// <param name="dataDictionary">Its data dictionary; entities it does not know are left
        /// as they are.</param>
        /// <param name="clientFilters">The selections of the screen, changed in place.</param>
        /// <param name="originalSelection">The selections the screen was opened with; may be
        /// null.</param>
        /// <param name="otherControlsSelections">The selections of the other selecting controls
        /// of the screen on this database; may be null.</param>
        /// <param name="resettedEntIdx">The entities to reset.</param>
        public static void ResetSelection(string databaseName, DataDictionary dataDictionary, ClientFilters clientFilters, ClientFilters originalSelection,
                                          IEnumerable<SortedDictionary<int, List<int>>> otherControlsSelections, IEnumerable<int> resettedEntIdx)
        {
            if (clientFilters == null || resettedEntIdx == null)
            {
                return;
            }
            var entities = new HashSet<int>(resettedEntIdx.Where(idx => dataDictionary == null || dataDictionary.Entities.ContainsKey(idx)));
            var selects = clientFilters.Selections[databaseName] ?? new List<UserSelection>();
            selects.RemoveAll(s => s != null && entities.Contains(s.EntityIdx));

            if (originalSelection != null && originalSelection.Selections[databaseName] != null)
            {
                foreach (var original in originalSelection.Selections[databaseName])
                {
                    if (original != null && entities.Contains(original.EntityIdx))
                    {
                        selects.Add(original.Copy());
                    }
                }
            }
            clientFilters.Selections[databaseName] = selects;

            if (otherControlsSelections != null)
            {
                foreach (var controlSelection in otherControlsSelections.Where(s => s != null))
                {
                    var kept = new SortedDictionary<int, List<int>>();
                    foreach (var entry in controlSelection.Where(e => entities.Contains(e.Key) && e.Value != null && e.Value.Count > 0))
                    {
                        kept.Add(entry.Key, entry.Value);
                    }
                    ClientFilters.UpdateFilters(databaseName, clientFilters, kept);
                }
            }
        }

        /// <summary>
        /// The entities that break <paramref name="entityIdx"/> down, at every depth.
        /// </summary>
        private static HashSet<int> GetLessAggregateEntities(DataDictionary dataDictionary, int entityIdx)
        {
            var found = new HashSet<int>();
            var pending = new Stack<int>();
            pending.Push(entityIdx);
            while (pending.Count > 0)
            {
                Entity entity = dataDictionary.GetEntity(pending.Pop());
                if (entity == null || entity.LessAggregate == null)
                {
                    continue;
                }
                foreach (Entity child in entity.LessAggregate)
                {
                    if (child != null && child.Idx != entityIdx && found.Add(child.Idx))
                    {
                        pending.Push(child.Idx);
                    }
                }
            }
            return found;
        }
    }
}
