/*
 * Links a chart-axes settings panel to every ChartControl among the selected ReferenceObjs, with
 * one property per primary X, primary Y or secondary Y axis setting. Each setter writes its value
 * into every chart's ChartConfigurationProperties and then raises a change notification. Each
 * getter scans the charts and returns the first chart's value, or a fixed fallback as soon as one
 * chart differs. A PropertyChanged handler re-announces every axis property when ReferenceObjs
 * changes, and shows or hides warning elements when related Y-axis settings change. Checkbox
 * handlers for the two auto-range options pass default unit, minimum and maximum values to
 * ConfigurationControlUtilities and re-announce those names.
 */
using System.Windows;
using System.Windows.Controls;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;
using BoardUtilities.Globalization;
using System.ComponentModel;
using BoardToolbox.Controls;

namespace BoardToolbox
{
    /// <summary>
    /// Interaction logic for ChartExtendedAxesConfiguration.xaml
    /// </summary>
    public partial class ChartExtendedAxesConfiguration : BoardWindowsConfigurationControl
    {
        #region Properties

        /// <summary>
        /// Visibility of the primary X axis across the selected charts. The setter and getter
        /// pattern here is repeated by every property below; only the target field and the mismatch
        /// fallback change.
        /// </summary>
        public bool PrimaryAxisXIsVisible
        {
            set
            {
                // Only ChartControl entries are written and any other object in ReferenceObjs is
                // skipped. With no charts the loop writes nothing, but the notification below
                // still fires.
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.PrimaryAxisXIsVisible = value;
                    }

                // Raised only after every chart has been updated, so anything that reads the
                // getter in response sees the new value on all of them.
                NotifyPropertyChanged("PrimaryAxisXIsVisible");
            }
            get
            {
                // With no ChartControl in ReferenceObjs the loop never runs and this initial false
                // is returned.
                var mreturn = false;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        // The first chart found seeds the result and later charts are only
                        // compared against it. Example: values true, true, false give true from
                        // the first chart, no change on the second, and on the third the mismatch
                        // returns true at once.
                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.PrimaryAxisXIsVisible;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.PrimaryAxisXIsVisible != mreturn)
                            return true;
                    }
                // Reached only when every chart agrees, or when there are no charts at all.
                return mreturn;
            }
        }

        /// <summary>
        /// Visibility of the primary Y axis; like the X axis, a mismatch between charts reads as
        /// true. The warning handler reads this to decide whether the hidden-axis warning can
        /// apply.
        /// </summary>
        public bool PrimaryAxisYIsVisible
        {
            set
            {               
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.PrimaryAxisYIsVisible = value;
                    }
                NotifyPropertyChanged("PrimaryAxisYIsVisible");
            }
            get
            {
                var mreturn = false;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.PrimaryAxisYIsVisible;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.PrimaryAxisYIsVisible != mreturn)
                            return true;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Auto-range flag of the primary Y axis; mixed charts read as true. The
        /// PrimaryAxisYAutoRange_Checked and _Unchecked handlers at the end reset unit, minimum and
        /// maximum.
        /// </summary>
        public bool PrimaryAxisYAutoRange
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.PrimaryAxisYAutoRange = value;
                    }
                NotifyPropertyChanged("PrimaryAxisYAutoRange");
            }
            get
            {
                var mreturn = false;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.PrimaryAxisYAutoRange;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.PrimaryAxisYAutoRange != mreturn)
                            return true;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Range-from-zero flag of the primary Y axis; mixed charts read as true. Changes to it are
        /// not among the names the warning handler reacts to.
        /// </summary>
        public bool PrimaryAxisYRangeFromZero
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.PrimaryAxisYRangeFromZero = value;
                    }
                NotifyPropertyChanged("PrimaryAxisYRangeFromZero");
            }
            get
            {
                var mreturn = false;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.PrimaryAxisYRangeFromZero;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.PrimaryAxisYRangeFromZero != mreturn)
                            return true;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Logarithmic flag of the primary Y axis, read by the logarithmic warning check.
        /// </summary>
        public bool PrimaryAxisYLogarithmic
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.PrimaryAxisYLogarithmic = value;
                    }
                NotifyPropertyChanged("PrimaryAxisYLogarithmic");
            }
            get
            {
                var mreturn = false;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        // Unlike the visibility and range flags, a mismatch here returns false, so
                        // charts with values true, false read as not logarithmic and the
                        // logarithmic warning stays hidden.
                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.PrimaryAxisYLogarithmic;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.PrimaryAxisYLogarithmic != mreturn)
                            return false;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Primary Y minimum. A mixed selection reads back as 0, which cannot be told apart from
        /// charts that all hold 0.
        /// </summary>
        public double PrimaryAxisYMinimum
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.PrimaryAxisYMinimum = value;
                    }
                NotifyPropertyChanged("PrimaryAxisYMinimum");
            }
            get
            {
                // This 0 is also what an empty selection returns.
                double mreturn = 0;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        // The comparison is exact double equality, so 0.1 and 0.1000001 count as
                        // different and give 0. NaN never equals itself, so two charts both
                        // holding NaN also give 0, while a single NaN chart returns NaN.
                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.PrimaryAxisYMinimum;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.PrimaryAxisYMinimum != mreturn)
                            return 0;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Primary Y maximum, with the same first-value-or-0 rule. The warning handler treats 0
        /// here as an unset maximum, so a mixed selection can show a warning.
        /// </summary>
        public double PrimaryAxisYMaximum
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.PrimaryAxisYMaximum = value;
                    }
                NotifyPropertyChanged("PrimaryAxisYMaximum");
            }
            get
            {
                double mreturn = 0;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.PrimaryAxisYMaximum;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.PrimaryAxisYMaximum != mreturn)
                            return 0;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Primary Y unit; a mixed selection reads as 0, which the warning handler counts the same
        /// as an unset unit.
        /// </summary>
        public double PrimaryAxisYUnit
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.PrimaryAxisYUnit = value;
                    }
                NotifyPropertyChanged("PrimaryAxisYUnit");
            }
            get
            {
                double mreturn = 0;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.PrimaryAxisYUnit;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.PrimaryAxisYUnit != mreturn)
                            return 0;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Secondary Y visibility; on a mismatch this getter returns false, the reverse of the
        /// primary Y visibility getter.
        /// </summary>
        public bool SecondaryAxisYIsVisible
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.SecondaryAxisYIsVisible = value;
                    }
                NotifyPropertyChanged("SecondaryAxisYIsVisible");
            }
            get
            {
                var mreturn = false;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.SecondaryAxisYIsVisible;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.SecondaryAxisYIsVisible != mreturn)
                            return false;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Secondary Y auto-range; a mismatch returns true, as for the primary axis.
        /// </summary>
        public bool SecondaryAxisYAutoRange
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.SecondaryAxisYAutoRange = value;
                    }
                NotifyPropertyChanged("SecondaryAxisYAutoRange");
            }
            get
            {
                var mreturn = false;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.SecondaryAxisYAutoRange;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.SecondaryAxisYAutoRange != mreturn)
                            return true;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Secondary Y range-from-zero; a mismatch returns true, and the warning handler does not
        /// react to this name.
        /// </summary>
        public bool SecondaryAxisYRangeFromZero
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.SecondaryAxisYRangeFromZero = value;
                    }
                NotifyPropertyChanged("SecondaryAxisYRangeFromZero");
            }
            get
            {
                var mreturn = false;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.SecondaryAxisYRangeFromZero;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.SecondaryAxisYRangeFromZero != mreturn)
                            return true;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Secondary Y logarithmic; a mismatch returns false, so mixed charts do not trigger the
        /// secondary logarithmic warning.
        /// </summary>
        public bool SecondaryAxisYLogarithmic
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.SecondaryAxisYLogarithmic = value;
                    }
                NotifyPropertyChanged("SecondaryAxisYLogarithmic");
            }
            get
            {
                var mreturn = false;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.SecondaryAxisYLogarithmic;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.SecondaryAxisYLogarithmic != mreturn)
                            return false;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Secondary Y minimum, following the double pattern: first chart's value, or 0 once any
        /// chart differs or when there are no charts.
        /// </summary>
        public double SecondaryAxisYMinimum
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.SecondaryAxisYMinimum = value;
                    }
                NotifyPropertyChanged("SecondaryAxisYMinimum");
            }
            get
            {
                double mreturn = 0;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.SecondaryAxisYMinimum;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.SecondaryAxisYMinimum != mreturn)
                            return 0;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Secondary Y maximum; 0 from a mismatch is treated by the warning handler as an unset
        /// maximum.
        /// </summary>
        public double SecondaryAxisYMaximum
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.SecondaryAxisYMaximum = value;
                    }
                NotifyPropertyChanged("SecondaryAxisYMaximum");
            }
            get
            {
                double mreturn = 0;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.SecondaryAxisYMaximum;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.SecondaryAxisYMaximum != mreturn)
                            return 0;
                    }
                return mreturn;
            }
        }

        /// <summary>
        /// Secondary Y unit; 0 from a mismatch is treated by the warning handler as an unset unit.
        /// </summary>
        public double SecondaryAxisYUnit
        {
            set
            {
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;
                        a.ChartConfigurationProperties.SecondaryAxisYUnit = value;
                    }
                NotifyPropertyChanged("SecondaryAxisYUnit");
            }
            get
            {
                double mreturn = 0;
                var first = true;
                foreach (var b in ReferenceObjs)
                    if (b is ChartControl)
                    {
                        var a = (ChartControl)b;

                        if (first)
                        {
                            mreturn = a.ChartConfigurationProperties.SecondaryAxisYUnit;
                            first = false;
                        }
                        else if (a.ChartConfigurationProperties.SecondaryAxisYUnit != mreturn)
                            return 0;
                    }
                return mreturn;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Sets the localized group name, hooks this control's own change notifications, then
        /// builds the XAML content.
        /// </summary>
        public ChartExtendedAxesConfiguration()
        {
            GroupName = Localize.Me("Chart Axes");
            // The handler writes to the named warning elements, which exist only once
            // InitializeComponent has run, so axis-name notifications must not be raised before
            // that call.
            PropertyChanged += new PropertyChangedEventHandler(ChartExtendedAxesConfiguration_PropertyChanged);            
            InitializeComponent();
        }

        #endregion

        #region Destructor

        public override void Dispose()
        {
            // Base disposal runs first, then the handler is detached.
            base.Dispose();
            // A new delegate for the same instance method and target compares equal to the one
            // added in the constructor, so this removes that subscription.
            PropertyChanged -= new PropertyChangedEventHandler(ChartExtendedAxesConfiguration_PropertyChanged);            
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Reacts to this control's own change notifications. It only reads getters and toggles
        /// warning visibility; it writes no chart settings.
        /// </summary>
        void ChartExtendedAxesConfiguration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                // When the selection changes, every axis property is re-announced so anything
                // bound to them re-reads the getters against the new set of charts.
                case "ReferenceObjs":
                    NotifyPropertyChanged("PrimaryAxisXIsVisible");
                    NotifyPropertyChanged("PrimaryAxisYIsVisible");
                    NotifyPropertyChanged("PrimaryAxisYAutoRange");
                    NotifyPropertyChanged("PrimaryAxisYRangeFromZero");
                    NotifyPropertyChanged("PrimaryAxisYLogarithmic");
                    NotifyPropertyChanged("PrimaryAxisYMinimum");
                    NotifyPropertyChanged("PrimaryAxisYMaximum");
                    NotifyPropertyChanged("PrimaryAxisYUnit");
                    NotifyPropertyChanged("SecondaryAxisYIsVisible");
                    NotifyPropertyChanged("SecondaryAxisYAutoRange");
                    NotifyPropertyChanged("SecondaryAxisYRangeFromZero");
                    NotifyPropertyChanged("SecondaryAxisYLogarithmic");
                    NotifyPropertyChanged("SecondaryAxisYMinimum");
                    NotifyPropertyChanged("SecondaryAxisYMaximum");
                    NotifyPropertyChanged("SecondaryAxisYUnit");
                    break;
                // A change to primary Y visibility, range or scale re-evaluates both primary
                // warnings. PrimaryAxisYRangeFromZero and the X axis are not in this list.
                case "PrimaryAxisYIsVisible":
                case "PrimaryAxisYMinimum":
                case "PrimaryAxisYMaximum":
                case "PrimaryAxisYUnit":
                case "PrimaryAxisYAutoRange":
                case "PrimaryAxisYLogarithmic":

                    // The hidden-axis warning only applies while the primary Y axis is off. Each
                    // getter called here rescans ReferenceObjs on its own.
                    if (!PrimaryAxisYIsVisible)
                    {
                        // Shows when the range is automatic or a bound reads as unset. Example:
                        // visible false, auto-range false, minimum 0, maximum 100, unit 10 hides
                        // it; turning auto-range on, or a maximum of 0, shows it.
                        if (PrimaryAxisYAutoRange || (double.IsNaN(PrimaryAxisYMinimum)) || PrimaryAxisYMaximum == 0 || double.IsNaN(PrimaryAxisYMaximum) || PrimaryAxisYUnit == 0 || double.IsNaN(PrimaryAxisYUnit))
                            WarningPrimaryAxisYIsVisible.Visibility = System.Windows.Visibility.Visible;
                     else
                            WarningPrimaryAxisYIsVisible.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        // A visible primary Y axis never shows the hidden-axis warning.
                        WarningPrimaryAxisYIsVisible.Visibility = System.Windows.Visibility.Hidden;
                    }

                    // The logarithmic warning uses the same auto-range and unset test, but applies
                    // whenever the axis is logarithmic, whatever its visibility.
                    if (PrimaryAxisYLogarithmic)
                    {
                        // Example: logarithmic on, auto-range off, minimum 1, maximum 1000, unit
                        // 10 hides the warning; a maximum of 0, a NaN unit or auto-range on shows
                        // it.
                        if (PrimaryAxisYAutoRange || PrimaryAxisYMaximum == 0 || (double.IsNaN(PrimaryAxisYMinimum)) || PrimaryAxisYMaximum == 0 || double.IsNaN(PrimaryAxisYMaximum) || PrimaryAxisYUnit == 0 || double.IsNaN(PrimaryAxisYUnit))
                            WarningPrimaryAxisYLogarithmic.Visibility = System.Windows.Visibility.Visible;
                        else
                            WarningPrimaryAxisYLogarithmic.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        // A linear primary Y axis never shows the logarithmic warning.
                        WarningPrimaryAxisYLogarithmic.Visibility = System.Windows.Visibility.Hidden;
                    }
                    break;

                // Secondary axis changes only drive the secondary logarithmic warning; no
                // hidden-axis warning is evaluated for this axis here.
                case "SecondaryAxisYIsVisible":
                case "SecondaryAxisYMinimum":
                case "SecondaryAxisYMaximum":
                case "SecondaryAxisYUnit":
                case "SecondaryAxisYAutoRange":
                case "SecondaryAxisYLogarithmic":

                    // Same test as the primary logarithmic warning, applied to the secondary Y
                    // getters.
                    if (SecondaryAxisYLogarithmic)
                    {
                        // Example: logarithmic on, auto-range off, maximum 100, unit 10 hides it;
                        // mixed maximums between charts read as 0 and show it.
                        if (SecondaryAxisYAutoRange || SecondaryAxisYMaximum == 0 || (double.IsNaN(SecondaryAxisYMinimum)) || SecondaryAxisYMaximum == 0 || double.IsNaN(SecondaryAxisYMaximum) || SecondaryAxisYUnit == 0 || double.IsNaN(SecondaryAxisYUnit))
                            WarningSecondaryAxisYLogarithmic.Visibility = System.Windows.Visibility.Visible;
                        else
                            WarningSecondaryAxisYLogarithmic.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        // A linear secondary Y axis never shows its logarithmic warning.
                        WarningSecondaryAxisYLogarithmic.Visibility = System.Windows.Visibility.Hidden;
                    }
                    break;
            }
            
        }

        #endregion

        #region UI_Event_Handlers

        /// <summary>
        /// Turning primary auto-range on passes 0 for unit, minimum and maximum to the shared
        /// helper, by property name and as text, together with this control.
        /// </summary>
        private void PrimaryAxisYAutoRange_Checked(object sender, RoutedEventArgs e)
        {
            ConfigurationControlUtilities.SetCommonValue("PrimaryAxisYUnit", "0", this);
            ConfigurationControlUtilities.SetCommonValue("PrimaryAxisYMinimum", "0", this);
            ConfigurationControlUtilities.SetCommonValue("PrimaryAxisYMaximum", "0", this);

            // Re-announced after the helper calls so anything bound refreshes; all three names are
            // among the cases the warning handler re-checks.
            NotifyPropertyChanged("PrimaryAxisYUnit"); 
            NotifyPropertyChanged("PrimaryAxisYMinimum" );
            NotifyPropertyChanged("PrimaryAxisYMaximum");
        }

        /// <summary>
        /// Turning primary auto-range off seeds a minimum of 0, a maximum of 100 and a unit of 10,
        /// so the maximum and unit no longer read as unset in the warning tests.
        /// </summary>
        private void PrimaryAxisYAutoRange_Unchecked(object sender, RoutedEventArgs e)
        {
            ConfigurationControlUtilities.SetCommonValue("PrimaryAxisYUnit", "10", this);
            ConfigurationControlUtilities.SetCommonValue("PrimaryAxisYMinimum", "0", this);
            ConfigurationControlUtilities.SetCommonValue("PrimaryAxisYMaximum", "100", this);

            // Same re-announcement as in the Checked handler, so the new 0, 100 and 10 values
            // reach the bindings and the warning checks.
            NotifyPropertyChanged("PrimaryAxisYUnit"); 
            NotifyPropertyChanged("PrimaryAxisYMinimum" );
            NotifyPropertyChanged("PrimaryAxisYMaximum" );
        }

        /// <summary>
        /// Secondary counterpart of the primary Checked handler: unit, minimum and maximum are all
        /// passed as 0.
        /// </summary>
        private void SecondaryAxisYAutoRange_Checked(object sender, RoutedEventArgs e)
        {
            ConfigurationControlUtilities.SetCommonValue("SecondaryAxisYUnit", "0", this);
            ConfigurationControlUtilities.SetCommonValue("SecondaryAxisYMinimum", "0", this);
            ConfigurationControlUtilities.SetCommonValue("SecondaryAxisYMaximum", "0", this);

            // Each of these names is a case in the secondary warning branch, so the logarithmic
            // warning is re-evaluated with the zeroed values.
            NotifyPropertyChanged("SecondaryAxisYUnit" );
            NotifyPropertyChanged("SecondaryAxisYMinimum" );
            NotifyPropertyChanged("SecondaryAxisYMaximum" );
        }

        /// <summary>
        /// Secondary counterpart of the primary Unchecked handler: minimum 0, maximum 100, unit 10.
        /// </summary>
        private void SecondaryAxisYAutoRange_Unchecked(object sender, RoutedEventArgs e)
        {
            ConfigurationControlUtilities.SetCommonValue("SecondaryAxisYUnit", "10", this);
            ConfigurationControlUtilities.SetCommonValue("SecondaryAxisYMinimum", "0", this);
            ConfigurationControlUtilities.SetCommonValue("SecondaryAxisYMaximum", "100", this);

            // Re-announced after the helper calls, in the same order as the other three handlers.
            NotifyPropertyChanged("SecondaryAxisYUnit"); 
            NotifyPropertyChanged("SecondaryAxisYMinimum" );
            NotifyPropertyChanged("SecondaryAxisYMaximum" );
        }
        #endregion
    }
}
