using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using AlertTypeEnum = BoardUtilities.AlertTypeEnum;
using ChartTypes = BoardUtilities.ChartTypes;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// The draw step of the chart: the inner chart of the configured type, and the series it shows,
    /// made from the layout result.
    /// </summary>
    public partial class NewChartControl
    {
        /// <summary>
        /// The chart type the current inner chart was made for.
        /// </summary>
        private ChartTypes _innerChartType;

        /// <summary>
        /// Builds the table of the result and runs the categorical factories over it: one series
        /// for each value column, whose points are the rows; with rows and columns switched, one
        /// series for each row, whose points are the value columns. The series go to
        /// <see cref="Series"/>, where the inner chart's series provider takes them.
        /// </summary>
        protected override void DisplayLayoutResult()
        {
            CreateInnerChart();
            // After a change of layout the points shown so far no longer exist.
            if (_isLayoutUpdating)
            {
                ClearSelectedDataPoints();
                _isLayoutUpdating = false;
            }
            if (Layout == null || Result == null || Result.Values == null)
            {
                return;
            }
            TryToSetSelectedBlock();
            var table = new DefaultDataTableBuilder().BuildDataStructure(null, Layout.CoreLayout, Result, new DataViewConfigurationProperties(), null, null);
            var adapter = new BoardDataTableAdapter(table);
            if (adapter.IsEmpty())
            {
                Series = new ObservableCollection<BoardSeriesViewModel>();
                return;
            }

            // In the single block view only the chosen block is shown; otherwise the layout's value
            // blocks, or every block when it names none. Their columns are in table order.
            var blocks = IsSingleBlockView && _selectedValueBlock != null ? new List<Block> { _selectedValueBlock } : NewChartLayout.ValueBlocks.ToList();
            if (blocks.Count == 0)
            {
                blocks = Layout.CoreLayout.Blocks.Values.ToList();
            }
            var valueColumns = blocks.SelectMany(block => SeriesFactoriesCreation.GetColumnsToMap(adapter, block.ID) ?? new List<int>()).OrderBy(col => col).ToList();
            // The bands of the alert scale are drawn when one block shown has alerts.
            var alertBlocks = blocks.Where(block => block.AlertType != AlertTypeEnum.None).ToList();
            Alerts = alertBlocks.Count == 1 ? SharedUtils.GetAlerts(alertBlocks[0].FirstAlert) : new List<Tuple<Brush, double, double>>();
            var labelColumn = table.FirstLabelColumnPosition;
            var colorManager = new ChartColorManager(SeriesFactoriesCreation.GetCurrentPalette(NewChartConfigurationProperties.CurrentPalette)
                .GlobalEntries.Select(entry => entry.Fill.ToString()).ToList());
            List<IBoardSeriesFactory> factories;
            if (NewChartConfigurationProperties.SwitchRowColumn)
            {
                // The grand total row, the last one, is not a series either.
                var rowTo = adapter.GetCell(adapter.Rows - 1, labelColumn).GetRowLTVGenum() == (int)LTVGenum.GrandTotal ? adapter.Rows - 1 : adapter.Rows;
                factories = SeriesFactoriesCreation.CreateCategoricalFactoriesInverse(0, rowTo, labelColumn, adapter,
                    (row, col) => GetSeriesAttributes(adapter.GetCell(row, labelColumn), false, UseCustomAttributes),
                    NewChartConfigurationProperties.WaterfallMode, colorManager);
                new BoardTableMapper<IBoardDataViewValue>(adapter, factories)
                    .MapHorizontalItems(title => new BoardDataViewValue { FormattedValue = title }, null, valueColumns);
            }
            else
            {
                var cols = new List<int> { labelColumn }.Concat(valueColumns).ToList();
                factories = SeriesFactoriesCreation.CreateCategoricalFactories(cols, adapter,
                    (row, col) => GetSeriesAttributes(adapter.GetCell(row, col), true, UseCustomAttributes),
                    NewChartConfigurationProperties.WaterfallMode, IsSingleBlockView, colorManager);
                // The grand total row is not a category, as in the old chart.
                new BoardTableMapper<IBoardDataViewValue>(adapter, factories, row => row[0].GetRowLTVGenum() == (int)LTVGenum.GrandTotal)
                    .MapVerticalItems(cols, adapter.ExtractGroupIndex());
            }

            // Every series has the same categories, so the groups of the first one hold for all.
            var firstFactory = factories.FirstOrDefault() as BaseCategoricalSerieFactory<BoardCategoricalDataPoint>;
            Groups = firstFactory == null ? new List<Tuple<string, BoardCategoricalDataPoint, BoardCategoricalDataPoint>>() : firstFactory.Groups;
            _tooltipHeaderFunc = point => Groups.Count > 0 ? GetTooltipHeaderWithoutGroupCode(point.Category) : point.Category;
            _tooltipFunc = value => value.GetFormattedValue();
            var series = factories.Select(factory => new BoardSeriesViewModel(factory.GetSerie())
            {
                TooltipHeaderFunction = _tooltipHeaderFunc,
                TooltipFunction = _tooltipFunc
            }).ToList();
            // A pie has neither value axes nor groups.
            if (NewChartConfigurationProperties.SelectedChartType != ChartTypes.Pie)
            {
                SharedUtils.FormatMarkers(series.Select(item => item.GetModel()), NewChartConfigurationProperties);
                InnerChart.Grouping = Groups;
            }
            Series = new ObservableCollection<BoardSeriesViewModel>(series);
            InnerChart.UpdateSecondaryYAxis();
        }

        /// <summary>
        /// Makes the inner chart of the configured chart type from the chart template selector,
        /// when there is none yet or the type changed. The new chart becomes
        /// <see cref="InnerChart"/> through its ParentChart, and its series provider follows
        /// <see cref="Series"/>.
        /// </summary>
        private void CreateInnerChart()
        {
            var chartType = NewChartConfigurationProperties.SelectedChartType;
            if (_innerChart != null && chartType == _innerChartType)
            {
                return;
            }
            var selector = (ChartTemplateSelector)LayoutRoot.Resources["InnerChartTemplateSelector"];
            var innerChart = (NewBoardBaseInnerChart)selector.SelectTemplate(chartType, Chart).LoadContent();
            _innerChartType = chartType;
            innerChart.ParentChart = this;
            var provider = new ChartSeriesProvider { SeriesDescriptorSelector = CreateSeriesDescriptorSelector(innerChart) };
            BindingOperations.SetBinding(provider, ChartSeriesProvider.SourceProperty, new Binding("Series") { Source = this });
            BindingOperations.SetBinding(innerChart, NewBoardBaseInnerChart.AlertsProperty, new Binding("Alerts") { Source = this });
            innerChart.SpecificChart.SeriesProvider = provider;
        }

        /// <summary>
        /// The descriptors that make the series of a pie, radar or cartesian chart from the series
        /// view models: the type of each series comes from its attributes, its points from its
        /// data points.
        /// </summary>
        private static ChartSeriesDescriptorSelector CreateSeriesDescriptorSelector(NewBoardBaseInnerChart innerChart)
        {
            if (innerChart.SpecificChart is RadPieChart)
            {
                return new PieSeriesDescriptorSelector
                {
                    PieSeriesDescriptor = new PieSeriesDescriptor { ItemsSourcePath = "DataPoints", TypePath = "SeriesType", ValuePath = "Value" }
                };
            }
            if (innerChart.SpecificChart is RadPolarChart)
            {
                return new RadarSeriesDescriptorSelector
                {
                    RadarDescriptor = new BoardCategoricalSeriesDescriptor { ItemsSourcePath = "DataPoints", TypePath = "SeriesType", CategoryPath = "Category", ValuePath = "Value", Style = CombineModeStyle(typeof(RadarPointSeries), RadarPointSeries.CombineModeProperty) }
                };
            }
            return new CartesianSeriesDescriptorSelector
            {
                CategoricalSeriesDescriptor = new BoardCategoricalSeriesDescriptor { ItemsSourcePath = "DataPoints", TypePath = "SeriesType", CategoryPath = "Category", ValuePath = "Value", Style = CombineModeStyle(typeof(CategoricalSeries), CategoricalSeries.CombineModeProperty) },
                RangeSeriesDescriptor = new RangeSeriesDescriptor { ItemsSourcePath = "DataPoints", TypePath = "SeriesType", CategoryPath = "Category", LowPath = "Low", HighPath = "High", Style = CombineModeStyle(typeof(RangeBarSeries), RangeBarSeries.CombineModeProperty) }
            };
        }

        /// <summary>
        /// The style that gives each new series of a descriptor the combine mode saved in its view
        /// model, so a mode picked in the legend outlasts the next redraw.
        /// </summary>
        private static Style CombineModeStyle(Type seriesType, DependencyProperty combineModeProperty)
        {
            var style = new Style(seriesType);
            style.Setters.Add(new Setter(combineModeProperty, new Binding("CombineMode")));
            return style;
        }

        /// <summary>
        /// The saved attributes of the series a cell belongs to, or new ones: the series of a
        /// value column is known by the column's member, the series of a row by the row's member.
        /// </summary>
        private SeriesAttributes GetSeriesAttributes(IBoardDataViewValue cell, bool isColumnSeries, bool customAttributes)
        {
            var value = (BoardDataViewValue)cell;
            var entity = isColumnSeries
                ? new LayoutEntityByPage { EntityIdx = value.ColumnAttribute.EntityIdx, CurrentElementIdx = value.ColumnAttribute.ElementIdx }
                : new LayoutEntityByPage { EntityIdx = value.RowAttribute.EntityIdx, CurrentElementIdx = value.RowAttribute.ElementIdx };
            return SeriesFactoriesCreation.GetExistingOrDefaultAttribute(value.GetBlockID(), customAttributes, new List<LayoutEntityByPage> { entity }, NewChartConfigurationProperties);
        }
    }
}
