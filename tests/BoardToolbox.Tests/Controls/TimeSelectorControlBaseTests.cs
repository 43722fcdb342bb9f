/*
 * Tests the time selector base class through a stub delegate that returns fixed values, counts
 * calls to UpdateValues and GetEntityIdx, and supplies no database, screen or filters. The range
 * check is expected to include both end dates and to report false whenever either bound is unset.
 * Without a database, no data dictionary or start date should be read and UpdateValues should not
 * be called. An empty selection should be dropped before the entity index is asked for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardUtilities;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class TimeSelectorControlBaseTests
    {
        private class SelectorDelegate : ITimeSelectorDelegate
        {
            /// <summary>
            /// Counters the tests read to tell whether the selector reached UpdateValues or
            /// GetEntityIdx.
            /// </summary>
            public int UpdateCalls;
            public int EntityIdxCalls;

            public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections
            {
                get { return new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>(); }
            }
            public Screen OwnerScreenObj { get { return null; } }
            public ClientFilters CurrentScreenFilters { get { return null; } }
            public void UpdateValues() { UpdateCalls++; }
            public void SetWeekRule(CalendarWeekRule rule) { }
            /// <summary>
            /// The null database is what stops TryToGetYearsFromDD in the third test.
            /// </summary>
            public string GetDatabase() { return null; }
            public int GetEntityIdx() { EntityIdxCalls++; return 6; }
        }

        [Fact]
        public void ADateIsInTheRangeFromItsFirstToItsLastDayBothIncluded()
        {
            var selector = new TimeSelectorControlBase(new SelectorDelegate())
            {
                DateStart = new DateTime(2019, 1, 1),
                DateEnd = new DateTime(2023, 12, 31)
            };

            // Both end dates count as inside the range; one day before the start or after the end
            // does not.
            Assert.True(selector.CheckIsInRange(new DateTime(2019, 1, 1)));
            Assert.True(selector.CheckIsInRange(new DateTime(2021, 6, 15)));
            Assert.True(selector.CheckIsInRange(new DateTime(2023, 12, 31)));
            Assert.False(selector.CheckIsInRange(new DateTime(2018, 12, 31)));
            Assert.False(selector.CheckIsInRange(new DateTime(2024, 1, 1)));
        }

        [Fact]
        public void WithOneBoundUnsetNoDateIsInTheRange()
        {
            // Only DateStart is set, so DateEnd stays unset and even the start date itself is
            // reported out of range.
            var selector = new TimeSelectorControlBase(new SelectorDelegate()) { DateStart = new DateTime(2021, 3, 1) };

            Assert.False(selector.CheckIsInRange(new DateTime(2021, 3, 1)));
            Assert.False(selector.CheckIsInRange(new DateTime(2022, 3, 1)));
        }

        [Fact]
        public void WithoutADatabaseNoRangeIsTaken()
        {
            var selectorDelegate = new SelectorDelegate();
            var selector = new TimeSelectorControlBase(selectorDelegate);

            selector.TryToGetYearsFromDD();

            Assert.Null(selector.CurrentDataDictionary);
            Assert.Null(selector.DateStart);
            Assert.Equal(0, selectorDelegate.UpdateCalls);
        }

        [Fact]
        public void AnEmptySelectionIsNotSent()
        {
            var selectorDelegate = new SelectorDelegate();
            var selector = new TimeSelectorControlBase(selectorDelegate);

            selector.SetNewSelection(new List<Element>());

            // No call to GetEntityIdx shows that the method returned before it reached the point
            // where the entity index is needed.
            Assert.Equal(0, selectorDelegate.EntityIdxCalls);
        }
    }
}
