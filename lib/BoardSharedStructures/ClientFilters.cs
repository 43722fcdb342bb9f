using System;
using System.Collections.Generic;
using System.Linq;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The selections of a screen, by database: the selects (members chosen) and the pages
    /// (one member shown at a time), with the counts of active members the server last returned.
    /// </summary>
    [Serializable]
    public class ClientFilters
    {
        /// <summary>
        /// Creates empty selections.
        /// </summary>
        public ClientFilters()
        {
            Selections = new GenericSerializableHashtable<string, List<UserSelection>>();
            Pages = new GenericSerializableHashtable<string, List<UserSelection>>();
            ActiveCountSelection = new GenericSerializableHashtable<string, GenericSerializableHashtable<int, int>>();
            ActiveCountPages = new GenericSerializableHashtable<string, GenericSerializableHashtable<int, int>>();
        }

        /// <summary>
        /// The selects of each database; null for a database with none.
        /// </summary>
        public GenericSerializableHashtable<string, List<UserSelection>> Selections { get; set; }

        /// <summary>
        /// The pages of each database; null for a database with none.
        /// </summary>
        public GenericSerializableHashtable<string, List<UserSelection>> Pages { get; set; }

        /// <summary>
        /// How many members of each entity the selects leave active, by database.
        /// </summary>
        public GenericSerializableHashtable<string, GenericSerializableHashtable<int, int>> ActiveCountSelection { get; set; }

        /// <summary>
        /// How many members of each entity the pages leave active, by database.
        /// </summary>
        public GenericSerializableHashtable<string, GenericSerializableHashtable<int, int>> ActiveCountPages { get; set; }

        /// <summary>
        /// The select of an entity of a database; null when the entity is not selected.
        /// </summary>
        public UserSelection GetClientSelection(string databaseName, int entityIdx)
        {
            var list = databaseName == null ? null : Selections[databaseName];
            return list == null ? null : list.FirstOrDefault(s => s != null && s.EntityIdx == entityIdx);
        }

        /// <summary>
        /// The pages of a database; empty when there are none.
        /// </summary>
        public List<UserSelection> GetPage(string databaseName)
        {
            var list = databaseName == null ? null : Pages[databaseName];
            return list ?? new List<UserSelection>();
        }

        /// <summary>
        /// Removes the page of an entity of a database.
        /// </summary>
        public void RemovePageSelection(string databaseName, int entityIdx)
        {
            var list = databaseName == null ? null : Pages[databaseName];
            if (list != null)
            {
                list.RemoveAll(s => s != null && s.EntityIdx == entityIdx);
            }
        }

        /// <summary>
        /// The selects of a database that are not on time entities.
        /// </summary>
        public IEnumerable<UserSelection> GetNonTemporalUserSelections(string databaseName)
        {
            var list = databaseName == null ? null : Selections[databaseName];
            return list == null ? new List<UserSelection>() : list.Where(s => s != null && !s.IsTemporal).ToList();
        }

        /// <summary>
        /// Replaces, in the selects of a database, the select of each entity of
        /// <paramref name="selections"/> with its members; an entity with no member is no longer
        /// selected.
        /// </summary>
        public static void UpdateFilters(string databaseName, ClientFilters filters, SortedDictionary<int, List<int>> selections)
        {
            if (filters == null || databaseName == null || selections == null)
            {
                return;
            }
            var list = filters.Selections[databaseName] ?? new List<UserSelection>();
            foreach (var entry in selections)
            {
                list.RemoveAll(s => s != null && s.EntityIdx == entry.Key);
                if (entry.Value != null && entry.Value.Count > 0)
                {
                    list.Add(UserSelection.Create(entry.Key, entry.Value));
                }
            }
            filters.Selections[databaseName] = list;
        }

        /// <summary>
        /// Makes each set tuner a page of its database, replacing the page of the same entity.
        /// </summary>
        public static void ConvertTunersIntoPages(ClientFilters filters, List<TunerElement> tuners)
        {
            if (filters == null || tuners == null)
            {
                return;
            }
            foreach (var tuner in tuners)
            {
                if (tuner == null || tuner.Entity == null || tuner.DatabaseName == null)
                {
                    continue;
                }
                var pages = filters.Pages[tuner.DatabaseName] ?? new List<UserSelection>();
                pages.RemoveAll(p => p != null && p.EntityIdx == tuner.Entity.Idx);
                var page = new UserSelection { EntityIdx = tuner.Entity.Idx };
                if (tuner.Element != null)
                {
                    page.ElementsList.Add(new UserSelectionElement(tuner.Element));
                }
                pages.Add(page);
                filters.Pages[tuner.DatabaseName] = pages;
            }
        }

        /// <summary>
        /// Puts a selection in the selects of a database, replacing the select of the same
        /// entity.
        /// </summary>
        public static void MergeFilters(ClientFilters target, UserSelection selection, string databaseName)
        {
            MergeFilters(target, selection, databaseName, true);
        }

        /// <summary>
        /// Puts a selection in the selects of a database: it replaces the select of the same entity
        /// when <paramref name="replace"/> is set, otherwise its members are added to that select.
        /// </summary>
        public static void MergeFilters(ClientFilters target, UserSelection selection, string databaseName, bool replace)
        {
            if (target == null || selection == null || databaseName == null)
            {
                return;
            }
            var list = target.Selections[databaseName] ?? new List<UserSelection>();
            var existing = list.FirstOrDefault(s => s != null && s.EntityIdx == selection.EntityIdx);
            if (existing != null && !replace)
            {
                foreach (var element in selection.ElementsList)
                {
                    if (!existing.ElementsList.Any(e => e.ElementIdx == element.ElementIdx))
                    {
                        existing.ElementsList.Add(new UserSelectionElement(element.ElementIdx));
                    }
                }
            }
            else
            {
                list.RemoveAll(s => s != null && s.EntityIdx == selection.EntityIdx);
                list.Add(selection);
            }
            target.Selections[databaseName] = list;
        }

        /// <summary>
        /// Puts the selects and pages a database has in <paramref name="source"/> into
        /// <paramref name="target"/>, each replacing the one of the same entity.
        /// </summary>
        public static void MergeFilters(ClientFilters target, ClientFilters source, string databaseName)
        {
            if (target == null || source == null || databaseName == null)
            {
                return;
            }
            target.Selections[databaseName] = MergeFilters(source.Selections[databaseName], target.Selections[databaseName]);
            var pages = MergeFilters(source.Pages[databaseName], target.Pages[databaseName]);
            if (pages.Count > 0)
            {
                target.Pages[databaseName] = pages;
            }
        }

        /// <summary>
        /// The selections of <paramref name="selections"/> with those of
        /// <paramref name="priority"/> added, each replacing the selection of the same entity.
        /// </summary>
        public static List<UserSelection> MergeFilters(List<UserSelection> priority, List<UserSelection> selections)
        {
            var merged = selections == null ? new List<UserSelection>() : selections.Where(s => s != null).ToList();
            if (priority != null)
            {
                foreach (var selection in priority.Where(s => s != null))
                {
                    merged.RemoveAll(s => s.EntityIdx == selection.EntityIdx);
                    merged.Add(selection.Copy());
                }
            }
            return merged;
        }
    }
}
