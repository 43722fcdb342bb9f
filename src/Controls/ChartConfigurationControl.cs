/*
 * Base class for ribbon configuration controls that act on charts. Its helpers apply to every
 * ChartControl among ReferenceObjs. ChartManageExecute and ChartRefreshMarkers switch chart
 * refresh off, make their changes, then switch it back on.
 */
using BoardUtilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using BoardSharedStructures;
using Infragistics.Windows.Chart;
using BoardServerInterface;
using System.ServiceModel;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Microsoft.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows;
using BoardToolbox;
using BoardSharedStructures.BoardBaseClasses;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    public class ChartConfigurationControl : BoardRibbonConfigurationControl
    {        
        #region Utility Methods

        /// <summary>
        /// Used as a can-execute test. It is false as soon as any referenced chart has no
        /// ChartElement or more than 100 series. Other references are skipped, and an empty list
        /// gives true.
        /// </summary>
        protected bool CheckChartSeriesNumber(System.Windows.Input.CanExecuteRoutedEventArgs e)
        {            
            foreach (BoardBaseControl refObj in ReferenceObjs)
            {
                if (refObj is ChartControl)
                {
                    ChartControl cc = (ChartControl)refObj;

                    if (cc.ChartElement == null)
                    {
                        return false;
                    }

                    if (cc.ChartElement.Series.Count > 100)
                    {
                        return false;
                    }
                }
            } 

            return true;
        }

        protected void SetChartRefreshEnabled(bool value)
        {
            foreach (BoardBaseControl refObj in ReferenceObjs)
            {
                if (refObj is ChartControl)
                {
                    ChartControl cc = (ChartControl)refObj;

                    cc.ChartElement.RefreshEnabled = value;
                }
            }

        }

        protected void ChartManageExecute(string propertyName, IConfigurationControl obj, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            SetChartRefreshEnabled(false);
            // The property change runs while the charts have refresh turned off.
            ConfigurationControlUtilities.ManageExecute(propertyName, obj, e);
            SetChartRefreshEnabled(true);
        }

        /// <summary>
        /// Markers are rebuilt for the charts in objControl's ReferenceObjs, but refresh is toggled
        /// on this control's ReferenceObjs. CreateChartMarkers also toggles refresh for each chart
        /// itself.
        /// </summary>
        protected void ChartRefreshMarkers(IConfigurationControl objControl)
        {
            SetChartRefreshEnabled(false);
            foreach (BoardBaseControl refObj in objControl.ReferenceObjs)
            {
                if (refObj is ChartControl)
                {
                    ChartUtilities.CreateChartMarkers((ChartControl)refObj);
                }
            }
            SetChartRefreshEnabled(true);
        }

        #endregion
    }
}
