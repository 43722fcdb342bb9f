/*
 * Backs the calendar settings panel. It binds to itself and reads and writes the values shared by
 * the objects in ReferenceObjs through ConfigurationControlUtilities, addressing them by
 * property-name strings such as "FirstDayOfWeek", "SelectedEntityIdx" and "SelectedDatabase".
 * Those strings must match property names on the configured objects. When the selection changes,
 * ReferenceObjsIsChanged raises notifications so the bindings re-read the new common values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for CalendarConfigurator.xaml
    /// </summary>
    public partial class CalendarConfigurator
    {
        /// <summary>
        /// Resolves the screen of the first reference object only, so it needs at least one object
        /// in ReferenceObjs; IsDbEnabled checks this before using it.
        /// </summary>
        internal Screen OwnerScreenObj
        {
            get { return BoardBaseClasses.BoardContext.Current.GetScreen(ReferenceObjs[0].OwnerScreen); }
        }

        public bool IsDbEnabled
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0) return false;
                // Database choice is enabled for Bp screens that are not synchronized and for
                // every Onl screen. For example, a synchronized Bp screen disables it.
                return OwnerScreenObj.ScreenType == ScreenType.Bp && !OwnerScreenObj.IsSynchronized ||
                       OwnerScreenObj.ScreenType == ScreenType.Onl;
            }
        }

        public string SelectedDb
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0) return null;
                return ConfigurationControlUtilities.GetCommonValue("SelectedDatabase", this) as string;
            }
            set
            {
                ConfigurationControlUtilities.SetCommonValue("SelectedDatabase", value, this);
                NotifyPropertyChanged("SelectedDb");
            }
        }

        public Dictionary<DayOfWeek, string> Days
        {
            get
            {
                // Rebuilt on every read, mapping each DayOfWeek value to its localized name for
                // display.
                return Enum.GetValues(typeof (DayOfWeek)).Cast<DayOfWeek>()
                    .ToDictionary(day => day, day => Localize.Me(day.ToString()));
            }
        }

        public DayOfWeek SelectedDay
        {
            get
            {
                if (ReferenceObjs.Count == 0) return DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
                // When the selected objects do not share a DayOfWeek value, the culture default is
                // shown instead.
                var day = ConfigurationControlUtilities.GetCommonValue("FirstDayOfWeek", this) as DayOfWeek?;
                return day ?? DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
            }
            set { ConfigurationControlUtilities.SetCommonValue("FirstDayOfWeek", value, this); }
        }

        public Dictionary<int, string> Display
        {
            get
            {
                // Keys 7 and 8 are the values stored in SelectedEntityIdx. 8 is the value
                // CalendarControlConfigurationProperties.IsEntityWeek tests for.
                var display = new Dictionary<int, string>
                {
                    { 7, Localize.Me("Day") },
                        { 8, Localize.Me("Week") }
                };
                return display;
            }
        }

        public int SelectedEntityIdx
        {
            get
            {
                if (ReferenceObjs.Count == 0) return -1;
                // When no common value exists, -1 is returned so no choice is shown.
                var idx = ConfigurationControlUtilities.GetCommonValue("SelectedEntityIdx", this) as int?;
                return idx ?? -1;
            }
            set { ConfigurationControlUtilities.SetCommonValue("SelectedEntityIdx", value, this); }
        }

        public CalendarConfigurator()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this instance's own properties.
            DataContext = this;
        }

        public override void ReferenceObjsIsChanged()
        {
            // The base call runs first. Then each bound property is named so the view re-reads it
            // for the new selection.
            base.ReferenceObjsIsChanged();

            NotifyPropertyChanged("IsDbEnabled");
            NotifyPropertyChanged("SelectedDb");

            NotifyPropertyChanged("SelectedDay");
            NotifyPropertyChanged("SelectedEntityIdx");
        }

        private void ComboBoxDb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
