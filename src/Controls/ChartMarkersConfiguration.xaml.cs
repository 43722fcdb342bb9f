/*
 * Handles the ribbon commands that show or hide chart markers and their values and that set marker
 * style and background on the charts in ReferenceObjs. Each CanExecute handler first calls
 * CheckChartSeriesNumber and disables the command when that fails. Otherwise it passes a property
 * name to ConfigurationControlUtilities.ManageCanExecute, and the matching Execute handler passes
 * the same name to ChartManageExecute, so the two names in each pair must stay equal. The marker
 * toggle also calls FillSeriesMarker on each chart before the shared execute path. The
 * default-background command clears MarkerBackground to null, with chart refresh turned off around
 * the change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Chart;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;
using System.Windows.Input;
using BoardUtilities;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// La pagina ChartMarkersConfiguration.
    /// </summary>
    public partial class ChartMarkersConfiguration : ChartConfigurationControl
    {
        #region Costruttori
        public ChartMarkersConfiguration() : base()
        {
            this.InitializeComponent();
        }
        #endregion

        #region ChartMarkersCommands

        //***********************************
        //****** CHART MARKERS COMMANDS ******

        public void ChartToggleMarkersCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // A false result from CheckChartSeriesNumber returns early, so ManageCanExecute is not
            // reached and the command stays disabled.
            if (!this.CheckChartSeriesNumber(e))
            {
                e.CanExecute = false;
                return;
            }

            ConfigurationControlUtilities.ManageCanExecute("IsMarkerVisible", this, e);
        }

        public void ChartToggleMarkersCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            Object value = null;
            // The parameter carries the ribbon check state, and the value applied to the series is
            // its negation: IsChecked true gives false, and false gives true.
            if (e.Parameter is CheckableCommandParameter)
            {
                Boolean? isChecked = ((CheckableCommandParameter)e.Parameter).IsChecked;
                if (!isChecked.Value)
                    value = true;
                else
                    value = false;
            }            

            // Only ChartControl entries get FillSeriesMarker; other controls in ReferenceObjs are
            // skipped here but are still passed, through this, to ChartManageExecute below.
            foreach (BoardBaseControl current in this.ReferenceObjs)
            {
                if (current is ChartControl)
                    ((ChartControl)current).FillSeriesMarker((Boolean)value);
            }            

            // Runs after FillSeriesMarker has been called on every chart, so the shared
            // IsMarkerVisible handling sees the series already updated.
            this.ChartManageExecute("IsMarkerVisible", this, e);
        }

        public void ChartToggleMarkersValuesCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!this.CheckChartSeriesNumber(e))
            {
                e.CanExecute = false;
                return;
            }

            ConfigurationControlUtilities.ManageCanExecute("IsMarkerValueVisible", this, e);
        }

        public void ChartToggleMarkersValuesCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            this.ChartManageExecute("IsMarkerValueVisible", this, e);
        }

        #endregion //ChartMarkersCommands

        #region MarkerStylesCommands

        //***************************************
        //****** MARKER STYLES COMMANDS ********
        public void ChartMarkerStyleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!this.CheckChartSeriesNumber(e))
            {
                e.CanExecute = false;
                return;
            }

            ConfigurationControlUtilities.ManageCanExecute("MarkerStyle", this, e);
        }

        public void ChartMarkerStyleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {            
            this.ChartManageExecute("MarkerStyle", this, e);
        }

        public void ChartMarkerBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!this.CheckChartSeriesNumber(e))
            {
                e.CanExecute = false;
                return;
            }

            ConfigurationControlUtilities.ManageCanExecute("MarkerBackground", this, e);
        }

        public void ChartMarkerBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            this.ChartManageExecute("MarkerBackground", this, e);
        }

        public void ChartMarkerDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!this.CheckChartSeriesNumber(e))
            {
                e.CanExecute = false;
                return;
            }

            // This handler does not call ManageCanExecute. It enables the command whenever at
            // least one object is referenced and the board context is in design mode.
            e.CanExecute = this.ReferenceObjs.Count != 0 && BoardContext.Current.IsDesignMode;
        }

        public void ChartMarkerDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Refresh is turned off while MarkerBackground is cleared on the referenced objects
            // and turned back on afterwards, so the change is applied between the two calls.
            this.SetChartRefreshEnabled(false);

            // A null MarkerBackground is what this command writes as the default background.
            ConfigurationControlUtilities.SetCommonValue("MarkerBackground", null, this);

            this.SetChartRefreshEnabled(true);
        }

        #endregion
    }
}
