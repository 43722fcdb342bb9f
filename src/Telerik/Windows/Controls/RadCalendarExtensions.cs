/*
 * UpdatePicker replaces a RadCalendar's selected dates after a 600 ms one-shot timer. It detaches
 * the given SelectionChanged handler during the change, so the programmatic selection does not
 * re-enter it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using Telerik.Windows.Controls.Calendar;

namespace Telerik.Windows.Controls
{
    public static class RadCalendarExtensions
    {
        public static void UpdatePicker(this RadCalendar picker, SelectionChangedEventHandler handler, IEnumerable<DateTime> dates) {
            var dt = new DispatcherTimer(DispatcherPriority.Send);
            // The timer stops on its first tick, so the update runs once, and dates is enumerated
            // only at that moment.
            dt.Tick += (s, e) => {
                dt.Stop();
                picker.SelectionChanged -= handler;
                picker.SelectedDates.Clear();
                picker.SelectedDate = null;
                foreach (var date in dates)
                    picker.SelectedDates.Add(date);
                picker.SelectionChanged += handler;
            };
            dt.Interval = TimeSpan.FromMilliseconds(600);
            dt.Start();
        }
    }
}
