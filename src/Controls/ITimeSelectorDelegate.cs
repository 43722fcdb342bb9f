/*
 * Selector contract that extends ISelectingControl with the owning screen, current filters, a
 * value refresh, a week rule setter, and database and entity index getters.
 */
using BoardSharedStructures;
using System.Globalization;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public interface ITimeSelectorDelegate : ISelectingControl
    {
        Screen OwnerScreenObj { get; }

        ClientFilters CurrentScreenFilters { get; }

        void UpdateValues();

        void SetWeekRule(CalendarWeekRule rule);

        string GetDatabase();

        int GetEntityIdx();
    }
}
