/*
 * Stores the calendar's own settings on top of the inherited formatting and database settings: the
 * first day of the week, and the display unit, which is 7 for day and 8 for week as the
 * configurator labels them.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BoardToolbox.Controls
{
    [Serializable]
    public class CalendarControlConfigurationProperties : AbstractSelectionControlConfigurationProperties
    {
        /// <summary>
        /// The default comes from the current culture when the object is created and is kept with
        /// the object from then on.
        /// </summary>
        private DayOfWeek _firstDayOfWeek = DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
        private int _selectedEntityIdx = 7;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int SelectedEntityIdx
        {
            get { return _selectedEntityIdx; }
            set
            {
                _selectedEntityIdx = value;
                NotifyPropertyChanged("SelectedEntityIdx");
                NotifyPropertyChanged("IsEntityIdxValid");
                // IsEntityWeek is computed from the index and has no setter, so its change is
                // raised here.
                NotifyPropertyChanged("IsEntityWeek");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayOfWeek FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set
            {
                _firstDayOfWeek = value;
                NotifyPropertyChanged("FirstDayOfWeek");
            }
        }

        /// <summary>
        /// Hidden from designer serialization because it is computed from SelectedEntityIdx.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEntityWeek
        {
            get { return SelectedEntityIdx == 8; }
        }

    }
}
