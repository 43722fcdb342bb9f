/*
 * Backs the chart style ribbon page. It exposes the grouped chart types and the Theme enum names
 * as lists, reports and changes the chart type of the referenced charts through
 * SelectedChartStyle, and runs the 3D view and theme commands. Changing the style first enqueues a
 * ChartStyleChangedCI on the page designer's command stack, then writes the type to each
 * ChartControl and recomputes its series colours. Whenever ReferenceObjs changes, a change
 * notification for SelectedChartStyle is raised so bindings read the style of the new selection.
 * The theme command manages each chart element's Background binding around the shared
 * ManageExecute call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Ribbon;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;
using Infragistics.Windows.Chart;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities;
using System.Collections.Generic;
using BoardToolbox;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// La pagina ChartStyleConfiguration.    
    /// </summary>
    public partial class ChartStyleConfiguration : ChartConfigurationControl
    {
        public List<BoardChartTypeGrouped> ChartTypeValues
        {
            // Each read makes a new call to GetAvaiblesChartTypes, and SelectedChartStyle matches
            // entries by their BoardChartType value, not by reference.
            get { return BoardChartTypeGrouped.GetAvaiblesChartTypes(); }
        }

        public String[] AvailableChartThemes
        {
            // ChartThemeCommandExecute gives special treatment to the name None from this list.
            get { return System.Enum.GetNames(typeof(Theme)); }
        }
       
        #region Costruttori

        public ChartStyleConfiguration() : base()
        {
            this.InitializeComponent();
        }

        #endregion

        #region ChartStyleCommands        

        public void ChartToggleView3DCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!this.CheckChartSeriesNumber(e))
            {
                e.CanExecute = false;
                return;
            }

            ConfigurationControlUtilities.ManageCanExecute("IsView3D", this, e);
        }

        public void ChartToggleView3DCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            this.ChartManageExecute("IsView3D", this, e);
        }

        public BoardChartTypeGrouped SelectedChartStyle
        {
            get
            {
                // The first ChartControl whose type matches a listed entry decides the result. For
                // example, with charts of types A then B, the entry for A is returned. If no chart
                // matches or ReferenceObjs is empty, the first listed type is returned.
                foreach (BoardBaseControl refObj in ReferenceObjs)
                {
                    if (refObj is ChartControl)
                    {
                        BoardChartTypeEnum typeEnum = ((ChartControl)refObj).SeriesType.BoardChartType;
                        foreach (BoardChartTypeGrouped current in ChartTypeValues)
                        {
                            if (current.BoardChartType == typeEnum)
                                return current;
                        }
                    }
                }
                return ChartTypeValues[0];
            }
            set
            {
                if (ReferenceObjs.Count > 0)
                {
                    // PageDesigner is read by reflection from the first referenced object only.
                    // The command is enqueued before any chart changes, and it carries the whole
                    // ReferenceObjs list and the new value.
                    IBoardPageDesigner designer = (IBoardPageDesigner)ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(ReferenceObjs[0], null);
                    if (designer != null)
                        designer.CmdStack.Enqueue(new ChartStyleChangedCI(designer.CmdStack, ReferenceObjs, value));
                }

                foreach (BoardBaseControl refObj in ReferenceObjs)
                {
                    ChartControl chart = refObj as ChartControl;
                    if (chart != null)
                    {
                        // After each SeriesType change, the series colours are recomputed from
                        // that chart's layout, configuration properties and current series.
                        chart.SeriesType = value;
                        ChartSeriesMapper.ChartRefreshSeriesColor((BoardSharedStructures.ChartLayout)chart.Layout, chart.ChartConfigurationProperties, chart.ChartElement.Series);
                    }
                }

                NotifyPropertyChanged("SelectedChartStyle");
            }
        }

        public override void ReferenceObjsIsChanged()
        {
            base.ReferenceObjsIsChanged();

            // The selection has changed, so the notification makes bound UI read the getter again
            // for the new charts.
            this.NotifyPropertyChanged("SelectedChartStyle");
        }

        public void ChartThemeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ChartTheme", this, e);
        }

        public void ChartThemeCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            this.SetChartRefreshEnabled(false);

            foreach (ChartControl current in this.ReferenceObjs)
            {
                // Any existing Background binding on the chart element is cleared for every theme
                // choice, before the parameter is examined.
                System.Windows.Data.BindingOperations.ClearBinding(current.ChartElement, Control.BackgroundProperty);

                if (e.Parameter is ObjectValueCommandParameter)
                {
                    Object itemValue = ((ObjectValueCommandParameter)e.Parameter).Value;
                    // For the None theme, Background is bound again to a Background path with no
                    // explicit source, so it resolves against the element's DataContext.
                    if (itemValue.ToString() == "None")
                    {
                        Binding b = new Binding("Background");
                        b.NotifyOnSourceUpdated = true;
                        System.Windows.Data.BindingOperations.SetBinding(current.ChartElement, Control.BackgroundProperty, b);
                    }
                }
            }

            ConfigurationControlUtilities.ManageExecute("ChartTheme", this, e);

            foreach (ChartControl current in this.ReferenceObjs)
            {
                // The background left on the element after ManageExecute has applied the theme is
                // copied into the chart's configuration properties, which is why this loop comes
                // after that call.
                current.ChartConfigurationProperties.Background = current.ChartElement.Background;
            }

            this.SetChartRefreshEnabled(true);
        }
        #endregion 
    }
}
