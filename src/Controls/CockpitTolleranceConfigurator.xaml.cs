/*
 * Ribbon configuration panel that exposes the filling tolerance of the selected cockpit controls
 * for data binding. Reads come from the first CockpitControl found in ReferenceObjs, and writes go
 * to all of them. A change of ReferenceObjs raises notifications so that bound controls re-read
 * both properties.
 */
using System.Windows;
using System.Windows.Controls;
using BoardUtilities;
using BoardBaseClasses;
using BoardServerInterface;
using BoardClientLibrary;
using BoardUtilities.Globalization;


namespace BoardToolbox.Controls
{
    /// <summary>
    /// Logica di interazione per CockpitTolleranceConfigurator.xaml
    /// </summary>
    public partial class CockpitTolleranceConfigurator : BoardRibbonConfigurationControl
    {
        private bool m_isFillingTolleranceEnabled = false;

        #region "Public Properties"

        public int FillingTollerance
        {
            get
            {
                // Returns the value of the first CockpitControl and ignores any others, and if
                // ReferenceObjs holds no cockpit the result is 0.
                foreach (BoardBaseControl control in ReferenceObjs)
                    if (control is CockpitControl)
                        return (control as CockpitControl).FillingTollerance;

                return 0;
            }
            set
            {
                // Writes the same value to every CockpitControl and skips entries of other types.
                foreach (BoardBaseControl control in ReferenceObjs)
                {
                    if (control is CockpitControl)
                        (control as CockpitControl).FillingTollerance = value;
                }

                NotifyPropertyChanged("FillingTollerance");
                NotifyPropertyChanged("IsFillingTolleranceEnabled");

            }
        }
        public bool IsFillingTolleranceEnabled
        {
            get
            {
                // Returns true when at least one referenced cockpit has a Yaw or Roll gauge, so a
                // selection of one Roll cockpit and one cockpit of another type yields true; with
                // no cockpits the result is false.
                foreach (BoardBaseControl control in ReferenceObjs)
                {
                    if (control is CockpitControl)
                    {
                        var gaugeType = (control as CockpitControl).GaugeName;

                        if (gaugeType == GaugeType.Yaw || gaugeType == GaugeType.Roll)
                            return true;
                    }
                }

                return false;
            }
            set
            {
                m_isFillingTolleranceEnabled = value;
                NotifyPropertyChanged("IsFillingTolleranceEnabled");
            }
        }


        #endregion

        public override void ReferenceObjsIsChanged()
        {
            base.ReferenceObjsIsChanged();

            // Raised after the base update so that bindings read both values again from the new
            // set of reference objects.
            NotifyPropertyChanged("FillingTollerance");
            NotifyPropertyChanged("IsFillingTolleranceEnabled");
        }

        public CockpitTolleranceConfigurator()
        {
            InitializeComponent();
        }

    }
}
