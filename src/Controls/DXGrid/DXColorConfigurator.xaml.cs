/*
 * Applies grid-line and brush settings from the ribbon to the DXGridControl objects found in
 * ReferenceObjs. The constructor binds four routed commands to handler pairs. Each Execute handler
 * passes the work to ConfigurationControlUtilities under a configuration property name. It then
 * calls LayoutResult on every DXGridControl in ReferenceObjs so each grid recalculates its style.
 * The brush commands and mWin_WindowClosed act on the property currently held in
 * SelectedDataViewProperty, so the selection must be set before they run.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;
using BoardUILibrary;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Interaction logic for DXColorConfigurator.xaml
    /// </summary>
    public partial class DXColorConfigurator : BoardRibbonConfigurationControl
    {
        /// <summary>
        /// Window whose WindowClosed event is handled by mWin_WindowClosed; that handler detaches
        /// itself, disposes the window and clears this field.
        /// </summary>
        private BoardUILibrary.BoardModalWindow mWin;

        /// <summary>
        /// Backing field read directly by the brush handlers and the close handler, each mapping it
        /// to a property name through DataViewConfigurationProperties.FromEnumToProperty.
        /// </summary>
        private DataViewPropertiesEnum m_SelectedProperty;
        public DataViewPropertiesEnum SelectedDataViewProperty
        {
            get
            {
                return m_SelectedProperty;
            }
            set
            {
                m_SelectedProperty = value;
                // Raised under the public property name so bindings to SelectedDataViewProperty
                // refresh.
                this.NotifyPropertyChanged("SelectedDataViewProperty");
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DXColorConfigurator"/> class.
        /// </summary>
        public DXColorConfigurator()
        {
            InitializeComponent();
            // The bindings sit on this control, so these handlers serve commands routed through
            // this control's element tree.
            this.CommandBindings.Add(new CommandBinding(DataViewControlCommands.ApplyDataViewBrush, this.ApplyDataViewBrushExecute, ApplyDataViewBrushCanExecute));
            this.CommandBindings.Add(new CommandBinding(DataViewControlCommands.ApplyDefaultDataViewBrush, this.ApplyDefaultDataViewBrushExecute, ApplyDefaultDataViewBrushCanExecute));
            this.CommandBindings.Add(new CommandBinding(DataViewControlCommands.ToggleHorizontalLines, this.ToggleHorizontalLinesExecute, ToggleHorizontalLinesCanExecute));
            this.CommandBindings.Add(new CommandBinding(DataViewControlCommands.ToggleVerticalLines, this.ToggleVerticalLinesExecute, ToggleVerticalLinesCanExecute));
        }
        #region Command Handlers

        //Commands of the Grid
        private void ToggleVerticalLinesCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Whether the vertical-lines toggle is enabled is decided by the shared helper for the
            // ShowVerticalLines property.
            ConfigurationControlUtilities.ManageCanExecute("ShowVerticalLines", this, e);
        }

        private void ToggleVerticalLinesExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The helper changes the setting; LayoutResult is then called on each grid to
            // recalculate its style from the new value.
            ConfigurationControlUtilities.ManageExecute("ShowVerticalLines", this, e);

            //Call the appropriate method to refresh the style
            foreach (DXGridControl gridObject in this.ReferenceObjs.OfType<DXGridControl>())
            {
                gridObject.LayoutResult();
            }

        }

        private void ToggleHorizontalLinesCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ShowHorizontalLines", this, e);
        }

        private void ToggleHorizontalLinesExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowHorizontalLines", this, e);

            //Call the appropriate method to refresh the style
            foreach (DXGridControl gridObject in this.ReferenceObjs.OfType<DXGridControl>())
            {
                gridObject.LayoutResult();
            }
        }


        //Commands of the Data Views
        private void ApplyDataViewBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The property checked follows the current selection, so the command's enabled state
            // depends on SelectedDataViewProperty at query time.
            ConfigurationControlUtilities.ManageCanExecute(DataViewConfigurationProperties.FromEnumToProperty(m_SelectedProperty), this, e);
        }

        private void ApplyDataViewBrushExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute(DataViewConfigurationProperties.FromEnumToProperty(m_SelectedProperty), this, e);

            //Call the appropriate method to refresh the style
            foreach (DXGridControl gridObject in this.ReferenceObjs.OfType<DXGridControl>())
            {
                gridObject.LayoutResult();
            }
        }

        /// <summary>
        /// Resetting to defaults is enabled whatever the selection, unlike the other three
        /// commands.
        /// </summary>
        private static void ApplyDefaultDataViewBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Two modes: with GRIDBACKGROUND or NOTSELECTED selected, every other enum value gets its
        /// default brush; with any other selection only that property is set, from the command
        /// parameter.
        /// </summary>
        private void ApplyDefaultDataViewBrushExecute(object sender, ExecutedRoutedEventArgs e)
        {
            //Is it to reset all the properties
            if (m_SelectedProperty == DataViewPropertiesEnum.GRIDBACKGROUND || m_SelectedProperty == DataViewPropertiesEnum.NOTSELECTED)
            {
                //I will reset all of them but the Grid itself, and then I will recalculate the grid style
                foreach (DataViewPropertiesEnum propertyEnum in Enum.GetValues(typeof(DataViewPropertiesEnum)))
                {
                    // The two selection values themselves are skipped; every remaining value is
                    // mapped to its property name and given its default brush before a single
                    // relayout pass.
                    if (propertyEnum != DataViewPropertiesEnum.GRIDBACKGROUND && propertyEnum != DataViewPropertiesEnum.NOTSELECTED)
                    {
                        string commonPropertyName = DataViewConfigurationProperties.FromEnumToProperty(propertyEnum);
                        Brush defaultBrush = DataViewConfigurationProperties.GetDefaultBrush(propertyEnum);
                        ConfigurationControlUtilities.SetCommonValue(commonPropertyName, defaultBrush, this);
                    }
                }

                foreach (DXGridControl gridObject in this.ReferenceObjs.OfType<DXGridControl>())
                {
                    gridObject.LayoutResult();
                }
            }
            else
            {
                //Just reset the selected one
                string commonPropertyName = DataViewConfigurationProperties.FromEnumToProperty(m_SelectedProperty);

                // A null parameter changes nothing and skips the relayout as well.
                if (e.Parameter != null)
                {
                    Brush defaultBrush = null;
                    // The brush depends on the parameter type: a BrushValueCommandParameter's
                    // Value, an ObjectValueCommandParameter's UpdatedValue cast to Brush, or the
                    // default brush for a CheckableCommandParameter; any other type leaves it
                    // null, and null is still passed to SetCommonValue.
                    if (e.Parameter is BrushValueCommandParameter)
                    {
                        defaultBrush = (e.Parameter as BrushValueCommandParameter).Value;
                    }
                    else if (e.Parameter is ObjectValueCommandParameter)
                    {
                        defaultBrush = (Brush)(e.Parameter as ObjectValueCommandParameter).UpdatedValue;
                    }
                    else if (e.Parameter is CheckableCommandParameter)
                    {
                        defaultBrush = DataViewConfigurationProperties.GetDefaultBrush(m_SelectedProperty);
                    }

                    ConfigurationControlUtilities.SetCommonValue(commonPropertyName, defaultBrush, this);


                    //Call the appropriate method to refresh the style
                    foreach (DXGridControl gridObject in this.ReferenceObjs.OfType<DXGridControl>())
                    {
                        gridObject.LayoutResult();
                    }
                }
            }
        }

        #endregion Command Handlers


        /// <summary>
        /// Handles the WindowClosed event of the BoardModalWindows control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="BoardUILibrary.DialogCloseEventArgs"/> instance containing the event data.</param>
        protected void mWin_WindowClosed(object sender, BoardUILibrary.DialogCloseEventArgs args)
        {
            //The content is CustomBackgroundConfiguratorWindow
            if (args.DialogContent is CustomBackgroundConfigurationWindow && args.ClickedClosingButton == ((CustomBackgroundConfigurationWindow)args.DialogContent).OkButton)
            {
                // Only reached when the dialog content is a CustomBackgroundConfigurationWindow
                // closed with its OkButton; the new brush is taken from its TempProperties.
                string propertyName = DataViewConfigurationProperties.FromEnumToProperty(m_SelectedProperty);
                Brush brushProperties = (Brush)((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties;

                foreach (DXGridControl gridObject in this.ReferenceObjs.OfType<DXGridControl>())
                {
                    // The property is found by name through reflection on each grid's
                    // ConfigurationProperties, so the name from FromEnumToProperty must match a
                    // public property of that object's type.
                    var propertyInfo = gridObject.ConfigurationProperties.GetType().GetProperty(propertyName);
                    propertyInfo.SetValue(gridObject.ConfigurationProperties, brushProperties , null);

                    //Call the method that recalculate the grid styles
                    gridObject.LayoutResult();
                }
            }

            // Cleanup runs on every close, OK or not: the handler is detached before Dispose, and
            // clearing mWin leaves no reference to the disposed window.
            if (mWin != null)
            {
                mWin.WindowClosed -= mWin_WindowClosed;
                mWin.Dispose();
                mWin = null;
            }
        }
    }
}
