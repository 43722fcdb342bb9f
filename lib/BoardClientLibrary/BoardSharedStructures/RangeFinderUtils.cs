/*
 * Converts time-entity member codes into half-open date periods and uses them two ways: to pick
 * the members of one entity that overlap a date range, and to turn a screen's time selections into
 * one date range. Both ways go through TryGetPeriod. It asks the property object for the entity in
 * the shared Properties map for the period's first day, then adds a year, three months, a month,
 * seven days or a day. GetTemporalSelection keeps only the screen's time selections, runs the
 * selection when given a way to, and walks the entities from days up to years until one yields
 * periods. The property classes also give the time bar its smallest zoom and selection spans and
 * its finest interval for each entity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BoardClientLibrary.DataStructures;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Finds the time periods behind selections and the members behind time ranges, for the
    /// time bar. Member codes of the time entities are written "yyyy" (year), "yyyyq"
    /// (quarter), "yyyymm" (month), "yyyyww" (week) and "yyyymmdd" (day).
    /// </summary>
    public static class RangeFinderUtils
    {
        /// <summary>
        /// One shared instance per entity index for the whole process; GetElements,
        /// GetTemporalSelection and TryGetPeriod all read it, and only these five indexes count as
        /// time entities here.
        /// </summary>
        private static readonly Dictionary<int, ITimeBarEntityProperties> Properties = new Dictionary<int, ITimeBarEntityProperties>
        {
            { CalendarUtils.YearEntityIdx, new YearProperties() },
            { CalendarUtils.QuarterEntityIdx, new QuarterProperties() },
            { CalendarUtils.MonthEntityIdx, new MonthProperties() },
            { CalendarUtils.WeekEntityIdx, new WeekProperties() },
            { CalendarUtils.DayEntityIdx, new DayProperties() },
        };

        /// <summary>
        /// How the time bar handles each time entity, by entity index.
        /// </summary>
        public static Dictionary<int, ITimeBarEntityProperties> EntityProperties
        {
            // Hands out the same dictionary, not a copy, so a caller that adds or replaces an
            // entry changes how every method of this class parses codes.
            get { return Properties; }
        }

        /// <summary>
        /// Which time entities a database uses: years and months always, quarters, weeks and
        /// days as its time settings say (none of them without settings).
        /// </summary>
        public static Dictionary<int, bool> GetEnabledEntities(DBManager_TimeProperties timeProperties)
        {
            // A new dictionary on each call. Years and months are true whatever the settings say;
            // with null settings the other three are false.
            return new Dictionary<int, bool>
            {
                { CalendarUtils.YearEntityIdx, true },
                { CalendarUtils.QuarterEntityIdx, timeProperties != null && timeProperties.ActiveQuarter },
                { CalendarUtils.MonthEntityIdx, true },
                { CalendarUtils.WeekEntityIdx, timeProperties != null && timeProperties.ActiveWeek },
                { CalendarUtils.DayEntityIdx, timeProperties != null && timeProperties.ActiveDay },
            };
        }

        /// <summary>
        /// The members of a time entity (found by code in <paramref name="elements"/>) whose
        /// periods overlap the range from start to end (end excluded), in time order.
        /// </summary>
        public static List<Element> GetElements(DateTime start, DateTime end, int entityIdx, Dictionary<string, Element> elements)
        {
            // The period start is kept beside each member only so the result can be sorted by
            // time.
            var result = new List<Tuple<DateTime, Element>>();
            // An unknown entity index or a null map gives an empty list, never null.
            if (elements == null || !Properties.ContainsKey(entityIdx))
            {
                return new List<Element>();
            }
            foreach (Element element in elements.Values)
            {
                DateTime periodStart;
                DateTime periodEnd;
                // Half-open overlap test. Month code "202403" gives March 1 to April 1: with start
                // March 15 and end March 16 it is kept, but with start April 1 it is dropped
                // because April 1 > April 1 is false. Members whose codes do not parse are
                // skipped.
                if (element != null && TryGetPeriod(entityIdx, element.Code, out periodStart, out periodEnd)
                    && periodStart < end && periodEnd > start)
                {
                    result.Add(Tuple.Create(periodStart, element));
                }
            }
            // OrderBy is stable, so members with the same start keep the order in which the map
            // enumerates them.
            return result.OrderBy(t => t.Item1).Select(t => t.Item2).ToList();
        }

        /// <summary>
        /// The time range a screen's selections cover on a database, from the start of the first
        /// selected period to the end of the last one (excluded); null when no time entity is
        /// selected. The selection is resolved by running it (the server gives the members it
        /// keeps of every entity); the finest time entity with kept members decides the range.
        /// </summary>
        public static Tuple<DateTime, DateTime> GetTemporalSelection(ClientFilters filters, ServerFilters serverFilters, string database, DataDictionary dataDictionary,
                                                                     EntityElementsListFactory elementsListFactory, Func<SelectResponse> executeSelection)
        {
            if (filters == null || filters.Selections == null || dataDictionary == null || string.IsNullOrEmpty(database))
            {
                return null;
            }
            List<UserSelection> selections = filters.Selections[database];
            if (selections == null)
            {
                return null;
            }
            // A selection counts only when it has members and IsTimeEntity accepts its entity;
            // with none, the selection is never run.
            List<UserSelection> temporal = selections.Where(s => s != null && s.HasElements && IsTimeEntity(s, dataDictionary)).ToList();
            if (temporal.Count == 0)
            {
                return null;
            }

            // Falls back to the passed filters when there is no way to run the selection or the
            // response carries no filters.
            ServerFilters resolved = serverFilters;
            if (executeSelection != null)
            {
                SelectResponse response = executeSelection();
                if (response != null && response.ServerFilters != null)
                {
                    resolved = response.ServerFilters;
                }
            }

            // The finest entity decides. If a year is picked but the resolved filters keep days
            // 20240301 to 20240305, the range is March 1 to March 6, not the whole year.
            int[] finestFirst =
            {
                CalendarUtils.DayEntityIdx, CalendarUtils.WeekEntityIdx, CalendarUtils.MonthEntityIdx,
                CalendarUtils.QuarterEntityIdx, CalendarUtils.YearEntityIdx
            };
            foreach (int entityIdx in finestFirst)
            {
                Entity entity = dataDictionary.GetEntity(entityIdx);
                if (entity == null)
                {
                    continue;
                }
                List<int> memberIdxs = GetSelectedMembers(entityIdx, database, resolved, temporal);
                if (memberIdxs == null || memberIdxs.Count == 0)
                {
                    continue;
                }
                // A default factory is built on each pass when none is given.
                var factory = elementsListFactory ?? new EntityElementsListFactory();
                // Reads every member of the entity, then keeps only those whose Idx is among the
                // selected indexes.
                List<Element> elements = factory.Create(entity, database, string.Empty, SearchOption.AllRecords).Elements;
                if (elements == null)
                {
                    continue;
                }
                var wanted = new HashSet<int>(memberIdxs);
                DateTime? first = null;
                DateTime? last = null;
                // The range runs from the earliest start to the latest end, so gaps count too:
                // months 202401 and 202406 give January 1 to July 1.
                foreach (Element element in elements.Where(e => e != null && wanted.Contains(e.Idx)))
                {
                    DateTime periodStart;
                    DateTime periodEnd;
                    if (!TryGetPeriod(entityIdx, element.Code, out periodStart, out periodEnd))
                    {
                        continue;
                    }
                    if (!first.HasValue || periodStart < first.Value)
                    {
                        first = periodStart;
                    }
                    if (!last.HasValue || periodEnd > last.Value)
                    {
                        last = periodEnd;
                    }
                }
                // When no selected member parses, the loop moves on to the next coarser entity
                // instead of giving up.
                if (first.HasValue && last.HasValue)
                {
                    return Tuple.Create(first.Value, last.Value);
                }
            }
            return null;
        }

        /// <summary>
        /// Any one of the three tests is enough; the dictionary lookup runs only when the first two
        /// fail.
        /// </summary>
        private static bool IsTimeEntity(UserSelection selection, DataDictionary dataDictionary)
        {
            if (selection.IsTemporal || Properties.ContainsKey(selection.EntityIdx))
            {
                return true;
            }
            Entity entity = dataDictionary.GetEntity(selection.EntityIdx);
            return entity != null && entity.IsTemporal;
        }

        /// <summary>
        /// The members of an entity the resolved selection keeps, or else those the user picked.
        /// </summary>
        private static List<int> GetSelectedMembers(int entityIdx, string database, ServerFilters resolved, List<UserSelection> temporal)
        {
            // The server's list wins only when its filter mode is not None and the list is not
            // empty.
            FilterParams filter = resolved == null ? null : resolved.GetSelectionFilter(database, entityIdx);
            if (filter != null && filter.FilterMode != FiltersTypeEnum.None && filter.ElementIdxList != null && filter.ElementIdxList.Length > 0)
            {
                return filter.ElementIdxList.ToList();
            }
            // Otherwise the first user selection on that entity is used; with none, the result is
            // null and the caller skips the entity.
            UserSelection selection = temporal.FirstOrDefault(s => s.EntityIdx == entityIdx);
            return selection == null ? null : selection.ElementsList.Select(e => e.ElementIdx).ToList();
        }

        /// <summary>
        /// The period a member code of a time entity stands for, from its first day to the
        /// first day after it.
        /// </summary>
        private static bool TryGetPeriod(int entityIdx, string code, out DateTime start, out DateTime end)
        {
            // Both outputs are set before any return, so a false result always leaves them at
            // MinValue.
            start = DateTime.MinValue;
            end = DateTime.MinValue;
            ITimeBarEntityProperties properties;
            if (string.IsNullOrEmpty(code) || !Properties.TryGetValue(entityIdx, out properties))
            {
                return false;
            }
            try
            {
                // A quarter code "20243" starts on July 1 2024, since (3 - 1) * 3 + 1 = 7, and
                // ends on October 1.
                start = properties.GetDateTimeForSparkline(code);
                switch (entityIdx)
                {
                    case CalendarUtils.YearEntityIdx:
                        end = start.AddYears(1);
                        break;
                    case CalendarUtils.QuarterEntityIdx:
                        end = start.AddMonths(3);
                        break;
                    case CalendarUtils.MonthEntityIdx:
                        end = start.AddMonths(1);
                        break;
                    case CalendarUtils.WeekEntityIdx:
                        end = start.AddDays(7);
                        break;
                    // The day entity lands here, as does any other index later added to
                    // Properties.
                    default:
                        end = start.AddDays(1);
                        break;
                }
                return true;
            }
            catch (FormatException)
            {
                // Raised by ParseNumber for a code that is too short or holds non-digits.
                return false;
            }
            catch (ArgumentOutOfRangeException)
            {
                // Raised by the DateTime constructor for a month 13, a quarter digit 5 or a day 30
                // in February, or by the additions when they pass DateTime.MaxValue.
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads a fixed-width field of digits. NumberStyles.None rejects signs and spaces, a code
        /// too short for the field throws, and characters after the last field are ignored: "2024"
        /// read as a month fails at offset 4.
        /// </summary>
        private static int ParseNumber(string code, int start, int length)
        {
            if (code == null || code.Length < start + length)
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a time member code.", code));
            }
            return int.Parse(code.Substring(start, length), NumberStyles.None, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Years: codes "yyyy".
        /// </summary>
        private sealed class YearProperties : ITimeBarEntityProperties
        {
            /// <summary>
            /// The zoom and selection spans are one period, counted in days.
            /// </summary>
            public TimeSpan GetMinZoomRange()
            {
                return TimeSpan.FromDays(365);
            }

            public TimeSpan GetMinSelectionRange()
            {
                return TimeSpan.FromDays(365);
            }

            public IntervalsType GetMaxDetail()
            {
                return IntervalsType.Year;
            }

            public DateTime GetDateTimeForSparkline(string code)
            {
                // "2024" gives January 1 2024; the member's period then ends on January 1 2025.
                return new DateTime(ParseNumber(code, 0, 4), 1, 1);
            }
        }

        /// <summary>
        /// Quarters: codes "yyyyq".
        /// </summary>
        private sealed class QuarterProperties : ITimeBarEntityProperties
        {
            public TimeSpan GetMinZoomRange()
            {
                return TimeSpan.FromDays(90);
            }

            public TimeSpan GetMinSelectionRange()
            {
                return TimeSpan.FromDays(90);
            }

            public IntervalsType GetMaxDetail()
            {
                return IntervalsType.Quarter;
            }

            public DateTime GetDateTimeForSparkline(string code)
            {
                return new DateTime(ParseNumber(code, 0, 4), (ParseNumber(code, 4, 1) - 1) * 3 + 1, 1);
            }
        }

        /// <summary>
        /// Months: codes "yyyymm".
        /// </summary>
        private sealed class MonthProperties : ITimeBarEntityProperties
        {
            /// <summary>
            /// 28 days is the length of the shortest month.
            /// </summary>
            public TimeSpan GetMinZoomRange()
            {
                return TimeSpan.FromDays(28);
            }

            public TimeSpan GetMinSelectionRange()
            {
                return TimeSpan.FromDays(28);
            }

            public IntervalsType GetMaxDetail()
            {
                return IntervalsType.Month;
            }

            public DateTime GetDateTimeForSparkline(string code)
            {
                // "202402" gives February 1 2024; "202413" throws ArgumentOutOfRangeException,
                // which TryGetPeriod turns into false. Callers going through EntityProperties get
                // the exception.
                return new DateTime(ParseNumber(code, 0, 4), ParseNumber(code, 4, 2), 1);
            }
        }

        /// <summary>
        /// Days: codes "yyyymmdd".
        /// </summary>
        private sealed class DayProperties : ITimeBarEntityProperties
        {
            public TimeSpan GetMinZoomRange()
            {
                return TimeSpan.FromDays(1);
            }

            public TimeSpan GetMinSelectionRange()
            {
                return TimeSpan.FromDays(1);
            }

            public IntervalsType GetMaxDetail()
            {
                return IntervalsType.Day;
            }

            public DateTime GetDateTimeForSparkline(string code)
            {
                // "20240229" gives February 29 2024, while "20230229" throws because 2023 is not a
                // leap year.
                return new DateTime(ParseNumber(code, 0, 4), ParseNumber(code, 4, 2), ParseNumber(code, 6, 2));
            }
        }
    }
}
