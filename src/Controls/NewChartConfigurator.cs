/*
 * Ribbon configurator for new chart controls. Most routed commands come as a CanExecute/Executed
 * pair that passes a property name to ConfigurationControlUtilities together with this
 * configurator, which works over ReferenceObjs. Many CanExecute handlers then replace that result
 * with a chart-type check: Cartesian, pie or polar. The axes command clones each reference
 * object's ConfigurationProperties into _configurationPropertiesDictionary and then opens a modal
 * window. When that window closes, ReceiveWeakEvent routes to Win_WindowClosed, which restores the
 * clones unless OK was clicked. Chart type selection reads the chart and series types from
 * attached properties on the gallery's selected image.
 */
using System;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardSilverlightSharedStructures;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    public partial class NewChartConfigurator
    {
        #region Fields

        /// <summary>
        /// Rollback snapshot keyed by reference object. It is filled when the axes configurator
        /// opens and read in Win_WindowClosed to restore cancelled edits, then set back to null, so
        /// it holds data only while that dialog is open.
        /// </summary>
        private Dictionary<BoardBaseControl, ControlConfigurationProperties>
            _configurationPropertiesDictionary;

        #endregion

        #region Properties

        /// <summary>
        /// Series types offered for the common chart type. It is empty whenever SelectedChartType
        /// is null, which covers no reference objects and a null common value.
        /// </summary>
        public List<SeriesTypes> AvailableSeriesTypes
        {
            get
            {
                if (SelectedChartType == null)
                {
                    return new List<SeriesTypes>();
                }
                // EnumUtils.GetFiltered takes the chart type as its filter and returns a
                // non-generic IEnumerable, which is cast to SeriesTypes. BoxAndWhisker is then
                // removed, so it is never offered in this list even when the filter includes it.
                var series = ((System.Collections.IEnumerable) EnumUtils.GetFiltered(typeof (SeriesTypes), SelectedChartType)).Cast<SeriesTypes>().ToList();
                series.Remove(SeriesTypes.BoxAndWhisker);
                return series;
            }
        }

        #endregion

        #region Constructors

        public NewChartConfigurator()
        {
            InitializeComponent();
        }

        #endregion

        #region Event handlers

        private void SwitchDefaultCombineModeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("DefaultCombineMode", this, e);
        }

        private void SwitchDefaultCombineModeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("DefaultCombineMode", this, e);
        }

        private void ChartBackgroundCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ChartBackground", this, e);
        }

        private void ChartBackgroundCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ChartBackground", this, e);
        }

        /// <summary>
        /// Shares the "ChartBackground" enable rule with the background picker.
        /// </summary>
        private void ChartDefaultBackgroundCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ChartBackground", this, e);
        }

        private void ChartDefaultBackgroundCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Ignores the command parameter and writes Brushes.Transparent as the common
            // background.
            ConfigurationControlUtilities.SetCommonValue("ChartBackground", Brushes.Transparent, this);
        }

        private void CurrentPaletteCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("CurrentPalette", this, e);
        }

        private void CurrentPaletteCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("CurrentPalette", this, e);
        }

        private void SwitchRowColumnCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("SwitchRowColumn", this, e);
        }

        private void SwitchRowColumnCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        { 
            ConfigurationControlUtilities.ManageExecute("SwitchRowColumn", this, e);
        }

        private void SwitchOrientationCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Orientation is enabled only if at least one selected chart is Cartesian. Otherwise
            // CanExecute is forced to false and the utility is never consulted.
            if (ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.CartesianChart))
            {
                ConfigurationControlUtilities.ManageCanExecute("IsHorizontal", this, e);
            }
            else e.CanExecute = false;
        }

        private void SwitchOrientationCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsHorizontal", this, e);
        }

        private void MarkerTypeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("MarkerType", this, e);
        }

        private void MarkerTypeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("MarkerType", this, e);
        }

        private void ShowAllMarkersValueCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ShowAllMarkersValue", this, e);
        }

        private void ShowAllMarkersValueCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowAllMarkersValue", this, e);
        }

        private void MarkersRotationAngleCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("MarkersRotationAngle", this, e);
        }

        private void MarkersRotationAngleCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("MarkersRotationAngle", this, e);
        }

        public void AxesConfiguratorCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled when any selected chart is not a pie chart. With no NewChartControl among
            // ReferenceObjs, Any yields false and the command is disabled.
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType != ChartTypes.CategoricalChartPieSeries);
        }

        public void AxesConfiguratorCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Outside design mode the command does nothing and no snapshot is taken.
            if (!BoardContext.Current.IsDesignMode) return;

            var title = string.Empty;
            var list = new List<BoardBaseControl>();
            // A new snapshot is built on every open and cloned before the dialog can edit
            // anything, so cancelling restores the state from just before opening. Dictionary.Add
            // throws if the same object appears twice in ReferenceObjs.
            _configurationPropertiesDictionary = new Dictionary<BoardBaseControl, ControlConfigurationProperties>();
            foreach (var referenceObj in ReferenceObjs)
            {
                list.Add(referenceObj);
                _configurationPropertiesDictionary.Add(referenceObj,
                    Cloner.Clone(referenceObj.ConfigurationProperties));
            }
            // A friendly-name title is used only for a single selection; with several objects the
            // title stays empty. The cast requires that object to be a BoardToolboxControl.
            if (ReferenceObjs.Count == 1)
            {
                title = ((BoardToolboxControl)list[0]).GetObjectFriendlyName;
            }
            var window = new BoardToolboxControlConfigurator.ToolboxControlConfiguratorWindow(list,
                title, true);

            // Wraps the configurator window with its own OK and Cancel buttons. The close is
            // observed through DialogClosedEventManager with this object as listener, which
            // reaches ReceiveWeakEvent and then Win_WindowClosed.
            var win = new BoardModalWindow(window, new Button[] { window.OkButton, window.CancelButton });
            DialogClosedEventManager.AddListener(win, this);
            win.Title = Localize.Me("Object Configuration");
            win.ShowDialog(818d, 630d, true);
        }

        private void Win_WindowClosed(object sender, DialogCloseEventArgs args)
        {
            // Closes of any other dialog content are ignored and leave the snapshot in place.
            if (args.DialogContent is BoardToolboxControlConfigurator.ToolboxControlConfiguratorWindow)
            {
                // Any closing button other than OK, Cancel included, triggers the rollback.
                if (args.ClickedClosingButton != ((BoardToolboxControlConfigurator.ToolboxControlConfiguratorWindow)args.DialogContent).OkButton)
                {
                    foreach (var referenceObj in ReferenceObjs)
                    {
                        // The lookup requires each current reference object to have been
                        // snapshotted when the dialog opened; an object added since then has no
                        // key. After the clone is restored, bindings are rebuilt and the
                        // transparency and drop-shadow effects are switched to match the restored
                        // flags.
                        referenceObj.ConfigurationProperties = _configurationPropertiesDictionary[referenceObj];
                        referenceObj.CreateBaseBinding();
                        if (referenceObj.ConfigurationProperties.IsTransparent)
                        {
                            referenceObj.ActivateTransparencyFX();
                        }
                        else
                        {
                            referenceObj.DeactivateTransparencyFX();
                        }
                        if (referenceObj.ConfigurationProperties.IsDropShadowVisible)
                        {
                            referenceObj.ActivateDropShadow();
                        }
                        else
                        {
                            referenceObj.DeactivateDropShadow();
                        }
                    }
                }
                // Cleared after both OK and rollback, so the clones are released once the dialog
                // closes.
                _configurationPropertiesDictionary = null;
            }
        }

        private void HideZerosCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HideZerosCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Needs a CheckableCommandParameter with a non-null IsChecked; anything else leaves
            // the series unchanged.
            var parameter = e.Parameter as CheckableCommandParameter;
            if (parameter == null || parameter.IsChecked == null) return;

            // Writes straight to every series of every selected chart rather than going through
            // ConfigurationControlUtilities.
            foreach (var seriesViewModel in ReferenceObjs.OfType<NewChartControl>().SelectMany(chart => chart.Series))
            {
                seriesViewModel.Attributes.HideZeros = parameter.IsChecked.Value;
            }
        }

        private void SelectChartTypeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SelectChartTypeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        { 
            foreach (NewChartControl newChart in ReferenceObjs.OfType<NewChartControl>())
            {
                // The gallery image carries the chosen chart and series types as attached
                // properties. With no image selected the whole command returns before anything
                // changes.
                BitmapImage selected = PopupGallery.SelectedItem as BitmapImage;
                if (selected == null) return;

                ChartTypes chartType = (ChartTypes)selected.GetValue(NewChartCustomAttachedProperties.SelectedChartTypeProperty);
                SeriesTypes seriesType = (SeriesTypes)selected.GetValue(NewChartCustomAttachedProperties.SelectedSeriesTypeProperty);

                // Any chart leaving a BoxAndWhisker default series type has its waterfall colours
                // reset. For example, BoxAndWhisker switched to another series type triggers a
                // reset, while reselecting BoxAndWhisker does not.
                foreach (NewChartControl chart in ReferenceObjs.OfType<NewChartControl>())
                {
                    if (chart.NewChartConfigurationProperties.DefaultSeriesType ==
                        SeriesTypes.BoxAndWhisker && seriesType != SeriesTypes.BoxAndWhisker)
                    {
                        chart.ResetWaterfallColors();
                    }
                }

                // The chart type is written only when this chart's type differs; the series type
                // is written every time.
                if (newChart.NewChartConfigurationProperties.SelectedChartType != chartType)
                {
                    ConfigurationControlUtilities.SetCommonValue("SelectedChartType", chartType, this);
                }
                ConfigurationControlUtilities.SetCommonValue("DefaultSeriesType", seriesType, this);
                NotifyPropertyChanged("AvailableCombineModes");
            }
        }

        private void ChangeCrosshairVisibilityCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("CrosshairVisibility", this, e);

            // This assignment replaces whatever ManageCanExecute set, so only the Cartesian check
            // decides; zoom, trackball and Cartesian hover below follow the same pattern.
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.CartesianChart);
        }

        private void ChangeCrosshairVisibilityCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("CrosshairVisibility", this, e);
        }

        private void ChangeZoomModeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ZoomMode", this, e);
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.CartesianChart);
        }

        private void ChangeZoomModeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ZoomMode", this, e);
        }

        private void ChangeDragModeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // A common ZoomMode of None disables dragging before any other check. With no
            // references ZoomMode reports Both, so the Cartesian check runs and yields false.
            if (ZoomMode == Telerik.Windows.Controls.ChartView.ChartPanZoomMode.None)
            {
                e.CanExecute = false;
                return;
            }
            ConfigurationControlUtilities.ManageCanExecute("DragMode", this, e);
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.CartesianChart);
        }

        private void ChangeDragModeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("DragMode", this, e);
        }

        private void EnableTrackBallBehaviourCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("IsTrackBallBehaviourEnabled", this, e);
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.CartesianChart);
        }

        private void EnableTrackBallBehaviourCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsTrackBallBehaviourEnabled", this, e);
        }

        private void CartesianHoverModeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ChartHoverMode", this, e);
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.CartesianChart);
        }

        private void CartesianHoverModeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ChartHoverMode", this, e);
        }

        private void PieChartHoverModeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("PieChartHoverMode", this, e);
            // Pie-only, and the same replacement pattern applies to the pie label commands below.
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.CategoricalChartPieSeries);
        }

        private void PieChartHoverModeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("PieChartHoverMode", this, e);
        }

        private void PieChartLabelsDisplayModeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("PieChartLabelsDisplayMode", this, e);

            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.CategoricalChartPieSeries);
        }

        private void PieChartLabelsDisplayModeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("PieChartLabelsDisplayMode", this, e);
        }

        private void PieChartLabelsModeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("PieLabelMode",this,e);
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(
                    control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.CategoricalChartPieSeries);
        }

        private void PieChartLabelsModeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("PieLabelMode", this, e);
        }

        private void StartAngleCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("StartAngle", this, e);
            // Polar-only, like the polar line and sweep direction commands.
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.PolarChart);
        }

        private void StartAngleCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("StartAngle", this, e);
        }

        private void PolarLineVisibilityCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("PolarLineVisibility", this, e);
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.PolarChart);
        }

        private void PolarLineVisibilityCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("PolarLineVisibility", this, e);
        }

        private void SweepDirectionCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("SweepDirection", this, e);
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.PolarChart);
        }

        private void SweepDirectionCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("SweepDirection", this, e);
        }

        private void RadarHoverModeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Drives the same "ChartHoverMode" property as the Cartesian hover command but is
            // enabled only for polar charts.
            ConfigurationControlUtilities.ManageCanExecute("ChartHoverMode", this, e);
            e.CanExecute = ReferenceObjs.OfType<NewChartControl>().Any(control => control.NewChartConfigurationProperties.SelectedChartType == ChartTypes.PolarChart);
        }

        private void RadarHoverModeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ChartHoverMode", this, e);
        }

        #endregion

        #region IWeakEventListener

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // The short-circuit || means e is cast to DialogCloseEventArgs only when the manager
            // is DialogClosedEventManager. Returning false reports the event as not handled.
            if (managerType != typeof(DialogClosedEventManager) ||
                !(((DialogCloseEventArgs)e).DialogContent is BoardToolboxControlConfigurator.ToolboxControlConfiguratorWindow))
            {
                return false;
            }
            Win_WindowClosed(sender, (DialogCloseEventArgs)e);
            return true;
        }

        #endregion
    }
}
