/*
 * Lets the user pick one part of a data view grid and either apply a brush to it or reset it to
 * its default brush. The selected part is kept in m_SelectedProperty, and every command handler
 * reads it to choose the target. DataViewConfigurationProperties.FromEnumToProperty turns that
 * part into a property-name string. ConfigurationControlUtilities writes the value under that
 * name. RefreshControl then redraws each DataViewControl in ReferenceObjs, using substrings of the
 * name to decide which grid options to refresh.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardClientLibrary;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;
using Infragistics.Windows.DataPresenter;

namespace BoardToolbox.Controls
{
    public partial class DataViewConfigurator : BoardRibbonConfigurationControl
    {
        #region Constructor

        public DataViewConfigurator()
        {
            this.InitializeComponent();
            this.InitializeCommandBindings();
        }

        private void InitializeCommandBindings()
        {
            // Clearing first leaves exactly the two brush commands bound on this control, whatever
            // bindings it held before.
            this.CommandBindings.Clear();
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.ApplyDataViewBrush, this.ApplyDataViewBrushExecute, this.ApplyDataViewBrushCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.ApplyDefaultDataViewBrush, this.ApplyDefaultDataViewBrushExecute, this.ApplyDefaultDataViewBrushCanExecute));
        }

        #endregion

        #region Fields
        /// <summary>
        /// Holds the enum's zero value until SelectedDataViewProperty is first set; all four
        /// command handlers read this field directly.
        /// </summary>
        private DataViewPropertiesEnum m_SelectedProperty;
        #endregion

        #region Properties

        public DataViewPropertiesEnum SelectedDataViewProperty
        {
            get { return this.m_SelectedProperty; }
            set
            {
                this.m_SelectedProperty = value;
                this.NotifyPropertyChanged("SelectedDataViewProperty");
                // Any choice other than HEADERBORDER turns the colour panel back on, so switching
                // parts restores it.
                this.ColorPanel.IsEnabled = value != DataViewPropertiesEnum.HEADERBORDER;
            }
        }

        #endregion

        #region Commands

        private void ApplyDataViewBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute(DataViewConfigurationProperties.FromEnumToProperty(this.m_SelectedProperty), this, e);
        }

        private void ApplyDataViewBrushExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // ManageExecute stores the new value first, so RefreshControl sees it when it redraws
            // each grid.
            ConfigurationControlUtilities.ManageExecute(DataViewConfigurationProperties.FromEnumToProperty(this.m_SelectedProperty), this, e);

            string propertyName = DataViewConfigurationProperties.FromEnumToProperty(this.m_SelectedProperty);
            foreach (DataViewControl control in ReferenceObjs.OfType<DataViewControl>())
                RefreshControl(control, propertyName);

        }
        private void ApplyDefaultDataViewBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Resetting to default has no precondition and is always enabled.
            e.CanExecute = true;
        }

        private void ApplyDefaultDataViewBrushExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Choosing GRIDBACKGROUND or NOTSELECTED resets every other enum member to its default
            // and leaves those two untouched. With N members, N minus 2 parts are reset, and every
            // open DataViewControl is refreshed once per reset part.
            if (m_SelectedProperty == DataViewPropertiesEnum.GRIDBACKGROUND || m_SelectedProperty == DataViewPropertiesEnum.NOTSELECTED)
            {
                foreach (DataViewPropertiesEnum item in Enum.GetValues(typeof(DataViewPropertiesEnum)))
                {
                    if (item != DataViewPropertiesEnum.GRIDBACKGROUND && item != DataViewPropertiesEnum.NOTSELECTED)
                    {
                        string propertyName = DataViewConfigurationProperties.FromEnumToProperty(item);

                        var defaultBrush = DataViewConfigurationProperties.GetDefaultBrush(item);
                        ConfigurationControlUtilities.SetCommonValue(propertyName,defaultBrush, this);

                        foreach (DataViewControl control in ReferenceObjs.OfType<DataViewControl>())
                            RefreshControl(control, propertyName);
                    }
                }
            }
            else
            {
                string propertyName = DataViewConfigurationProperties.FromEnumToProperty(this.m_SelectedProperty);

                Brush brush;

                // A null parameter makes the command do nothing: no value is stored and no grid is
                // refreshed.
                if (e.Parameter != null)
                {
                    if (e.Parameter is BrushValueCommandParameter)
                    {
                        brush = ((BrushValueCommandParameter)e.Parameter).Value;
                    }
                    else if (e.Parameter is ObjectValueCommandParameter)
                    {
                        // The cast throws InvalidCastException if UpdatedValue is not a Brush.
                        brush = (Brush)((ObjectValueCommandParameter)e.Parameter).UpdatedValue;
                    }
                    else if (e.Parameter is CheckableCommandParameter)
                    {
                        // A checkable parameter carries no brush, so the part's default brush is
                        // used instead.
                        brush = DataViewConfigurationProperties.GetDefaultBrush(this.m_SelectedProperty);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                    ConfigurationControlUtilities.SetCommonValue(propertyName, brush, this);

                    foreach (DataViewControl control in ReferenceObjs.OfType<DataViewControl>())
                        RefreshControl(control, propertyName);
                }
            }
        }

        private static void RefreshControl(DataViewAbstractControl control, string propertyName)
        {
            // Lowercasing makes the substring tests below match regardless of case. Any name that
            // contains "header" skips the refresh entirely.
            string propName = propertyName.ToLower();
            if (propName.Contains("header")) return;

            var grayoutOptions = propName.Contains("foreground");
            var useBackgroundOptions = propName.Contains("background");
            // A name containing "border" turns on only highlighting. A name containing
            // "background" turns on both background and highlighting. A name containing
            // "foreground" turns on gray-out.
            var useHighlightingOptions = propName.Contains("border") || useBackgroundOptions;

            control.RefreshGrid(grayoutOptions,useBackgroundOptions,useHighlightingOptions);
            // Summary rows are refreshed only for foreground changes, and only when the grid has a
            // default field layout to hold them.
            if (grayoutOptions && control.Grid.DefaultFieldLayout != null)
            {
                foreach (SummaryDefinition item in control.Grid.DefaultFieldLayout.SummaryDefinitions)
                {
                    item.Refresh();
                }
            }
        }

        #endregion

    }

}
