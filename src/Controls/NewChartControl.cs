/*
 * Hosts a chart in a toolbox control: it keeps the series view models, the selected data points
 * and the chart configuration, and holds an inner chart object that does the drawing.
 * Configuration changes arrive in ConfigurationPropertiesPropertyChanged, which rewrites series
 * combine modes, types, colors and axis formats, then rebinds by resetting Series or redraws
 * through DisplayLayoutResult. Chart selection events fill SelectedDataPoints, which drives the
 * expander buttons, master selection, drilldown on a timed double click and the values returned by
 * SelectedValuesFunc. LayoutResult draws the layout and, when printing or with no inner chart,
 * queues a chain of dispatcher callbacks that measure and arrange before flagging the layout as
 * rendered. Legend combo boxes and color pickers edit one series or pie slice in place, and
 * AddSilverlightControl copies the current state into a transit object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardProcedures;
using BoardServerInterface;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using GalaSoft.MvvmLight.Command;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls.Legend;
using BoardUtilities.Globalization;
using ChartTypes = BoardUtilities.ChartTypes;

namespace BoardToolbox.Controls
{
    public partial class NewChartControl : BoardToolboxControlWithLayout, IDrillableControl, ISelectingControl, IAddinToolboxControl, IBoardChartControl, ISilverlightControlProvider
    {
        private const DXGrid.ToolbarMode
            ToolbarMode = DXGrid.ToolbarMode.Full;

        /// <summary>
        /// Private field _showToolbar.
        /// Default to true.
        /// </summary>
        private bool _showToolbar = true;

        /// <summary>
        /// Gets a value indicating whether the toolbar is forced open.
        /// Always false.
        /// </summary>
        public bool ForceToolbarOpen { get { return false; } }

        /// <summary>
        /// Gets a value indicating whether or not it should be shown.
        /// Default to true.
        /// </summary>
        public bool ShowToolbar
        {
            get { return _showToolbar; }
            // Only PrepareForPinboard (false) and AfterPinboard (true) set this within the class;
            // the notification lets bound toolbar visibility follow the value.
            private set
            {
                _showToolbar = value;
                NotifyPropertyChanged("ShowToolbar");
            }
        }

        /// <summary>
        /// Clears the point selection first so the selection visuals are dropped, then opens the
        /// expander partway with the reset button shown, and finally returns zoom to 1:1.
        /// </summary>
        protected override void PartiallyExpandAndResetVisible()
        {
            ClearSelectedDataPoints();
            AnimatedExpander.PartiallyExpand();
            ResetSelectionButton.Visibility = Visibility.Visible;
            ResetZoom();
        }

        /// <summary>
        /// A zoom of 1.0 by 1.0 means no zoom on either axis; nothing happens while no inner chart
        /// has been set.
        /// </summary>
        private void ResetZoom()
        {
            if (InnerChart != null)
            {
                InnerChart.SpecificChart.Zoom = new Size(1.0, 1.0);
            }
        }

        /// <summary>
        /// Same first and last steps as PartiallyExpandAndResetVisible, but the expander is fully
        /// collapsed and the reset button is not touched.
        /// </summary>
        protected override void ResetSelectedItemsAndCollapseExpander()
        {
            ClearSelectedDataPoints();
            AnimatedExpander.Collapse();
            ResetZoom();
        }

        /// <summary>
        /// The expander is always collapsed first; only when stored user selections exist is it
        /// reopened partway with the reset button, so an empty CurrentUserSelections leaves it
        /// closed.
        /// </summary>
        protected override void ShowResetOrCollapse()
        {
            ClearSelectedDataPoints();
            AnimatedExpander.Collapse();
            if (CurrentUserSelections.Count <= 0)
            {
                return;
            }
            AnimatedExpander.PartiallyExpand();
            ResetSelectionButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// When chart has a selection, only the
        /// points ids are saved in a list. They're saved
        /// here in this List for better handling.
        /// The selection is therefore composed of the
        /// live selected datapoints in this list. 
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DataPoint> SelectedDataPoints
        {
            // Created on first read, so callers never get null; ClearSelectedDataPoints and
            // UpdateSelectedPoints empty it in place rather than replacing it.
            get { return _selectedDataPoints ?? (_selectedDataPoints = new List<DataPoint>()); }
        }
        private List<DataPoint> _selectedDataPoints;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NewBoardBaseInnerChart InnerChart
        {
            get { return _innerChart; }
            // Replaces the reference and notifies bindings only; the previous chart is not
            // disposed here, which SetNewInnerChart does before assigning.
            set
            {
                _innerChart = value;
                NotifyPropertyChanged("InnerChart");
            }
        }

        /// <summary>
        /// This is used because for some reason ValueBlock.Selected(Once it was done for others,
        /// but for chart it was not) is set after the control is set, than it'll have a similar
        /// configuration as a multiblock chart(SelectedValueBlockId = Guid.Empty).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoardSharedStructures.Block SelectedValueBlock
        {
            get { return _selectedValueBlock; }
            // Keeps SelectedValueBlockId in step, using Guid.Empty for null. A non-null block
            // triggers a hard redraw of the inner chart and a fresh DisplayLayoutResult, and
            // InnerChart is used directly, so it must be set before a non-null block is assigned.
            set
            {
                _selectedValueBlock = value;
                SelectedValueBlockId = value == null ? Guid.Empty : value.ID;
                ///Forcing redraw to take into account new color numbers.
                if (value != null)
                {
                    InnerChart.HardForceRedraw();
                    DisplayLayoutResult();
                }
                NotifyPropertyChanged("SelectedValueBlock");
            }
        }
        private BoardSharedStructures.Block _selectedValueBlock;

        /// <summary>
        /// This property is only used for serialization and deserialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Guid SelectedValueBlockId
        {
            get { return _selectedValueBlockId; }
            // Setting the id does not update the block field; TryToSetSelectedBlock later resolves
            // the id into a block through the layout.
            set { _selectedValueBlockId = value; }
        }
        private Guid _selectedValueBlockId = Guid.Empty;

        /// <summary>
        /// Returns wether the series should get special rendering,
        /// the ones in the layout for each blocks or just the default
        /// one.
        /// </summary>
        protected bool UseCustomAttributes
        {
            // True when the selected block id is listed in the layout's custom attribute ids or
            // the layout is tiled; with no selected block the id is Guid.Empty, which only matches
            // if that value is in the list.
            get { return NewChartLayout.CustomSeriesAttributesBlockIds.Contains(_selectedValueBlockId) || NewChartLayout.TiledView; }
        }

        private List<FormattingObject> _formattingObject;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<FormattingObject> FormattingObject
        {
            // Every read clears and refills the same list with seven formattable chart parts, with
            // labels localized at read time, so whatever was added by a caller or passed to the
            // setter is replaced on the next get.
            get
            {
                if (_formattingObject == null)
                {
                    _formattingObject = new List<FormattingObject>();
                }
                _formattingObject.Clear();
                _formattingObject.Add(new FormattingObject("Title", Localize.Me("Title")));
                _formattingObject.Add(new FormattingObject("PrimaryXAxis", Localize.Me("Primary X Axis")));
                _formattingObject.Add(new FormattingObject("PrimaryYAxis", Localize.Me("Primary Y Axis")));
                _formattingObject.Add(new FormattingObject("SecondaryYAxis", Localize.Me("Secondary Y Axis")));
                _formattingObject.Add(new FormattingObject("Legend", Localize.Me("Legend")));
                _formattingObject.Add(new FormattingObject("TrackBallHeader", Localize.Me("TrackBall Header")));
                _formattingObject.Add(new FormattingObject("Markers", Localize.Me("Markers")));
                return _formattingObject;
            }
            set
            {
                _formattingObject = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NewChartConfigurationProperties NewChartConfigurationProperties
        {
            // Direct cast, so it throws InvalidCastException if ConfigurationProperties holds
            // another configuration type; the constructor assigns a
            // NewChartConfigurationProperties.
            get { return (NewChartConfigurationProperties)ConfigurationProperties; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
                return base.ConfigurationProperties;
            }
            // Redraws only when an inner chart exists, which is not the case during the
            // constructor; both property names are raised because the typed view is read through
            // this one.
            set
            {
                base.ConfigurationProperties = value;
                if (InnerChart != null)
                {
                    InnerChart.HardForceRedraw();
                }
                NotifyPropertyChanged("ConfigurationProperties");
                NotifyPropertyChanged("NewChartConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            // Built once and cached: the chart's own configurators come first, followed by
            // whatever the base class supplies.
            get
            {
                if (_ribbonConfigurationControls != null)
                {
                    return _ribbonConfigurationControls;
                }
                _ribbonConfigurationControls = new BoardConfigurationControlCollection
            {
                new FontConfiguration(),
                new MasterLayoutConfigurationControl(),
                new NewChartConfigurator(),
                new LegendConfigurator(),
                new TitleConfigurator()
            };
                _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                return _ribbonConfigurationControls;
            }
        }
        private BoardConfigurationControlCollection _ribbonConfigurationControls;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                // Same cached pattern as the ribbon list, with the extended axes configurator
                // added for the window.
                if (_windowConfigurationControls != null)
                {
                    return _windowConfigurationControls;
                }
                _windowConfigurationControls = new BoardConfigurationControlCollection
            {
                new FontConfiguration(),
                new MasterLayoutConfigurationControl(),
                new NewChartConfigurator(),
                new LegendConfigurator(),
                new TitleConfigurator(),
                new NewChartExtendedAxes()
            };
                _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                return _windowConfigurationControls;
            }
        }
        private BoardConfigurationControlCollection _windowConfigurationControls;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Title
        {
            get
            {
                // Returns an empty title when there is no layout or its database is not among
                // those currently available.
                if (Layout == null || !BoardContext.Current.AvailableDatabases.Contains(Layout.CoreLayout.DatabaseName))
                {
                    return string.Empty;
                }
                // In single-block view the selected block is passed, otherwise the first value
                // block. Values tied to the master selection are passed as lambdas; the two that
                // read EntitiesByPage[0] are only valid when the preceding predicate lambda
                // returns true.
                return ChartSharedLogics.GetChartTitle(Layout.CoreLayout,
                        IsSingleBlockView,
                        IsSingleBlockView ? SelectedValueBlock : NewChartLayout.ValueBlocks.FirstOrDefault(),
                        Layout.CoreLayout.ByColIdx.Count > 0,
                        () => NewChartLayout.ValueBlocks.Count(),
                        () =>
                            OwnerScreenObj != null
                            && OwnerScreenObj.CurrentMasterSelection != null
                            && OwnerScreenObj.CurrentMasterSelection.EntitiesByPage.Count > 0
                            && OwnerScreenObj.CurrentMasterSelection.Database.Equals(Layout.CoreLayout.DatabaseName),
                        () => Layout.CoreLayout.ByRowIdx.Concat(Layout.CoreLayout.ByColIdx).Contains(OwnerScreenObj.CurrentMasterSelection.EntitiesByPage[0].EntityIdx),
                        () => ServiceLocator.BoardServerService.GetElementByIdx(Layout.CoreLayout.DatabaseName, OwnerScreenObj.CurrentMasterSelection.EntitiesByPage[0].EntityIdx, OwnerScreenObj.CurrentMasterSelection.EntitiesByPage[0].CurrentElementIdx).Description,
                        Localize.CapsuleWithCheckDesignMode);

            }
        }

        /// <summary>
        /// The series.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObservableCollection<BoardSeriesViewModel> Series
        {
            // Lazily created, so after ResetSeries or an assignment of null the next read returns
            // a new empty collection rather than null; the setter also notifies FirstSerie, which
            // is derived from Series.
            get { return _series ?? (_series = new ObservableCollection<BoardSeriesViewModel>()); }
            set
            {
                _series = value;
                NotifyPropertyChanged("Series");
                NotifyPropertyChanged("FirstSerie");
            }
        }
        private ObservableCollection<BoardSeriesViewModel> _series;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObservableCollection<BoardSeriesViewModel> FirstSerie
        {
            get
            {
                // A new collection on every read holding at most the first series, or nothing when
                // Series is empty.
                var firstSerie = Series.FirstOrDefault();
                if (firstSerie == null)
                {
                    return new ObservableCollection<BoardSeriesViewModel>();
                }
                return new ObservableCollection<BoardSeriesViewModel> { firstSerie };
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeriesTypes DefaultSeriesType
        {
            get
            {
                // Unlisted chart types fall back to Bar, the same as Cartesian.
                switch (NewChartConfigurationProperties.SelectedChartType)
                {
                    case ChartTypes.Cartesian:
                        return SeriesTypes.Bar;
                    case ChartTypes.Pie:
                        return SeriesTypes.Pie;
                    case ChartTypes.Polar:
                        return SeriesTypes.Polar;
                    default:
                        return SeriesTypes.Bar;
                }
            }
        }

        /// <summary>
        /// Public fields; the chart selection handler sets AutoSelect to false and SelectedByClick
        /// to true whenever it handles a selection event.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoSelect = true;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectedByClick;

        /// <summary>
        /// Previously saved current user selections when having master checkbox enabled,
        /// which select and deselect DatagridRow(s) automatically.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections
        {
            // Lazily created; its Count decides in several places whether the reset selection
            // button is shown.
            get { return _currentUserSelections ?? (_currentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>()); }
            set { _currentUserSelections = value; }
        }
        private GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> _currentUserSelections;

        /// <summary>
        /// Private field _innerChart.
        /// </summary>
        private NewBoardBaseInnerChart _innerChart;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Tuple<string, BoardCategoricalDataPoint, BoardCategoricalDataPoint>> Groups
        {
            get { return _groups; }
            set
            {
                _groups = value;
                NotifyPropertyChanged("Groups");
            }
        }
        private List<Tuple<string, BoardCategoricalDataPoint, BoardCategoricalDataPoint>> _groups;

        /// <summary>
        /// The RemoveGroupConverter.
        /// </summary>
        private readonly RemoveGroupConverter _removeGroupConverter = new RemoveGroupConverter();

        public BoardUtilities.IBoardToolboxControl GetInnerControl()
        {
            // The as cast yields null when there is no inner chart or it does not implement the
            // toolbox control interface.
            return _innerChart as BoardUtilities.IBoardToolboxControl;
        }

        protected override void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Base handling runs first, then every property name test below is checked in turn, so
            // one change can trigger several blocks: "ZoomMode" resets zoom and, because it
            // contains "Mode", also resets the custom templates.
            base.ConfigurationPropertiesPropertyChanged(sender, e);
            if (e.PropertyName.Equals("DefaultCombineMode"))
            {
                var combineMode = NewChartConfigurationProperties.DefaultCombineMode;
                // Stacking modes skip waterfall series, whose combine mode is left as it was; any
                // other mode is applied to every series.
                if (combineMode == ChartSeriesCombineMode.Stack100 || combineMode == ChartSeriesCombineMode.Stack)
                {
                    foreach (BoardSeriesViewModel series in Series.Where(s => s.Attributes.Type != SeriesTypes.Waterfall))
                    {
                        series.CombineMode = combineMode;
                    }
                }
                else
                {
                    foreach (BoardSeriesViewModel series in Series)
                    {
                        series.CombineMode = combineMode;
                    }
                }
                // Stack100 plots shares of a 100 percent total, so both Y axes switch to percent
                // labels, linear scale and autorange; other modes only turn percent labels off and
                // leave the log and autorange settings as they were.
                if (combineMode == ChartSeriesCombineMode.Stack100)
                {
                    NewChartConfigurationProperties.PrimaryYAxisLabelFormatObject.IsPercent = true;
                    NewChartConfigurationProperties.IsPrimaryYAxisLogarithmic = false;
                    NewChartConfigurationProperties.IsPrimaryYAxisAutorangeEnabled = true;

                    NewChartConfigurationProperties.SecondaryYAxisLabelFormatObject.IsPercent = true;
                    NewChartConfigurationProperties.IsSecondaryYAxisLogarithmic = false;
                    NewChartConfigurationProperties.IsSecondaryYAxisAutorangeEnabled = true;
                }
                else
                {
                    NewChartConfigurationProperties.PrimaryYAxisLabelFormatObject.IsPercent = false;
                    NewChartConfigurationProperties.SecondaryYAxisLabelFormatObject.IsPercent = false;
                }
                // Rebinds the same series view models so the new combine modes take effect.
                ResetSeries();
            }
            if (e.PropertyName.Equals("DefaultSeriesType"))
            {
                // The current series are kept in oldSeries while Series is set to null; the next
                // read of Series gives a new empty collection, and the old view models are updated
                // below without being put back here.
                var oldSeries = Series;
                Series = null;
                var SeriesTypesWithNoCombineMode = new[]
                {
                        SeriesTypes.Line,
                };
                // Traced: Line with combine mode None becomes Cluster; any type with Cluster, Line
                // included, becomes None because the first flag is then false; all other
                // combinations keep their combine mode.
                var containsSeriesWithNoCombineMode = SeriesTypesWithNoCombineMode.Contains(NewChartConfigurationProperties.DefaultSeriesType) && NewChartConfigurationProperties.DefaultCombineMode == ChartSeriesCombineMode.None;
                var combineModeIsNone = !containsSeriesWithNoCombineMode && NewChartConfigurationProperties.DefaultCombineMode == ChartSeriesCombineMode.Cluster;
                if (containsSeriesWithNoCombineMode)
                {
                    NewChartConfigurationProperties.DefaultCombineMode = ChartSeriesCombineMode.Cluster;
                }
                else if (combineModeIsNone)
                {
                    NewChartConfigurationProperties.DefaultCombineMode = ChartSeriesCombineMode.None;
                }
                // Each previous series view model takes the resolved default combine mode and the
                // new default type.
                foreach (var series in oldSeries)
                {
                    series.CombineMode = NewChartConfigurationProperties.DefaultCombineMode;
                    series.Attributes.Type = NewChartConfigurationProperties.DefaultSeriesType;
                }
                DisplayLayoutResult();
            }
            if (e.PropertyName.Equals("SelectedChartType"))
            {
                // The old inner chart is disposed but the field still holds it, so the following
                // check can still see what kind of chart it was.
                if (_innerChart != null)
                {
                    _innerChart.Dispose();
                }

                // Pie slices key Colors by point id, as PieColorPicker_OnLoaded shows, so
                // per-point colors are cleared whenever the chart switches to a pie or away from
                // one.
                if (_innerChart != null && (NewChartConfigurationProperties.SelectedChartType == ChartTypes.Pie || _innerChart.SpecificChart is RadPieChart))
                {
                    foreach (BoardSeriesViewModel series in Series)
                    {
                        series.Attributes.Colors = new Dictionary<string, string>();
                    }
                }
            }
            // Axis scale changes are pushed to the inner chart directly, without a full redraw.
            if (new[] { "IsPrimaryYAxisLogarithmic", "IsPrimaryYAxisAutorangeEnabled" }.Contains(e.PropertyName)
                    && InnerChart != null)
                InnerChart.UpdatePrimaryYAxis();
            if (new[] { "IsSecondaryYAxisLogarithmic", "IsSecondaryYAxisAutorangeEnabled" }.Contains(e.PropertyName)
                    && InnerChart != null)
                InnerChart.UpdateSecondaryYAxis();
            if (e.PropertyName.Equals("ZoomMode"))
            {
                ResetZoom();
            }
            if (e.PropertyName.Equals("WaterfallMode"))
            {
                DisplayLayoutResult();
            }

            if (e.PropertyName.Equals("SwitchRowColumn"))
            {
                // The flag is set before the redraw; LayoutModified sets the same flag.
                _isLayoutUpdating = true;
                DisplayLayoutResult();
            }

            if (e.PropertyName.Equals("CurrentPalette"))
            {
                // Waterfall series holding a DefaultColor lose only that key; every other series
                // loses all its colors, so the new palette supplies them.
                foreach (var series in Series)
                {
                    if (series.Attributes.Type == SeriesTypes.Waterfall && series.Attributes.Colors.ContainsKey("DefaultColor"))
                    {
                        series.Attributes.Colors.Remove("DefaultColor");
                    }
                    else
                    {
                        series.Attributes.Colors.Clear();
                    }
                }
                DisplayLayoutResult();
            }
            if (e.PropertyName.Equals("MarkerType"))
            {
                // A missing attribute list ends the whole handler here, skipping any later checks
                // for this change.
                if (NewChartConfigurationProperties.SeriesAttributes == null)
                {
                    return;
                }
                // Copies the global marker type onto every series attributes entry before
                // rebinding.
                foreach (var serieAttributes in NewChartConfigurationProperties.SeriesAttributes)
                {
                    serieAttributes.MarkerType = NewChartConfigurationProperties.MarkerType;
                }
                ResetSeries();
            }
            if (e.PropertyName.Equals("ShowAllMarkersValue"))
            {
                if (NewChartConfigurationProperties.SeriesAttributes == null)
                {
                    return;
                }
                foreach (var serieAttributes in NewChartConfigurationProperties.SeriesAttributes)
                {
                    serieAttributes.ShowLabels = NewChartConfigurationProperties.ShowAllMarkersValue;
                }
                ResetSeries();
            }

            // Any property whose name begins with "Markers" rebuilds the inner chart's custom
            // templates.
            if (e.PropertyName.StartsWith("Markers") && InnerChart != null)
            {
                InnerChart.ResetCustomTemplates();
            }

            // Broad match: any name containing "Angle" or "Mode", or containing both "Axis" and
            // "Font", rebuilds the templates, so this also runs for DefaultCombineMode, ZoomMode
            // and WaterfallMode.
            if (e.PropertyName.Contains("Angle") || e.PropertyName.Contains("Mode") ||
                    (e.PropertyName.Contains("Axis") && e.PropertyName.Contains("Font")))
            {
                if (InnerChart != null)
                {
                    InnerChart.ResetCustomTemplates();
                }
            }
            if (e.PropertyName.Equals("PrimaryYAxisLabelFormatObject") || e.PropertyName.Equals("SecondaryYAxisLabelFormatObject"))
            {
                // Pie charts do not use the axis label formats, so marker formatting is only
                // reapplied for other chart types; the series are rebound in both cases.
                if (NewChartConfigurationProperties.SelectedChartType != ChartTypes.Pie)
                {
                    SharedUtils.FormatMarkers(Series.Select(ser => ser.GetModel()), NewChartConfigurationProperties);
                }
                ResetSeries();
            }

        }
        /// <summary>
        /// Private field _isLayoutUpdating.
        /// </summary>
        private bool _isLayoutUpdating;

        /// <summary>
        /// For each waterfall series with a DefaultColor, every per-point color is dropped and only
        /// DefaultColor is kept, e.g. {DefaultColor, p1, p2} becomes {DefaultColor}; series without
        /// that key are untouched.
        /// </summary>
        public void ResetWaterfallColors()
        {
            foreach (var series in Series)
            {
                if (series.Attributes.Type == SeriesTypes.Waterfall && series.Attributes.Colors.ContainsKey("DefaultColor"))
                {
                    var defaultColor = series.Attributes.Colors["DefaultColor"];
                    series.Attributes.Colors.Clear();
                    series.Attributes.Colors["DefaultColor"] = defaultColor;
                }
            }

        }

        public NewChartControl()
        {
            // Assigned before InitializeComponent, while InnerChart is still null, so the setter
            // skips the redraw; the BoardContext subscription added below is removed in Dispose.
            ConfigurationProperties = new NewChartConfigurationProperties();
            InitializeComponent();
            BoardContext.Current.PropertyChanged += BoardCoordinatesDesignerDesignModePropertyChanged;
        }

        private void BoardCoordinatesDesignerDesignModePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsDesignMode")
            {
                CheckDesignMode();
            }
        }

        private void CheckDesignMode()
        {
            // Select editing mode on the ink canvas lets its child elements be selected in design
            // mode; outside design mode the canvas ignores pen input.
            ChartContainer.EditingMode = BoardContext.Current.IsDesignMode ? InkCanvasEditingMode.Select : InkCanvasEditingMode.None;
            // Legend drop-down buttons are shown only in design mode and collapsed otherwise.
            var dropButtons = Legend.ChildrenOfType<RadDropDownButton>();
            if (dropButtons == null)
                return;
            foreach (RadDropDownButton button in dropButtons)
            {
                button.Visibility = BoardContext.Current.IsDesignMode ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public override void ControlEventsInitialization()
        {
            base.ControlEventsInitialization();
            CheckDesignMode();
            // With nothing selected, every visible data point is added to SelectedDataPoints and
            // stays there afterwards; each point's DataItem is treated as a
            // BoardCategoricalDataPoint to read its data view value.
            SelectedValuesFunc = () =>
            {
                if (SelectedDataPoints.Count == 0)
                {
                    SelectedDataPoints.AddRange(InnerChart.GetVisibleDataPoints());
                }
                return SelectedDataPoints.Select(it => (it.DataItem as BoardCategoricalDataPoint).GetDataViewValue() as BoardDataViewValue).ToList();
            };
        }
        /// <summary>
        /// Uses the first added point when a selection was made, otherwise the first removed point,
        /// so an event with no added points is expected to carry at least one removed point.
        /// </summary>
        private static DataPoint TryGetPoint(ChartSelectionChangedEventArgs e)
        {
            // Click or first chart load
            if (e.AddedPoints.Count > 0)
            {
                return e.AddedPoints[0];
            }
            return e.RemovedPoints[0];
        }

        public void ChartSelectionBehavior_OnSelectionChanged(object sender, ChartSelectionChangedEventArgs e)
        {
            // Ignored while ClearSelectedDataPoints or UpdateSelectedPoints change IsSelected, so
            // their own changes do not re-enter this handler.
            if (_isUpdatingView)
                return;
            SelectedByClick = true;
            AutoSelect = false;
            DataPoint selectedPoint = TryGetPoint(e);
            if (selectedPoint == null)
                return;

            if (IsMasterLayout)
            {
                // In a master layout only categorical points act as a master selection.
                if (!(selectedPoint.DataItem is BoardCategoricalDataPoint))
                {
                    return;
                }

                // The point is put in the selection for DoMaster to act on, added again after it,
                // and then UpdateSelectedPoints keeps only entries equal to it and marks it
                // selected; the expander is not updated on this path.
                ClearSelectedDataPoints();
                SelectedDataPoints.Clear();
                SelectedDataPoints.Add(selectedPoint);
                DoMaster();
                SelectedDataPoints.Add(selectedPoint);
                UpdateSelectedPoints(selectedPoint);
                return;
            }
            // Outside master mode each event is first checked as a possible second click of a
            // drilldown double click.
            ManageDrilldownByDoubleClick(selectedPoint);
            // With Ctrl held, the list follows the point's own IsSelected state, adding or
            // removing it without duplicates and leaving other points as they are.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (selectedPoint.IsSelected)
                {
                    if (!SelectedDataPoints.Contains(selectedPoint))
                    {
                        SelectedDataPoints.Add(selectedPoint);
                    }
                }
                else
                {
                    if (SelectedDataPoints.Contains(selectedPoint))
                    {
                        SelectedDataPoints.Remove(selectedPoint);
                    }
                }

            }
            else
            {
                // A plain click keeps only this point: others are deselected and removed, then the
                // point is added if it was not already listed.
                UpdateSelectedPoints(selectedPoint);
                if (!SelectedDataPoints.Contains(selectedPoint))
                {
                    SelectedDataPoints.Add(selectedPoint);
                }
            }
            // Updates the expander buttons from the resulting selection count.
            ManageExpanderStatus();
        }
        /// <summary>
        /// If the chart implementation is of double click,
        /// checks if a drilldown should be done.
        /// Private field _firstClick.
        /// </summary>
        private DateTime? _firstClick = null;
        /// <summary>
        /// Private field _pointToDrill.
        /// </summary>
        private DataPoint _pointToDrill = null;
        /// <summary>
        /// Private field _isUpdatingView.
        /// </summary>
        private bool _isUpdatingView;
        /// <summary>
        /// Two-state check: the first call stores the time and point; the second drills only if it
        /// comes within the system double-click time on the same point, e.g. clicks 300 ms apart
        /// with a 500 ms setting. Either way the state is cleared, so a third click starts a new
        /// pair.
        /// </summary>
        private void ManageDrilldownByDoubleClick(DataPoint point)
        {
            if (NewChartConfigurationProperties.DisableDrillDown)
            {
                return;
            }
            if (!_firstClick.HasValue)
            {
                _firstClick = DateTime.Now;
                _pointToDrill = point;
            }
            else
            {
                TimeSpan? pause = DateTime.Now - _firstClick;

                if (pause.Value.TotalMilliseconds < System.Windows.Forms.SystemInformation.DoubleClickTime && _pointToDrill.Equals(point))
                {
                    // Drilldown works from the selection, so it is narrowed to just the
                    // double-clicked point first.
                    ClearSelectedDataPoints();
                    SelectedDataPoints.Add(_pointToDrill);
                    ManageDrilldown();
                    // The point is deselected and the stored click state is cleared after
                    // drilling.
                    _pointToDrill.IsSelected = false;
                    _pointToDrill = null;
                    _firstClick = null;
                }
                else
                {
                    _firstClick = null;
                    _pointToDrill = null;
                }
            }

        }

        private void ClearSelectedDataPoints()
        {
            // RemoveAll deselects each point in its predicate and removes all of them in one pass;
            // the flag makes the selection handler ignore any callbacks raised by these IsSelected
            // changes.
            _isUpdatingView = true;
            SelectedDataPoints.RemoveAll(delegate(DataPoint point)
            {
                point.IsSelected = false;
                return true;
            });
            _isUpdatingView = false;
        }
        /// <summary>
        /// The layout result of the chart had a bug where you could not redo a selection
        /// after a masterchanged because it delete everything. If you selected for example April sales,
        /// you try to see how it acts in january, it'll still select the april sales,
        /// and the change in master is ignored. Even tough there was a deleting attempt,
        /// thsi is not he root bug, the master bug lies in the OnLayoutresult where it doesn't matter
        /// we're in master, the selection should always be preserved when it's not the same page.
        /// </summary>
        /// <param name="lastPointClicked"></param>
        private void UpdateSelectedPoints(DataPoint lastPointClicked)
        {
            // Keeps only entries equal to the clicked point and marks them selected, deselecting
            // the rest; the point is not added when absent, which the callers do themselves.
            _isUpdatingView = true;

            SelectedDataPoints.RemoveAll(delegate(DataPoint point)
            {
                if (point.Equals(lastPointClicked))
                {
                    point.IsSelected = true;
                    return false;
                }
                else
                {
                    point.IsSelected = false;
                    return true;
                }
            });
            _isUpdatingView = false;
        }

        private void ManageExpanderStatus()
        {
            // Counts map to button states: 0 collapses or shows only reset, 1 shows selection and
            // drilldown, 2 or more show selection without drilldown, which needs a single point.
            switch (SelectedDataPoints.Count)
            {
                case 0:
                    // A cartesian chart whose expander was opened by zooming stays open with the
                    // drilldown and master buttons hidden; otherwise it matches the non-cartesian
                    // branch.
                    if (InnerChart is BoardCartesianChart)
                    {
                        var cartesianChart = (BoardCartesianChart)InnerChart;
                        if (!cartesianChart.ExpanderIsExpandedByZoom)
                        {
                            // Collapses when there are no stored user selections; otherwise leaves
                            // only the reset selection button visible.
                            if (CurrentUserSelections.Count == 0)
                            {
                                AnimatedExpander.Collapse();
                            }
                            else
                            {
                                ResetSelectionButton.Visibility = Visibility.Visible;
                                DrilldownButton.Visibility = Visibility.Collapsed;
                                MasterButton.Visibility = Visibility.Collapsed;
                                SelectionButton.Visibility = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            DrilldownButton.Visibility = Visibility.Collapsed;
                            MasterButton.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        if (CurrentUserSelections.Count == 0)
                        {
                            AnimatedExpander.Collapse();
                        }
                        else
                        {
                            ResetSelectionButton.Visibility = Visibility.Visible;
                            DrilldownButton.Visibility = Visibility.Collapsed;
                            MasterButton.Visibility = Visibility.Collapsed;
                            SelectionButton.Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case 1:
                    // Opens partway only if closed, so a fully expanded panel is not shrunk; the
                    // master button is left as it was.
                    if (!AnimatedExpander.IsExpanded)
                    {
                        AnimatedExpander.PartiallyExpand();
                    }

                    SelectionButton.Visibility = Visibility.Visible;
                    if (CurrentUserSelections.Count > 0)
                    {
                        ResetSelectionButton.Visibility = Visibility.Visible;
                    }
                    // Drilldown is offered only when it is not disabled in the configuration.
                    if (!ConfigurationProperties.DisableDrillDown)
                    {
                        DrilldownButton.Visibility = Visibility.Visible;
                    }
                    break;
                default:
                    // Reached only with two or more points, since a list count cannot be negative.
                    if (SelectedDataPoints.Count > 1)
                    {
                        if (!AnimatedExpander.IsExpanded)
                        {
                            AnimatedExpander.PartiallyExpand();
                        }
                        SelectionButton.Visibility = Visibility.Visible;
                        DrilldownButton.Visibility = Visibility.Collapsed;
                        if (CurrentUserSelections.Count > 0)
                        {
                            ResetSelectionButton.Visibility = Visibility.Visible;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The new size is the current size scaled by the ratios, e.g. width 200 with wratio 1.5
        /// gives 300; an axis counts as changed only when its ratio differs from exactly 1.0.
        /// </summary>
        public override void AdjustInternalRatio(double wratio, double hratio)
        {
            base.AdjustInternalRatio(wratio, hratio);
            Size newSize = new Size(Width * wratio, Height * hratio);
            var previousSize = new Size(Width, Height);
            AdjustInternalSize(newSize, previousSize, wratio != 1.0, hratio != 1.0);
        }

        private void ChartContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only size changes raised by the ink canvas are handled; the event is then marked
            // handled so it goes no further up the tree.
            var canvas = sender as InkCanvas;
            if (canvas == null)
                return;

            AdjustInternalSize(e.NewSize, e.PreviousSize, e.WidthChanged, e.HeightChanged);
            e.Handled = true;
        }

        private void AdjustInternalSize(Size NewSize, Size PreviousSize, bool WidthChanged, bool HeightChanged)
        {
            // Passes the actual sizes of the container's child elements with the new and old sizes
            // to the shared size adjustment, which works on the chart configuration properties.
            BoardToolboxControlsSharedExtension.AdjustInternalSize(NewChartConfigurationProperties, NewSize, PreviousSize, WidthChanged, HeightChanged, ChartContainer.Children.OfType<FrameworkElement>().Select(el => new Size(el.ActualWidth, el.ActualHeight)));
        }

        /// <summary>
        /// Disposes the old chart before the swap; newChart must not be null, because its
        /// SpecificChart zoom is reset right after assignment.
        /// </summary>
        public void SetNewInnerChart(NewBoardBaseInnerChart newChart)
        {
            if (_innerChart != null)
            {
                _innerChart.Dispose();
            }
            InnerChart = newChart;
            InnerChart.SpecificChart.Zoom = new Size(1.0, 1.0);
        }

        private void SwitchSerieComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Walks combo box, legend item, presenter and series view model; any missing link ends
            // the handler quietly.
            var comboBox = sender as RadComboBox;
            if (comboBox == null)
            {
                return;
            }
            var item = comboBox.DataContext as Telerik.Windows.Controls.Legend.LegendItem;
            if (item == null)
            {
                return;
            }
            var presenter = item.Presenter as FrameworkElement;
            if (presenter == null)
            {
                return;
            }
            var datacontext = presenter.DataContext as BoardSeriesViewModel;
            if (datacontext == null)
            {
                return;
            }
            if (e.AddedItems.Count == 0)
            {
                return;
            }
            // The combo box items are expected to be pairs of series type and display text.
            var selectedSerieType = (KeyValuePair<SeriesTypes, String>)e.AddedItems[0];
            // Acts only when one item replaced another, so the first selection made when the combo
            // box loads changes nothing.
            if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
            {
                // Waterfall series are not combined with stacking here, so a stacked mode is reset
                // to None when switching to or from waterfall, and the layout is redrawn.
                if (datacontext.Attributes.Type == SeriesTypes.Waterfall || selectedSerieType.Key == SeriesTypes.Waterfall)
                {
                    if (datacontext.CombineMode == ChartSeriesCombineMode.Stack || datacontext.CombineMode == ChartSeriesCombineMode.Stack100)
                    {
                        datacontext.CombineMode = ChartSeriesCombineMode.None;
                    }
                    DisplayLayoutResult();
                }
                else if (datacontext.Attributes.Colors.Count > 1 && datacontext.Attributes.Colors.ContainsKey("DefaultColor"))
                {
                    datacontext.Attributes.Colors = new Dictionary<string, string>
                    {
                        { "DefaultColor", datacontext.Attributes.Colors["DefaultColor"] }
                    };
                }
                ResetSeries();
            }
        }

        /// <summary>
        /// Setting null and then the same instance raises two changes for Series and FirstSerie, so
        /// bindings rebuild from the same view models; assigning the same reference directly would
        /// hand bindings an unchanged value.
        /// </summary>
        public void ResetSeries()
        {
            var temp = Series;
            Series = null;
            Series = temp;
        }

        private void SwitchCombineModeComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as RadComboBox;
            if (comboBox == null)
            {
                return;
            }
            var item = comboBox.DataContext as Telerik.Windows.Controls.Legend.LegendItem;
            if (item == null)
            {
                return;
            }
            var presenter = item.Presenter as ChartSeries;
            if (presenter == null)
            {
                return;
            }
            var datacontext = presenter.DataContext as BoardSeriesViewModel;
            if (datacontext == null)
            {
                return;
            }

            // With no added item the mode falls back to None; the mode is written to both the
            // chart series, through the dispatch helpers, and the view model.
            var combineMode = e.AddedItems.Count > 0 ? (ChartSeriesCombineMode)(e.AddedItems[0])
                : ChartSeriesCombineMode.None;
            var oldValue = presenter.DispatchGetCombineMode();
            presenter.DispatchSetCombineMode(combineMode);
            datacontext.CombineMode = combineMode;

            // Only a change into Stack100 from another mode adjusts the axis the series sits on to
            // percent labels, autorange and linear scale; leaving Stack100 does not undo these
            // settings.
            if (combineMode == ChartSeriesCombineMode.Stack100 && oldValue != ChartSeriesCombineMode.Stack100)
            {
                if (datacontext.IsOnSecondaryAxis)
                {
                    NewChartConfigurationProperties.SecondaryYAxisLabelFormatObject.IsPercent = true;
                    NewChartConfigurationProperties.IsSecondaryYAxisAutorangeEnabled = true;
                    NewChartConfigurationProperties.IsSecondaryYAxisLogarithmic = false;
                }
                else
                {
                    NewChartConfigurationProperties.PrimaryYAxisLabelFormatObject.IsPercent = true;
                    NewChartConfigurationProperties.IsPrimaryYAxisAutorangeEnabled = true;
                    NewChartConfigurationProperties.IsPrimaryYAxisLogarithmic = false;
                }
            }
        }

        private void Markers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as RadComboBox;
            if (comboBox == null)
            {
                return;
            }
            var item = comboBox.DataContext as Telerik.Windows.Controls.Legend.LegendItem;
            if (item == null)
            {
                return;
            }
            var presenter = item.Presenter as PointTemplateSeries;
            if (presenter == null)
            {
                return;
            }
            //forcing template selector change
            var selector = presenter.PointTemplateSelector;
            presenter.PointTemplateSelector = null;
            presenter.PointTemplateSelector = selector;
        }

        private void Axis_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            var comboBox = sender as RadComboBox;
            // A selection that was cleared, leaving SelectedValue null, is ignored.
            if (comboBox == null || comboBox.SelectedValue == null)
            {
                return;
            }
            var item = comboBox.DataContext as Telerik.Windows.Controls.Legend.LegendItem;
            if (item == null)
            {
                return;
            }

            var presenter = item.Presenter as CartesianSeries;
            if (presenter == null)
            {
                return;
            }
            var datacontext = presenter.DataContext as BoardSeriesViewModel;
            if (datacontext == null)
            {
                return;
            }
            // Secondary axes exist only for cartesian charts, so any other inner chart ends the
            // handler.
            var innerChart = InnerChart as BoardCartesianChart;
            if (innerChart == null)
            {
                return;
            }

            // Choosing Secondary assigns the series to the secondary axis through the chart's axis
            // loader; any other choice clears the view model's axis references.
            datacontext.IsOnSecondaryAxis = ((PriorityEnum)(comboBox.SelectedValue)) == PriorityEnum.Secondary;
            if (datacontext.IsOnSecondaryAxis)
            {
                innerChart.AxesLoader.AssignSeriesToSecondaryAxis(datacontext);
            }
            else
            {
                datacontext.HorizontalAxis = null;
                datacontext.VerticalAxis = null;
            }

            // A soft redraw is enough here, as against the hard redraw used for configuration and
            // block changes.
            InnerChart.SoftForceRedraw();
        }

        private void ChartContainer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Swallows Delete inside the chart container so the ink canvas, which removes its
            // selected elements on Delete, leaves the chart elements in place.
            if (e.Key == Key.Delete)
                e.Handled = true;
        }

        public override string GetObjectFriendlyName
        {
            get
            {
                // Fixed, unlocalized name.
                return "Chart";
            }
        }

        public override void PrepareForPinboard()
        {
            base.PrepareForPinboard();
            // The toolbar is hidden while pinning and restored to shown by AfterPinboard, whatever
            // its state was before.
            ShowToolbar = false;
        }

        public override void AfterPinboard()
        {
            ShowToolbar = true;
        }

        private Func<BoardCategoricalDataPoint, string> _tooltipHeaderFunc;

        private string GetTooltipHeaderWithoutGroupCode(string originalString)
        {
            // Returns null when the converter does not return a string.
            return (_removeGroupConverter.Convert(originalString, typeof(TextBlock), null, null) as string);
        }

        private Func<BoardSharedStructures.IBoardDataViewValue, string> _tooltipFunc;


        private void TryToSetSelectedBlock()
        {
            // Writes the field directly, bypassing the property setter, so no redraw, no
            // notification and no change to the id happen; an empty id resolves to null.
            _selectedValueBlock = _selectedValueBlockId == Guid.Empty ? null : Layout.CoreLayout.GetBlockByID(_selectedValueBlockId);
        }

        /// <summary>
        /// Private field _alerts.
        /// </summary>
        private List<Tuple<Brush, double, double>> _alerts;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Tuple<Brush, double, double>> Alerts
        {
            get { return _alerts; }
            set
            {
                _alerts = value;
                NotifyPropertyChanged("Alerts");
            }
        }

        /// <summary>
        /// Takes the first size source where both dimensions are positive: actual size, then Width
        /// and Height, then desired size, otherwise 800 by 600. Auto-sized elements have NaN Width
        /// and Height, which fail the &gt; 0 tests and fall through. Odd values are raised by one;
        /// even actual and desired values are lowered by one, e.g. 301 gives 302 and 300 gives 299,
        /// while an even explicit Width such as 300 stays 300.
        /// </summary>
        private Size CalculateSize(FrameworkElement element)
        {
            //if the control is not unloaded these sizes are the original from each serie
            if (element.ActualHeight > 0 && element.ActualWidth > 0)
                return new Size(IsOdd(element.ActualWidth) ? element.ActualWidth + 1 : element.ActualWidth - 1,
                    IsOdd(element.ActualHeight) ? element.ActualHeight + 1 : element.ActualHeight - 1);

            //if the control if unloaded these are the sizes after calculated but if cleared on unload you get this sizes.
            //if there are non with valid height or width let's try this that are the default sizes on regular user ui
            if (element.Height > 0 && element.Width > 0)
                return new Size(IsOdd(element.Width) ? element.Width + 1 : element.Width - 1 + 1,
                    IsOdd(element.Height) ? element.Height + 1 : element.Height - 1 + 1);

            if (element.DesiredSize.Height > 0 && element.DesiredSize.Width > 0)
                return new Size(IsOdd(element.DesiredSize.Width) ? element.DesiredSize.Width + 1 : element.DesiredSize.Width - 1,
                    IsOdd(element.DesiredSize.Height) ? element.DesiredSize.Height + 1 : element.DesiredSize.Height - 1);

            //default
            return new Size(800, 600);
        }

        /// <summary>
        /// Rounds first using the default to-even midpoint rule, so 2.5 rounds to 2 and counts as
        /// even, while 3.4 rounds to 3 and counts as odd; for negative values, -3 % 2 gives -1,
        /// which also counts as odd.
        /// </summary>
        public static bool IsOdd(double value) => (Math.Round(value) % 2) != 0;

        /// <summary>
        /// Instance field initializers cannot refer to this, so each deferred step receives the
        /// control as a parameter instead.
        /// </summary>
        private delegate void InvokeAction(NewChartControl ctrl);

        /// <summary>
        /// First step: measures and arranges the whole control at its calculated size, then queues
        /// the inner chart step at ContextIdle so it runs after pending layout and render work.
        /// </summary>
        private readonly NewChartControl.InvokeAction actionArrangeMainCtrl =
            (NewChartControl ctrl) =>
            {
                var mySize = ctrl.CalculateSize(ctrl);
                ctrl.Measure(mySize);
                ctrl.Arrange(new Rect(0, 0, mySize.Width, mySize.Height));
                ctrl.UpdateLayout();

                ctrl.Dispatcher.BeginInvoke(ctrl.actionArrangeInnerChart,
                                        DispatcherPriority.ContextIdle,
                                        ctrl);
            };

        /// <summary>
        /// Second step: does the same for the inner chart, then queues the final step; with no
        /// inner chart the layout is flagged rendered at once.
        /// </summary>
        private readonly NewChartControl.InvokeAction actionArrangeInnerChart =

            (NewChartControl ctrl) =>
            {
                if (ctrl.InnerChart != null)
                {
                    var mySize = ctrl.CalculateSize(ctrl.InnerChart);
                    ctrl.InnerChart.Measure(mySize);
                    ctrl.InnerChart.Arrange(new Rect(0, 0, mySize.Width, mySize.Height));
                    ctrl.UpdateLayout();

                    ctrl.Dispatcher.BeginInvoke(ctrl.actionSetLayoutRendered,
                                            DispatcherPriority.ContextIdle,
                                            ctrl);
                }
                else ctrl.IsLayoutRendered = true;
            };

        /// <summary>
        /// Last step of the chain, run at ContextIdle after the inner chart has been arranged.
        /// </summary>
        private readonly NewChartControl.InvokeAction actionSetLayoutRendered =

            (NewChartControl ctrl) =>
            {
                ctrl.IsLayoutRendered = true;
            };

        /// <summary>
        /// IsLayoutRendered is cleared before the draw. It is set at once for an on-screen chart.
        /// When printing or with no inner chart, it is set only at the end of the deferred arrange
        /// chain. An exception from the draw is reported as a failed layout, and the wait cursor is
        /// always reset in the finally block.
        /// </summary>
        public override void LayoutResult()
        {
            MouseManager.SetWait();
            IsRenderFailedMessage = string.Empty;
            IsLayoutRendered = false;
            try
            {
                DisplayLayoutResult();
                // Removing before adding keeps exactly one subscription however many times
                // LayoutResult runs.
                Dispatcher.UnhandledException -= Dispatcher_UnhandledException;
                Dispatcher.UnhandledException += Dispatcher_UnhandledException;
                // An on-screen chart counts as rendered right after the draw; printing or a
                // missing inner chart goes through the deferred measure and arrange chain instead.
                if (InnerChart != null && !IsPrinting)
                {
                    IsLayoutRendered = true;
                }
                else
                {
                    Dispatcher.BeginInvoke(actionArrangeMainCtrl, DispatcherPriority.ContextIdle, this);
                }

                UpdateLayout();
            }
            catch (Exception ex)
            {
                // The message is stored before the failure is reported, so handlers of the failure
                // can read it.
                IsRenderFailedMessage = ex.Message;
                LayoutFailedReceived();
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }

        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Ensures the rendered flag ends up true even when a dispatcher callback, such as a
            // step of the arrange chain, throws; e.Handled is left unchanged.
            if (!IsLayoutRendered)
                IsLayoutRendered = true;
        }

        public bool IsSingleBlockView
        {
            get
            {
                return NewChartLayout.SingleBlockView;
            }
        }

        public override void LayoutModified()
        {
            base.LayoutModified();
            // Marks that a layout update is in progress after the base handling, the same flag
            // SwitchRowColumn sets.
            _isLayoutUpdating = true;
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override BoardSharedStructures.Layout GetDefaultLayout()
        {
            // The default layout uses the owner screen's default database, or null when the
            // control has no owner screen.
            return new NewChartLayout(OwnerScreenObj == null ? null : OwnerScreenObj.DefaultDatabase);
        }

        protected override void SetUpLayoutWindow(BoardLayoutConfigurator.LayoutWindow lw)
        {
            lw.OptionsTabContent = new NewChartLayoutOptions();
        }

        public override CoreLayout GetLayoutForSilverlightLayoutExecution()
        {
            return GetLayoutToAddToLayoutProxy();
        }

        public override void Dispose()
        {
            // Removes both handlers subscribed by the constructor and LayoutResult, disposes the
            // inner chart and drops the reference, then disposes the drop overlay.
            base.Dispose();
            BoardContext.Current.PropertyChanged -= BoardCoordinatesDesignerDesignModePropertyChanged;
            Dispatcher.UnhandledException -= Dispatcher_UnhandledException;
            if (_innerChart != null)
            {
                _innerChart.Dispose();
            }
            _innerChart = null;
            dropOverlay.Dispose();
        }

        public NewChartLayout NewChartLayout
        {
            // Direct cast, so it throws when Layout is another layout type; Title and other
            // members call it without checking.
            get { return (NewChartLayout)(Layout); }
        }

        private void PieColorPicker_OnLoaded(object sender, RoutedEventArgs e)
        {
            var colorPicker = (RadColorPicker)sender;
            if (colorPicker == null)
            {
                return;
            }
            // Unsubscribes on the first load, so the bindings below are made once for each picker.
            colorPicker.Loaded -= PieColorPicker_OnLoaded;
            var legendItem = (Telerik.Windows.Controls.Legend.LegendItem)colorPicker.DataContext;
            // Only a pie's legend item stands for a data point; a series item is left alone.
            var pieDataPoint = legendItem.Presenter as PieDataPoint;
            if (pieDataPoint == null)
            {
                return;
            }
            var pieSeries = (PieSeries)pieDataPoint.Presenter;
            var chartControl = pieSeries.Chart.DataContext as NewChartControl;
            if (chartControl == null)
            {
                return;
            }
            var categoricalPoint = (BoardCategoricalDataPoint)pieDataPoint.DataItem;
            // The slice's series view model is reached through the pie series presenter's data
            // context.
            var seriesViewModel = (BoardSeriesViewModel)((FrameworkElement)pieDataPoint.Parent.Presenter).DataContext;
            // The existing color binding is cleared before being replaced with one bound to this
            // slice's entry.
            BindingOperations.ClearBinding(colorPicker, RadColorPicker.SelectedColorProperty);
            // The point id comes from the inverse function when rows and columns are switched, so
            // the color key matches the way the series were built.
            var pointId = chartControl.NewChartConfigurationProperties.SwitchRowColumn
                ? SeriesFactoriesCreation.GetPointIdFromDataviewValueInverse(categoricalPoint)
                : SeriesFactoriesCreation.GetPointIdFromDataviewValue(categoricalPoint);
            BindingOperations.SetBinding(colorPicker, RadColorPicker.SelectedColorProperty,
                new Binding("Colors[" + pointId + "]") { Source = seriesViewModel, Mode = BindingMode.TwoWay });
            // Both the color picker and its text box bind two-way to the same Colors entry; the
            // text box updates the source on every change and rejects values that fail the hex
            // check.
            var textBinding = new Binding("Colors[" + pointId + "]")
            {
                Source = seriesViewModel,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            textBinding.ValidationRules.Add(new StringIsHexValidationRule());
            var colorTextBox = colorPicker.FindName("SelectedColorTextBox") as TextBox;
            if (colorTextBox == null)
            {
                return;
            }
            BindingOperations.SetBinding(colorTextBox, TextBox.TextProperty, textBinding);
        }

        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen screen)
        {
            // The selected block id is copied into the transit object before the layout is
            // executed and the control added through the shared helper.
            var transitNewChart = new TransitNewChart(this, masterObjectGuid)
            {
                SelectedValueBlockId = SelectedValueBlockId
            };
            ExecuteLayoutAndAddSilverlightControl(transitNewChart, targetList, layoutResults, ExecuteLayoutCallback);
            var newChartLayout = Layout as NewChartLayout;
            // Block settings are copied only when the layout is a NewChartLayout; otherwise the
            // transit object keeps its defaults.
            if (newChartLayout != null)
            {
                transitNewChart.ValueBlocksIds = newChartLayout.ValueBlocksIds;
                transitNewChart.ColorBlockId = newChartLayout.ColorBlockId;
                transitNewChart.IsSingleBlockView = newChartLayout.SingleBlockView;
                transitNewChart.CustomSeriesAttributesBlockIds = newChartLayout.CustomSeriesAttributesBlockIds;
            }
            // The block is resolved before Title is read, because in single-block view Title uses
            // SelectedValueBlock.
            TryToSetSelectedBlock();
            transitNewChart.ChartConfigurationProperties.Title = Title;
            // Fills the transit object's data table from the current layout and result, using the
            // last layout analysis and the merged master filters.
            DataTableUtils.FillDataTable(transitNewChart, Layout, Result, new DataViewConfigurationProperties(), null, true,
                GetLastLayoutAnalysis(clientFilters), false, clientFilters, MergeATOandMasterForSilverlight());
            return transitNewChart;
        }
    }
}
