/*
 * Lets the user set the chart type, marker visibility and colour of each series in the one chart
 * the panel is bound to. Each change is written into the chart's configuration dictionaries and
 * then pushed into the live chart. The ChartSeries list is rebuilt from those dictionaries on
 * every read, and a change to ReferenceObjs raises a change notice for it so bound views reload.
 * Colour changes arrive through two ribbon commands: clicking a series' popup colour button
 * records that series' key first, and the command handlers then set or remove the colour for that
 * key. A value converter maps chart types both ways between the charting library's enum and the
 * application's own enum, and returns null for types it does not map.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardUtilities;
using BoardUtilities.Globalization;

using Infragistics.Windows.Chart;
using System.ComponentModel;
using System.Windows.Markup;
using System.Windows.Data;
using System.Globalization;

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;

using BoardSharedStructures;

namespace BoardToolbox
{
    public partial class ChartExtendedSeriesConfiguration : BoardWindowsConfigurationControl
    {
        /// <summary>
        /// Sort direction for the series list. It starts at the enum default, Ascending, and is
        /// flipped on each column header click.
        /// </summary>
        ListSortDirection _lastDirection;
        /// <summary>
        /// Backing list, replaced with a new list on every read of ChartSeries, so edits made to a
        /// list returned earlier are not kept.
        /// </summary>
        List<BoardChartSeriesMapping> _chartSeries;
        /// <summary>
        /// Key of the series whose colour button was clicked last. It stays null until the first
        /// click, and both colour command handlers do nothing while it is null.
        /// </summary>
        string SelectedSerieName;

        /// <summary>
        /// Yields the chart only when exactly one reference object is set and that object is a
        /// ChartControl. With two selected objects, or one that is not a chart, it yields null.
        /// </summary>
        public BoardToolbox.Controls.ChartControl CurrentChart
        {
            get
            {
                if (this.ReferenceObjs.Count != 1 || !(this.ReferenceObjs[0] is BoardToolbox.Controls.ChartControl))
                    return null;
                return this.ReferenceObjs[0] as BoardToolbox.Controls.ChartControl;
            }
        }

        /// <summary>
        /// Builds one row per key in SeriesType, taking the label from SeriesNameLabel and the
        /// marker flag from SeriesMarker, with false when SeriesMarker has no entry. For example,
        /// keys "A" and "B" with only A marked true give the rows (A, true) and (B, false). It
        /// yields null when there is no chart or no chart element.
        /// </summary>
        public List<BoardChartSeriesMapping> ChartSeries
        {
            get
            {
                if (CurrentChart == null || CurrentChart.ChartElement == null)
                    return null;

                _chartSeries = new List<BoardChartSeriesMapping>();

                foreach (String key in CurrentChart.ChartConfigurationProperties.SeriesType.Keys)
                {
                    if (CurrentChart.ChartConfigurationProperties.SeriesMarker.ContainsKey(key))
                        _chartSeries.Add(new BoardChartSeriesMapping(key, CurrentChart.ChartConfigurationProperties.SeriesNameLabel[key],
                            CurrentChart.ChartConfigurationProperties.SeriesType[key], CurrentChart.ChartConfigurationProperties.SeriesMarker[key]));
                    else
                        _chartSeries.Add(new BoardChartSeriesMapping(key, CurrentChart.ChartConfigurationProperties.SeriesNameLabel[key],
                            CurrentChart.ChartConfigurationProperties.SeriesType[key], false));
                }

                return _chartSeries;
            }
        }

        public ChartExtendedSeriesConfiguration()
        {
            // The group name is localized once, at construction.
            GroupName = Localize.Me("Series Type Configuration");

            this.PropertyChanged += new PropertyChangedEventHandler(ChartExtendedSeriesConfiguration_PropertyChanged);

            this.InitializeComponent();

            // Initial sort is by SeriesLabel in the default ascending direction, matching the
            // direction the header click toggles from.
            SeriesListView.Items.SortDescriptions.Clear();
            SeriesListView.Items.SortDescriptions.Add(new SortDescription("SeriesLabel", _lastDirection));
            SeriesListView.Items.Refresh();
        }

        void ChartExtendedSeriesConfiguration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Switching reference objects can switch charts, so the bound list is told to re-read
            // ChartSeries.
            if (e.PropertyName == "ReferenceObjs")
                NotifyPropertyChanged("ChartSeries");
        }

        /// <summary>
        /// The combo box Tag holds the series key. The new type is stored in the configuration and
        /// applied to every live series whose Label equals that key, then the chart is laid out
        /// again.
        /// </summary>
        private void ComboBoxSeriesType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CurrentChart.ChartConfigurationProperties.SeriesType[((ComboBox)sender).Tag.ToString()] = (ChartType)((ComboBox)sender).SelectedValue;
            foreach (Series s in CurrentChart.ChartElement.Series)
            {
                if (s.Label.Equals(((ComboBox)sender).Tag.ToString()))
                    s.ChartType = (ChartType)((ComboBox)sender).SelectedValue;
            }
            CurrentChart.LayoutResult();
        }

        private void SeriesListViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            // Clicks whose original source is not a column header are ignored.
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

            if (headerClicked != null)
            {
                // Each header click reverses the direction, for example Ascending becomes
                // Descending. Whichever column was clicked, the sort is always by SeriesLabel.
                _lastDirection = (_lastDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending);

                SeriesListView.Items.SortDescriptions.Clear();
                SeriesListView.Items.SortDescriptions.Add(new SortDescription("SeriesLabel", _lastDirection));
                SeriesListView.Items.Refresh();
            }
        }

        /// <summary>
        /// Drops every custom series colour, repaints the live series from the emptied
        /// configuration, and raises a change notice so the list is rebuilt.
        /// </summary>
        private void ClearSeriesColor_Click(object sender, RoutedEventArgs e)
        {
            CurrentChart.ChartConfigurationProperties.SeriesColor.Clear();
            Controls.ChartSeriesMapper.ChartRefreshSeriesColor((ChartLayout)CurrentChart.Layout, CurrentChart.ChartConfigurationProperties, CurrentChart.ChartElement.Series);
            this.NotifyPropertyChanged("ChartSeries");
        }

        /// <summary>
        /// Can-execute handler that always enables the command and marks the event handled, so
        /// routing stops here.
        /// </summary>
        public void CanAlwaysExecute(Object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Gives the series whose colour button had the focus last the colour that the command
        /// carries, then repaints the series. A colour that is only previewed, or no colour,
        /// changes nothing.
        /// </summary>
        public void ChartChangeSeriesColorExecute(Object sender, ExecutedRoutedEventArgs e)
        {
            var valueParameter = e.Parameter as IValueCommandParameter;
            // The parameter may be a ribbon value parameter wrapping the colour, or the colour
            // object itself.
            object color = valueParameter != null ? valueParameter.Value : e.Parameter;
            if (this.SelectedSerieName == null || color == null || (valueParameter != null && valueParameter.PreviewValue != null))
                return;
            // The colour is stored in its string form, keyed by the series key, and replaces any
            // earlier entry for that series.
            CurrentChart.ChartConfigurationProperties.SeriesColor[this.SelectedSerieName] = color.ToString();
            Controls.ChartSeriesMapper.ChartRefreshSeriesColor((ChartLayout)CurrentChart.Layout, CurrentChart.ChartConfigurationProperties, CurrentChart.ChartElement.Series);

            e.Handled = true;
        }

        /// <summary>
        /// Removes the stored custom colour of the last-clicked series and repaints. With no series
        /// clicked yet, or no colour stored for it, it returns without marking the event handled.
        /// </summary>
        public void ChartChangeSeriesDefaultColorExecute(Object sender, ExecutedRoutedEventArgs e)
        {
            if (this.SelectedSerieName == null || !CurrentChart.ChartConfigurationProperties.SeriesColor.ContainsKey(this.SelectedSerieName))
                return;
            CurrentChart.ChartConfigurationProperties.SeriesColor.Remove(this.SelectedSerieName);
            Controls.ChartSeriesMapper.ChartRefreshSeriesColor((ChartLayout)CurrentChart.Layout, CurrentChart.ChartConfigurationProperties, CurrentChart.ChartElement.Series);

            e.Handled = true;
        }

        /// <summary>
        /// The check box Tag holds the series key.
        /// </summary>
        private void SeriesMarker_Click(object sender, RoutedEventArgs e)
        {
            bool isChecked;

            // IsChecked is a nullable bool, and a null value prints as an empty string. TryParse
            // then fails, so an indeterminate check box changes nothing.
            if (!bool.TryParse(((CheckBox)sender).IsChecked.ToString(), out isChecked))
                return;

            CurrentChart.ChartConfigurationProperties.SeriesMarker[((CheckBox)sender).Tag.ToString()] = isChecked;
            // Checking any series also turns on the chart-wide IsMarkerValueVisible flag.
            // Unchecking never turns that flag off.
            if (isChecked)
                CurrentChart.ChartConfigurationProperties.IsMarkerValueVisible = isChecked;
            // Markers are rebuilt from the updated configuration before the layout pass.
            BoardToolbox.Controls.ChartUtilities.CreateChartMarkers(CurrentChart);
            CurrentChart.LayoutResult();
        }

        /// <summary>
        /// This click must come before the colour commands run, because they act on the key it
        /// records. Senders that are not popup buttons leave the previous selection in place.
        /// </summary>
        private void SeriesColorButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is PopupButton))
                return;
            this.SelectedSerieName = ((PopupButton)sender).Tag.ToString();
        }
    }

    /// <summary>
    /// Holds the two ribbon commands the panel's colour handlers serve. Each command is created on
    /// first read and the same instance is returned afterwards. Both carry the same "Change Color"
    /// text.
    /// </summary>
    public class BoardChartSeriesColorCommands
    {
        static RibbonCommand chartChangeSeriesColor;
        static RibbonCommand chartChangeSeriesDefaultColor;

        public static RibbonCommand ChartChangeSeriesColor
        {
            get
            {
                if (chartChangeSeriesColor == null)
                    chartChangeSeriesColor = new RibbonCommand("ChartChangeSeriesColor", typeof(Ribbon), "Change Color");

                return chartChangeSeriesColor;
            }
        }

        public static RibbonCommand ChartChangeSeriesDefaultColor
        {
            get
            {
                if (chartChangeSeriesDefaultColor == null)
                    chartChangeSeriesDefaultColor = new RibbonCommand("ChartChangeSeriesDefaultColor", typeof(Ribbon), "Change Color");

                return chartChangeSeriesDefaultColor;
            }
        }
    }

    /// <summary>
    /// Plain row for one series in the list: key, display label, chart type and marker flag. It
    /// raises no property-change notices, so the list updates only when ChartSeries is rebuilt.
    /// </summary>
    public class BoardChartSeriesMapping
    {
        String _seriesName;
        String _seriesLabel;
        ChartType _seriesType;
        bool _isMarkerVisible;

        public String SeriesName
        {
            get
            {
                return _seriesName;
            }
            set
            {
                _seriesName = value;
            }
        }

        public String SeriesLabel
        {
            get
            {
                return _seriesLabel;
            }
            set
            {
                _seriesLabel = value;
            }
        }

        public ChartType SeriesType
        {
            get
            {
                return _seriesType;
            }
            set
            {
                _seriesType = value;
            }
        }

        public bool IsMarkerVisible
        {
            get
            {
                return _isMarkerVisible;
            }
            set
            {
                _isMarkerVisible = value;
            }
        }

        /// <summary>
        /// Copies each argument through its property setter without checking it.
        /// </summary>
        public BoardChartSeriesMapping(String seriesName, String seriesLabel, ChartType seriesType, bool isMarkerVisible)
        {
            SeriesName = seriesName;
            SeriesLabel = seriesLabel;
            SeriesType = seriesType;
            IsMarkerVisible = isMarkerVisible;
        }
    }

    /// <summary>
    /// Converts between the charting library's ChartType and the application's BoardChartTypeEnum,
    /// in both directions.
    /// </summary>
    public class EnumChartSeriesTypeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or an empty string gives null. Any other value that is not a ChartType throws a
            // localized ArgumentException.
            if (value == null || value.Equals(""))
                return null;

            if (!(value is ChartType))
                throw new ArgumentException(Localize.Me("'value' must be an ChartType."));

            // Types with a case of the same name map one to one. ComboChart, ScatterChart,
            // SplineAreaChart, SplineChart, ParetoLineChart and any type without a case give null,
            // so a series of one of those types shows no selection.
            switch ((ChartType)value)
            {
                case ChartType.BarChart:
                    return BoardUtilities.BoardChartTypeEnum.BarChart;
                case ChartType.ColumnChart:
                    return BoardUtilities.BoardChartTypeEnum.ColumnChart;
                case ChartType.ComboChart:
                    return null;
                case ChartType.ScatterChart:
                    return null;
                case ChartType.DoughnutChart:
                    return BoardUtilities.BoardChartTypeEnum.DoughnutChart;
                case ChartType.GanttChart:
                    return BoardUtilities.BoardChartTypeEnum.GanttChart;
                case ChartType.HiLoChart:
                    return BoardUtilities.BoardChartTypeEnum.HiLoChart;
                case ChartType.LineChart:
                    return BoardUtilities.BoardChartTypeEnum.LineChart;
                case ChartType.PieChart:
                    return BoardUtilities.BoardChartTypeEnum.PieChart;
                case ChartType.RadarChart:
                    return BoardUtilities.BoardChartTypeEnum.RadarChart;
                case ChartType.RangeColumn:
                    return BoardUtilities.BoardChartTypeEnum.RangeColumn;
                case ChartType.SplineAreaChart:
                    return null;
                case ChartType.SplineChart:
                    return null;
                case ChartType.AreaColumnChart:
                    return BoardUtilities.BoardChartTypeEnum.AreaColumnChart;
                case ChartType.AreaLineChart:
                    return BoardUtilities.BoardChartTypeEnum.AreaLineChart;
                case ChartType.AreaChart:
                    return BoardUtilities.BoardChartTypeEnum.AreaChart;
                case ChartType.StackBarChart:
                    return BoardUtilities.BoardChartTypeEnum.StackBarChart;
                case ChartType.StackLineChart:
                    return BoardUtilities.BoardChartTypeEnum.StackLineChart;
                case ChartType.StackAreaLineChart:
                    return BoardUtilities.BoardChartTypeEnum.StackAreaLineChart;
                case ChartType.StackAreaChart:
                    return BoardUtilities.BoardChartTypeEnum.StackAreaChart;
                case ChartType.BubbleChart:
                    return BoardUtilities.BoardChartTypeEnum.BubbleChart;
                case ChartType.StackColumnChart:
                    return BoardUtilities.BoardChartTypeEnum.StackColumnChart;
                case ChartType.StackAreaColumnChart:
                    return BoardUtilities.BoardChartTypeEnum.StackAreaColumnChart;
                case ChartType.StackLineColumnChart:
                    return BoardUtilities.BoardChartTypeEnum.StackLineColumnChart;
                case ChartType.ParetoLineChart:
                    return null;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.Equals(""))
                return null;

            // Accepts either the enum itself or a grouped wrapper. Anything else that is not null
            // or an empty string throws.
            if (!(value is BoardChartTypeEnum) && !(value is BoardChartTypeGrouped))
                throw new ArgumentException(Localize.Me("'value' must be an BoardChartTypeEnum or an BoardChartTypeGrouped."));

            BoardChartTypeEnum chartType;
            // For a grouped wrapper, only its BoardChartType is used.
            if (value is BoardChartTypeGrouped)
                chartType = ((BoardChartTypeGrouped)value).BoardChartType;
            else
                chartType = (BoardChartTypeEnum)value;

            // Mirrors Convert: each listed value maps to the ChartType of the same name, and any
            // value without a case gives null.
            switch (chartType)
            {
                case BoardChartTypeEnum.BarChart:
                    return ChartType.BarChart;
                case BoardChartTypeEnum.ColumnChart:
                    return ChartType.ColumnChart;
                case BoardChartTypeEnum.DoughnutChart:
                    return ChartType.DoughnutChart;
                case BoardChartTypeEnum.GanttChart:
                    return ChartType.GanttChart;
                case BoardChartTypeEnum.HiLoChart:
                    return ChartType.HiLoChart;
                case BoardChartTypeEnum.LineChart:
                    return ChartType.LineChart;
                case BoardChartTypeEnum.PieChart:
                    return ChartType.PieChart;
                case BoardChartTypeEnum.RadarChart:
                    return ChartType.RadarChart;
                case BoardChartTypeEnum.RangeColumn:
                    return ChartType.RangeColumn;
                case BoardChartTypeEnum.AreaColumnChart:
                    return ChartType.AreaColumnChart;
                case BoardChartTypeEnum.AreaLineChart:
                    return ChartType.AreaLineChart;
                case BoardChartTypeEnum.AreaChart:
                    return ChartType.AreaChart;
                case BoardChartTypeEnum.StackBarChart:
                    return ChartType.StackBarChart;
                case BoardChartTypeEnum.StackLineChart:
                    return ChartType.StackLineChart;
                case BoardChartTypeEnum.StackAreaLineChart:
                    return ChartType.StackAreaLineChart;
                case BoardChartTypeEnum.StackAreaChart:
                    return ChartType.StackAreaChart;
                case BoardChartTypeEnum.BubbleChart:
                    return ChartType.BubbleChart;
                case BoardChartTypeEnum.StackColumnChart:
                    return ChartType.StackColumnChart;
                case BoardChartTypeEnum.StackAreaColumnChart:
                    return ChartType.StackAreaColumnChart;
                case BoardChartTypeEnum.StackLineColumnChart:
                    return ChartType.StackLineColumnChart;
                default:
                    return null;
            }
        }

        #endregion
    }
}
