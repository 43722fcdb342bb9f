/*
 * Hosts a WPF chart that draws a layout's result as series, markers, caption and legend, and turns
 * it into transit objects or PNG snapshots for the Silverlight and mobile clients.
 * DisplayLayoutResult is the central rebuild: it clears the series, fills them through
 * ChartSeriesMapper, builds markers, raises the caption change and forces the legend to generate.
 * Configuration changes, theme changes and the mobile and Silverlight export paths all come back
 * to that rebuild. Mouse handlers share the control's state for Alt-drag 3D rotation, drill-down
 * clicks and a drag-rectangle selection along the X axis. Bindings and event hooks are set up once
 * in ControlEventsInitialization and OnInitialized, and Dispose removes the chart event hooks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Windows.Markup;
using System.Xml.Serialization;
using BoardUtilities;

using BoardSharedStructures;
using Infragistics.Windows.Chart;
using BoardServerInterface;

using BoardClientLibrary;
using System.Windows.Input;
using BoardBaseClasses;
using BoardSilverlightSharedStructures;

namespace BoardToolbox.Controls
{
    public partial class ChartControl : BaseChartControl, ISilverlightControlProvider, IMobileControlProvider, IImageGenerator, INotAdjustAspectRatio, ISelectingControl, IDrillableControl, IBoardChartControl, IAddinToolboxControl
    {
        #region Member Variables

        /// <summary>
        /// Set once a drag selection has produced entries and cleared by the reset button;
        /// ResetSelectionButtonVisibility reads it.
        /// </summary>
        private Boolean selectButtonPressed = false;
        /// <summary>
        /// Backing list for FormattingObject. The getter clears and refills it on every read.
        /// </summary>
        private List<FormattingObject> _formattingObject;
        /// <summary>
        /// Cached wrapper returned by SeriesType. The getter reuses it and overwrites its
        /// BoardChartType each time.
        /// </summary>
        private BoardChartTypeGrouped _seriesType = null;
        /// <summary>
        /// Built lazily on first read of RibbonConfigurationControls and then reused.
        /// </summary>
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        /// <summary>
        /// Built lazily on first read of WindowConfigurationControls and then reused.
        /// </summary>
        private BoardConfigurationControlCollection _windowConfigurationControls;

        /// <summary>
        /// Represents the X axis thetha
        /// </summary>
        private double xTheta = 0;

        /// <summary>
        /// Represents the Y axis thetha
        /// </summary>
        private double yTheta = 0;

        /// <summary>
        /// Boolean flag, at True when the Layout is assigned
        /// </summary>
        private bool m_LayoutRenderedInChart = false;

        /// <summary>
        /// Boolean flag, at True when the layout in legend
        /// </summary>
        private bool m_LegendGenerated = false;

        /// <summary>
        /// Reset to zero by FillChart and passed by ref to ChartSeriesMapper.ParseLayoutResponse,
        /// which can update it. AxisXCharCounter exposes the value.
        /// </summary>
        private int _axisXCharCounter = 0;

        /// <summary>
        /// Registered with no metadata, so its default value is null.
        /// </summary>
        public static DependencyProperty MarkerFontFamilyProperty = DependencyProperty.Register("MarkerFontFamily", typeof(FontFamily), typeof(ChartControl));

        #endregion

        #region IBoardToolboxControl Members
        /// <summary>
        /// Builds the Silverlight transit chart. It runs the layout, fills the data table, rebuilds
        /// the WPF chart, then copies each WPF series into a TransitChartSeries with a theme colour
        /// picked by the series' position.
        /// </summary>
        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen screen)
        {
            // Registers the layout through the callback before the data table is filled from
            // Layout and Result.
            TransitChart silverlightControl = new TransitChart(this, masterObjectGuid);
            ExecuteLayoutAndAddSilverlightControl(silverlightControl, targetList, layoutResults, ExecuteLayoutCallback);
            DataTableUtils.FillDataTable(silverlightControl, Layout, Result, new DataViewConfigurationProperties(), null, true, GetLastLayoutAnalysis(clientFilters), false, clientFilters, MergeATOandMasterForSilverlight());
            // Rebuilds the WPF series from the current result, so the loop below copies up-to-date
            // series.
            if (Layout != null)
                DisplayLayoutResult();
            silverlightControl.DataSeries = new List<TransitChartSeries>();
            // Alert colouring is switched on as soon as the chart layout has at least one alert
            // block.
            if (Layout != null)
                silverlightControl.ChartConfigurationProperties.AlertBasedSeriesColor = !(Layout as ChartLayout).ChartAlertBlocks.Count.Equals(0);
            // The palette is sized to the series count, so colors[i] lines up with the i-th series
            // in the loop.
            Color[] colors = ChartThemeUtils.GetColors(this.ChartConfigurationProperties.ChartTheme, ChartElement.Series.Count);
            int i = 0;
            TransitChartSeries trChSeries;
            foreach (Series s in ChartElement.Series)
            {
                trChSeries = new TransitChartSeries(s, this.ChartConfigurationProperties, colors[i], this.ChartConfigurationProperties.ChartTheme);
                // Data points take their series' colour only when the configuration asks for
                // marker colours to follow the series and alert colouring is off; otherwise they
                // keep what TransitChartSeries gave them.
                if (silverlightControl.ChartConfigurationProperties.MarkerColorBasedOnSeriesColor && !silverlightControl.ChartConfigurationProperties.AlertBasedSeriesColor)
                    foreach (TransitChartDataPoint trDataPoint in trChSeries.DataPoints)
                    {
                        if (colors != null)
                            trDataPoint.BackColor = new SolidColorBrush(colors[i]).ToString();
                    }
                // Advances the palette index in step with the series enumeration. Example: with
                // three series, indexes 0, 1 and 2 are used.
                i++;
                silverlightControl.DataSeries.Add(trChSeries);
            }
            return silverlightControl;
        }
        /// <summary>
        /// Renders the chart as a PNG into imageFolderPath and wraps the result as a mobile image
        /// that points to the remote folder and the drill screen of the layout.
        /// </summary>
        public BoardMobileControl RenderMobileControl(ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Screen scr, string imageFolderPath, string remoteImageFolderPath, bool forceColors)
        {
            // No target list, no master object and no data-table fill. Only the image is produced.
            TransitImageControl sltrWpfCtrl = RenderControl(null, clientFilters, layoutResults, ExecuteLayoutCallback, Guid.Empty, imageFolderPath, false, new List<int>(), true);
            return new BoardMobileImage(sltrWpfCtrl, remoteImageFolderPath, Utils.GetDrillScreen(Layout));
        }
        /// <summary>
        /// Same snapshot path as RenderMobileControl, but it takes the filters from the result
        /// itself and writes into the mobile cache folder from the server settings.
        /// </summary>
        public TransitImageControl RenderImageForiOS(BoardLayoutDirectProxyResult layoutResults)
        {
            return RenderControl(null, layoutResults.clientFilters, layoutResults, null, Guid.Empty, SilverlightServerSettings.Default.GetMobileCachePath(), false, new List<int>(), true);
        }

        /// <summary>
        /// Produces a PNG snapshot of the control. It swaps an image background for white, runs the
        /// layout, enters print mode, sizes the control when no size is set, rebuilds the chart,
        /// saves the bitmap, then leaves print mode and puts the original background back.
        /// </summary>
        private TransitImageControl RenderControl(
            List<TransitToolboxControl> targetList,
            ClientFilters clientFilters,
            BoardLayoutDirectProxyResult layoutResults,
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid,
            string ImageFolderPath,
            bool fillDataTable,
            List<int> ATOtuners,
            bool generatePreview
            )
        {
            // Holds the original background only when it is an ImageBrush. The null test at the
            // end decides whether anything is restored.
            Brush bkpBrush = null;
            if (this.ConfigurationProperties.Background != null)
            {
                if (this.ConfigurationProperties.Background is ImageBrush)
                {
                    bkpBrush = this.ConfigurationProperties.Background;
                    this.ConfigurationProperties.Background = new SolidColorBrush(Colors.White);
                }
            }

            TransitImageControl sltrWpfCtrl = new TransitImageControl(this, masterObjectGuid);
            // Runs or registers the layout before anything reads Layout or Result.
            ExecuteLayoutAndAddSilverlightControl(sltrWpfCtrl, targetList, layoutResults, ExecuteLayoutCallback);
            if (fillDataTable)
            {
                DataTableUtils.FillDataTable(sltrWpfCtrl, Layout, Result, null, null, false, null, false, clientFilters, ATOtuners);
            }

            // The drop shadow is turned off and print mode is entered before measuring, so the
            // snapshot is taken without them.
            this.DeactivateDropShadow();
            PrepareForPrinting();
            // A NaN or non-positive size means the control has no fixed size. Measuring with
            // infinite space lets DesiredSize report the natural size, and the larger of the
            // actual and desired size is kept. Example: actual 0 and desired 320 gives a width of
            // 320. The transit control gets the same size.
            if (double.IsNaN(this.Width) || double.IsNaN(this.Height) || this.Width <= 0 || this.Height <= 0)
            {
                this.Measure(new System.Windows.Size(Double.PositiveInfinity, Double.PositiveInfinity));
                this.Width = Math.Max(this.ActualWidth, this.DesiredSize.Width);
                this.Height = Math.Max(this.ActualHeight, this.DesiredSize.Height);
                sltrWpfCtrl.Width = this.Width;
                sltrWpfCtrl.Height = this.Height;
            }
            if (this.Layout != null)
                DisplayLayoutResult();
            // Forces a layout pass so the rebuilt series are arranged before the bitmap is
            // captured.
            this.UpdateLayout();

            try
            {
                // Measures the chart and reads its non-public DefaultChart property through
                // reflection, discarding the value. Any exception from this step is swallowed so
                // the snapshot still runs.
                ChartElement.Measure(new System.Windows.Size(Double.PositiveInfinity, Double.PositiveInfinity));
                var property = ChartElement.GetType().GetProperty("DefaultChart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                property.GetValue(ChartElement, null);
            }
            catch { }

            // The file name joins the folder, the "mob-" prefix and the transit control's ImageID,
            // so the mobile side can find the image by that ID.
            Utils.SaveBitmapImageSnapshot(this, (int)this.Width, (int)this.Height, ImageFolderPath + "\\mob-" + sltrWpfCtrl.ImageID + ".png");
            BoardClientUtils.GetRelativePosition(ChartElement, this, new System.Windows.Point(0, 0));
            // Pairs with the PrepareForPrinting call above and leaves print mode.
            PrintingCompleted();
            if (bkpBrush != null)
                this.ConfigurationProperties.Background = bkpBrush;
            return sltrWpfCtrl;
        }

        /// <summary>
        /// Typed view of ConfigurationProperties. It is null if the stored object is not a
        /// ChartConfigurationProperties.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartConfigurationProperties ChartConfigurationProperties
        {
            get
            {
                return this.ConfigurationProperties as ChartConfigurationProperties;
            }
            set
            {
                this.ConfigurationProperties = value;
            }
        }

        /// <summary>
        /// Feeds the placeholder image's visibility binding set up in
        /// CreateLegendVisibilityBinding. DisplayLayoutResult and PrepareForPrinting set it to
        /// true.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool LayoutRenderedInChart
        {
            get
            {
                return m_LayoutRenderedInChart;
            }

            set
            {
                m_LayoutRenderedInChart = value;

                NotifyPropertyChanged("LayoutRenderedInChart");
            }
        }

        /// <summary>
        /// Returns the five formattable element names: Caption, Legend, Marker, AxisX and AxisY. A
        /// list assigned through the setter is cleared and refilled on the next read.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<FormattingObject> FormattingObject
        {

            get
            {
                if (_formattingObject == null)
                    _formattingObject = new List<FormattingObject>();
                _formattingObject.Clear();
                _formattingObject.Add(new FormattingObject("Caption"));                    
                _formattingObject.Add(new FormattingObject("Legend"));                    
                _formattingObject.Add(new FormattingObject("Marker"));                    
                _formattingObject.Add(new FormattingObject("AxisX"));                    
                _formattingObject.Add(new FormattingObject("AxisY"));                    

                return _formattingObject;
            }

            set
            {
                _formattingObject = value;
            }
        }

        /// <summary>
        /// Chart-specific ribbon panels come first and the base class panels are appended after
        /// them, once, on first access.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    _ribbonConfigurationControls.Add(new ChartCaptionLegendConfiguration());
                    _ribbonConfigurationControls.Add(new ChartStyleConfiguration());
                    _ribbonConfigurationControls.Add(new ChartAxesConfiguration());
                    _ribbonConfigurationControls.Add(new ChartValuesConfiguration());
                    _ribbonConfigurationControls.Add(new ChartMarkersConfiguration());
                    _ribbonConfigurationControls.Add(new FontConfiguration());
                    _ribbonConfigurationControls.Add(new MasterLayoutConfigurationControl());
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }

                return _ribbonConfigurationControls;
            }
        }

        /// <summary>
        /// Same as the ribbon set plus four extended panels for axes, axis assignment, series and
        /// margins, followed by the base class window panels.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls == null)
                {
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    _windowConfigurationControls.Add(new ChartCaptionLegendConfiguration());
                    _windowConfigurationControls.Add(new ChartStyleConfiguration());
                    _windowConfigurationControls.Add(new ChartAxesConfiguration());
                    _windowConfigurationControls.Add(new ChartValuesConfiguration());
                    _windowConfigurationControls.Add(new ChartMarkersConfiguration());
                    _windowConfigurationControls.Add(new FontConfiguration());
                    _windowConfigurationControls.Add(new MasterLayoutConfigurationControl());
                    _windowConfigurationControls.Add(new ChartExtendedAxesConfiguration());
                    _windowConfigurationControls.Add(new ChartExtendedAxesAssignment());
                    _windowConfigurationControls.Add(new ChartExtendedSeriesConfiguration());
                    _windowConfigurationControls.Add(new ChartExtendedMarginConfiguration());
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }

                return _windowConfigurationControls;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Setting it raises change notification for both this property and
        /// ChartConfigurationProperties, because the typed property reads the same object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
                return base.ConfigurationProperties;
            }
            set
            {
                base.ConfigurationProperties = value;
                NotifyPropertyChanged("ConfigurationProperties");
                NotifyPropertyChanged("ChartConfigurationProperties");
            }
        }

        /// <summary>
        /// Creates the binding between the Legend Visibility and the configuration properties
        /// </summary>
        private void CreateLegendVisibilityBinding()
        {
            //Legend Visibility is a multibinding, controlled by two properties in the configuration
            MultiBinding legendVisBinding = new MultiBinding();

            // This binding has no Path, so the converter receives the whole configuration object
            // as its first value, then IsLegendVisible and LegendPosition.
            legendVisBinding.Bindings.Add(new Binding() { Source = ConfigurationProperties });
            legendVisBinding.Bindings.Add(new Binding() { Source = ConfigurationProperties, Path = new PropertyPath("IsLegendVisible") });
            legendVisBinding.Bindings.Add(new Binding() { Source = ConfigurationProperties, Path = new PropertyPath("LegendPosition") });

            legendVisBinding.Converter = new InternalLegendPositionVisibilityConverter();

            ChartElement.Legend.SetBinding(Infragistics.Windows.Chart.Legend.VisibleProperty, legendVisBinding);

            //Watermark Visibility is a multibinding too
            MultiBinding watermarkVisBinding = new MultiBinding();

            // The placeholder image depends on whether a layout has been rendered, on the global
            // design mode, and on the Layout itself.
            watermarkVisBinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("LayoutRenderedInChart") });
            watermarkVisBinding.Bindings.Add(new Binding() { Source = BoardContext.Current, Path = new PropertyPath("IsDesignMode") });
            watermarkVisBinding.Bindings.Add(new Binding() { Source = this, Path = new PropertyPath("Layout") });

            watermarkVisBinding.Converter = new WatermarkVisibilityConverter();

            placeholderImage.SetBinding(UIElement.VisibilityProperty, watermarkVisBinding);

            //Caption Binding
            Binding ChartCaptionBinding = new Binding() { Source = this, Path = new PropertyPath("ChartCaption"), Mode = BindingMode.OneWay };
            // One-way from ChartCaption. ReloadCaption and the other
            // NotifyPropertyChanged("ChartCaption") calls push a new text into the chart caption.
            ChartElement.Caption.SetBinding(Infragistics.Windows.Chart.Caption.TextProperty, ChartCaptionBinding);
        }

        /// <summary>
        /// Converts between the chart library's ChartType and BoardChartTypeEnum, naming by name
        /// and including the stacked and 100% stacked variants.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public BoardChartTypeGrouped SeriesType
        {
            get
            {
                if (_seriesType == null)
                    _seriesType = new BoardChartTypeGrouped();

                // A ChartType not listed here leaves the cached wrapper with whatever type it held
                // before.
                switch (this.ChartConfigurationProperties.ChartType)
                {
                    case ChartType.Area:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Area;
                        break;
                    case ChartType.Bar:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Bar;
                        break;
                    case ChartType.Column:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Column;
                        break;
                    case ChartType.Cylinder:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Cylinder;
                        break;
                    case ChartType.CylinderBar:
                        _seriesType.BoardChartType = BoardChartTypeEnum.CylinderBar;
                        break;
                    case ChartType.Doughnut:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Doughnut;
                        break;
                    case ChartType.Line:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Line;
                        break;
                    case ChartType.Pie:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Pie;
                        break;
                    case ChartType.Point:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Point;
                        break;
                    case ChartType.Scatter:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Scatter;
                        break;
                    case ChartType.Stacked100Area:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Areastacked100;
                        break;
                    case ChartType.Stacked100Bar:
                        _seriesType.BoardChartType = BoardChartTypeEnum.BarStacked100;
                        break;
                    case ChartType.Stacked100Column:
                        _seriesType.BoardChartType = BoardChartTypeEnum.ColumnStacked100;
                        break;
                    case ChartType.Stacked100Cylinder:
                        _seriesType.BoardChartType = BoardChartTypeEnum.CylinderStacked100;
                        break;
                    case ChartType.Stacked100CylinderBar:
                        _seriesType.BoardChartType = BoardChartTypeEnum.CylinderBarStacked100;
                        break;
                    case ChartType.StackedArea:
                        _seriesType.BoardChartType = BoardChartTypeEnum.Areastacked;
                        break;
                    case ChartType.StackedBar:
                        _seriesType.BoardChartType = BoardChartTypeEnum.BarStacked;
                        break;
                    case ChartType.StackedColumn:
                        _seriesType.BoardChartType = BoardChartTypeEnum.ColumnStacked;
                        break;
                    case ChartType.StackedCylinder:
                        _seriesType.BoardChartType = BoardChartTypeEnum.CylinderStacked;
                        break;
                    case ChartType.StackedCylinderBar:
                        _seriesType.BoardChartType = BoardChartTypeEnum.CylinderBarStacked;
                        break;
                }

                return _seriesType;
            }

            set
            {
                // The switch sets the global chart type. ConfigurationPropertiesPropertyChanged
                // can then push it onto every series when the configuration raises a ChartType
                // change.
                switch (value.BoardChartType)
                {
                    case BoardChartTypeEnum.Area:
                        this.ChartConfigurationProperties.ChartType = ChartType.Area;
                        break;
                    case BoardChartTypeEnum.Bar:
                        this.ChartConfigurationProperties.ChartType = ChartType.Bar;
                        break;
                    case BoardChartTypeEnum.Column:
                        this.ChartConfigurationProperties.ChartType = ChartType.Column;
                        break;
                    case BoardChartTypeEnum.Cylinder:
                        this.ChartConfigurationProperties.ChartType = ChartType.Cylinder;
                        break;
                    case BoardChartTypeEnum.CylinderBar:
                        this.ChartConfigurationProperties.ChartType = ChartType.CylinderBar;
                        break;
                    case BoardChartTypeEnum.Doughnut:
                        this.ChartConfigurationProperties.ChartType = ChartType.Doughnut;
                        break;
                    case BoardChartTypeEnum.Line:
                        this.ChartConfigurationProperties.ChartType = ChartType.Line;
                        break;
                    case BoardChartTypeEnum.Pie:
                        this.ChartConfigurationProperties.ChartType = ChartType.Pie;
                        break;
                    case BoardChartTypeEnum.Point:
                        this.ChartConfigurationProperties.ChartType = ChartType.Point;
                        break;
                    case BoardChartTypeEnum.Scatter:
                        this.ChartConfigurationProperties.ChartType = ChartType.Scatter;
                        break;
                    case BoardChartTypeEnum.Areastacked100:
                        this.ChartConfigurationProperties.ChartType = ChartType.Stacked100Area;
                        break;
                    case BoardChartTypeEnum.BarStacked100:
                        this.ChartConfigurationProperties.ChartType = ChartType.Stacked100Bar;
                        break;
                    case BoardChartTypeEnum.ColumnStacked100:
                        this.ChartConfigurationProperties.ChartType = ChartType.Stacked100Column;
                        break;
                    case BoardChartTypeEnum.CylinderStacked100:
                        this.ChartConfigurationProperties.ChartType = ChartType.Stacked100Cylinder;
                        break;
                    case BoardChartTypeEnum.CylinderBarStacked100:
                        this.ChartConfigurationProperties.ChartType = ChartType.Stacked100CylinderBar;
                        break;
                    case BoardChartTypeEnum.Areastacked:
                        this.ChartConfigurationProperties.ChartType = ChartType.StackedArea;
                        break;
                    case BoardChartTypeEnum.BarStacked:
                        this.ChartConfigurationProperties.ChartType = ChartType.StackedBar;
                        break;
                    case BoardChartTypeEnum.ColumnStacked:
                        this.ChartConfigurationProperties.ChartType = ChartType.StackedColumn;
                        break;
                    case BoardChartTypeEnum.CylinderStacked:
                        this.ChartConfigurationProperties.ChartType = ChartType.StackedCylinder;
                        break;
                    case BoardChartTypeEnum.CylinderBarStacked:
                        this.ChartConfigurationProperties.ChartType = ChartType.StackedCylinderBar;
                        break;
                }

                // Separately converts the value back to a ChartType and stores it as the
                // per-series type for every current series through FillSeriesType.
                EnumChartSeriesTypeConverter conv = new EnumChartSeriesTypeConverter();
                ChartType t = (ChartType)conv.ConvertBack(value, null, null, null);
                FillSeriesType(t);
            }

        }

        /// <summary>
        /// Returns null. ChartElement_LayoutUpdatedForMarkersArrangement raises a change
        /// notification for it after markers are arranged.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Border BorderBackground
        {
            get { return null; }
        }

        /// <summary>
        /// Not serialized. It exposes the counter that ChartSeriesMapper fills during FillChart.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int AxisXCharCounter
        {
            get { return _axisXCharCounter; }
            set { _axisXCharCounter = value; }
        }

        /// <summary>
        /// Not serialized. It reads and writes RotationX on the configuration and raises its own
        /// change notification. _chart_ChartRendered re-raises it after each render.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public double TempRotationX
        {
            get
            {
                return this.ChartConfigurationProperties.RotationX;
            }
            set
            {
                this.ChartConfigurationProperties.RotationX = value;
                NotifyPropertyChanged("TempRotationX");
            }
        }

        /// <summary>
        /// Same pattern as TempRotationX for RotationY. The Alt-drag rotation handler also raises
        /// its notification.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public double TempRotationY
        {
            get
            {
                return this.ChartConfigurationProperties.RotationY;
            }
            set
            {
                this.ChartConfigurationProperties.RotationY = value;
                NotifyPropertyChanged("TempRotationY");
            }
        }

        /// <summary>
        /// Same pattern for RotationZ. No mouse handler here changes it.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double TempRotationZ
        {
            get
            {
                return this.ChartConfigurationProperties.RotationZ;
            }
            set
            {
                this.ChartConfigurationProperties.RotationZ = value;
                NotifyPropertyChanged("TempRotationZ");
            }
        }

        /// <summary>
        /// Same pattern for TraslationZ on the configuration.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double TempTraslationZ
        {
            get
            {
                return this.ChartConfigurationProperties.TraslationZ;
            }
            set
            {
                this.ChartConfigurationProperties.TraslationZ = value;
                NotifyPropertyChanged("TempTraslationZ");
            }
        }

        /// <summary>
        /// Empty when the caption is hidden. It uses the simplified, locally built title when there
        /// is no current capsule or the owner screen is not found, and the full toolbox title
        /// otherwise.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public string ChartCaption
        {
            get
            {
                if (!this.ChartConfigurationProperties.IsCaptionVisible)
                    return string.Empty;
                else if (BoardContext.Current.CurrentCapsule == null || !BoardContext.Current.DoesTheScreenExist(OwnerScreen))
                    return GetSimplifiedLayoutTitle(BoardUtilities.Globalization.Localize.CapsuleWithCheckDesignMode);
                else
                    return LayoutUtilities.GetToolboxControlTitle(OwnerScreenObj, Layout);
            }
        }

        /// <summary>
        /// Returns "n/a" when no database list is loaded. Otherwise later rules override earlier
        /// ones: the core layout title, then the text of a single chart block, then the text of a
        /// single bubble block. The chosen text goes through the translator.
        /// </summary>
        public string GetSimplifiedLayoutTitle(Func<string, string> translator)
        {
            if (BoardContext.Current.AvailableDatabases == null)
                return "n/a";

            string ChartTitle = string.Empty;
            if (Layout == null || !BoardContext.Current.AvailableDatabases.Contains(Layout.CoreLayout.DatabaseName))
                ChartTitle = string.Empty;

            if (Layout != null && !string.IsNullOrEmpty(Layout.CoreLayout.Title))
                ChartTitle = Layout.CoreLayout.Title;

            // Example: a chart layout with exactly one chart block shows that block's text even
            // when the layout has its own title.
            if (Layout is ChartLayout && (Layout as ChartLayout).ChartBlocks.Count == 1)
                ChartTitle = (Layout as ChartLayout).ChartBlocks[0].ToString();

            if (Layout is BubbleChartLayout && Layout.CoreLayout.Blocks.Count == 1)
                ChartTitle = Layout.CoreLayout.GetBlockByPos(0).ToString();

            return translator(ChartTitle);
        }

        /// <summary>
        /// Makes the caption binding re-read ChartCaption.
        /// </summary>
        public void ReloadCaption()
        {
            NotifyPropertyChanged("ChartCaption");
        }

        /// <summary>
        /// The caption can change with design mode, so it is re-read after the base handling.
        /// </summary>
        public override void DesignModeChanged(bool isdesignmode)
        {            
            base.DesignModeChanged(isdesignmode);
            NotifyPropertyChanged("ChartCaption");
        }

        /// <summary>
        /// Forces the chart's refresh
        /// </summary>
        public void RefreshChart()
        {
            // Redraws the chart, reapplies series colours from the chart layout and configuration,
            // then refreshes the caption.
            ChartElement.Refresh();
            ChartSeriesMapper.ChartRefreshSeriesColor(this.Layout as ChartLayout, this.ChartConfigurationProperties, this.ChartElement.Series);
            this.ReloadCaption();
        }

        #endregion

        #region Mouse Interaction Management

        /// <summary>
        /// Represents the points for drag and drop
        /// </summary>
        private Point prevPoint = new Point(0, 0);
        /// <summary>
        /// Represents the start point of master drag rectangle
        /// </summary>
        private Point masterDragPoint = new Point(-1, -1);

        /// <summary>
        /// Event for Left Mouse Button Down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChartControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stores the press position in window coordinates (GetPosition(null)) as the starting
            // point for Alt-drag rotation.
            prevPoint = e.GetPosition(null);
        }

        /// <summary>
        /// Event for Mouse Move
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChartControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Perform rotation
            if (e.LeftButton == MouseButtonState.Pressed && Keyboard.Modifiers == ModifierKeys.Alt)
            {
                // Rotation only runs while the left button is held with Alt as the only modifier;
                // other mouse moves are ignored here.
                Point currentPoint = e.GetPosition(null);
                // A previous point of exactly (0,0) is treated as having no starting point. The
                // first move only records the position.
                if (prevPoint.X == (double)0 && prevPoint.Y == (double)0)
                {
                    prevPoint = currentPoint;
                    return;
                }

                // A drag across the full width or height turns the view by 360 degrees. Example:
                // ActualWidth 400 and a 100-pixel move to the left adds 90 to yTheta, and
                // RotationY becomes -90.
                yTheta += (prevPoint.X - currentPoint.X) * 360 / this.ActualWidth;
                xTheta += (prevPoint.Y - currentPoint.Y) * 360 / this.ActualHeight;

                this.ChartConfigurationProperties.RotationX = -xTheta;
                this.ChartConfigurationProperties.RotationY = -yTheta;

                // Both values are written straight to the configuration, so the Temp properties
                // are notified to update bound UI.
                NotifyPropertyChanged("TempRotationX");
                NotifyPropertyChanged("TempRotationY");

                // Each step measures only the movement since the last event, so rotation builds up
                // smoothly.
                prevPoint = currentPoint;
            }
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Constructor
        /// </summary>
        public ChartControl()
        {
            // The configuration object is created before InitializeComponent, so it exists when
            // the XAML content is loaded.
            this.ChartConfigurationProperties = new ChartConfigurationProperties();
            InitializeComponent();

            this.MouseLeftButtonDown += new MouseButtonEventHandler(ChartControl_MouseLeftButtonDown);
            this.MouseMove += new MouseEventHandler(ChartControl_MouseMove);

            this.MouseEnter += new MouseEventHandler(ChartControl_MouseEnter);
            this.MouseLeave += new MouseEventHandler(ChartControl_MouseLeave);

            this.Loaded += ChartControl_Loaded;
            // Both expander parts stay hidden until the mouse enters a chart in 3D view.
            this.ExpanderContainer.Visibility = Visibility.Collapsed;
            this.Expander.Visibility = Visibility.Collapsed;

            // Starts with an empty selection map for the reset button and the master-drag
            // selection.
            this.CurrentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>();
        }

        private void ChartControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first, so legend generation on load runs once per control.
            this.Loaded -= ChartControl_Loaded;
            
            ForceLegendItemsGeneration(false);
        }

        /// <summary>
        /// Accepts a toolbox visitor
        /// </summary>
        /// <param name="visitor">Visitor</param>
        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Sets up the control for printing
        /// </summary>
        public override void PrepareForPrinting()
        {
            // Generates legend items if they do not exist yet, and marks the layout as rendered,
            // which feeds the placeholder image binding, before the base class prepares printing.
            ForceLegendItemsGeneration(false);
            LayoutRenderedInChart = true;
            base.PrepareForPrinting();
        }

        /// <summary>
        /// The flag check makes repeated calls do nothing after the first initialization. The
        /// bindings below connect theme, background and grid/legend margins to the configuration.
        /// </summary>
        public override void ControlEventsInitialization()
        {
            if (m_AreEventsInitialized)
                return;
            base.ControlEventsInitialization();

            Binding chartThemeEnabledBinding = new Binding()
            {
                Path = new PropertyPath("ConfigurationProperties.ChartTheme"),
                Source = this
            };
            // The path goes through ConfigurationProperties on this control, so replacing the
            // configuration object re-targets the theme binding.
            ChartElement.SetBinding(Infragistics.Windows.Chart.XamChart.ThemeProperty, chartThemeEnabledBinding);

            CreateLegendVisibilityBinding();

            Binding BackgroundBinding = new Binding()
            {
                Path = new PropertyPath("ConfigurationProperties.Background"),
                Source = this
            };
            ChartElement.Scene.GridArea.SetBinding(Control.BackgroundProperty, BackgroundBinding);

            Binding GridAreaMarginBinding = new Binding()
            {
                Path = new PropertyPath("ConfigurationProperties.GridAreaMargin"),
                Source = this
            };
            ChartElement.Scene.GridArea.SetBinding(Infragistics.Windows.Chart.GridArea.MarginProperty, GridAreaMarginBinding);

            Binding GridAreaMarginTypeBinding = new Binding()
            {
                Path = new PropertyPath("ConfigurationProperties.GridAreaMarginType"),
                Source = this
            };
            ChartElement.Scene.GridArea.SetBinding(Infragistics.Windows.Chart.GridArea.MarginTypeProperty, GridAreaMarginTypeBinding);

            Binding LegendMarginBinding = new Binding()
            {
                Path = new PropertyPath("ConfigurationProperties.LegendMargin"),
                Source = this
            };
            ChartElement.Legend.SetBinding(Infragistics.Windows.Chart.Legend.MarginProperty, LegendMarginBinding);

            Binding LegendMarginTypeBinding = new Binding()
            {
                Path = new PropertyPath("ConfigurationProperties.LegendMarginType"),
                Source = this
            };
            ChartElement.Legend.SetBinding(Infragistics.Windows.Chart.Legend.MarginTypeProperty, LegendMarginTypeBinding);
            
            // Makes the chart, legend and scene pick up the values of the bindings set above.
            Utils.UpdateAllBindings(ChartElement);
            Utils.UpdateAllBindings(ChartElement.Legend);
            Utils.UpdateAllBindings(ChartElement.Scene);
        }        

        #region Event Handlers
        /// <summary>
        /// Only the expander is hidden. The container keeps the visibility chosen on mouse enter.
        /// </summary>
        private void ChartControl_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Expander.Visibility = Visibility.Collapsed;
        }

        private void ChartControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // The rotation expander is shown only for 3D charts.
            this.ExpanderContainer.Visibility = this.ChartConfigurationProperties.IsView3D ? Visibility.Visible : Visibility.Collapsed;
            this.Expander.Visibility = this.ChartConfigurationProperties.IsView3D ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ExpanderContainer_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering the container opens the expander and leaving it closes it.
            this.Expander.IsExpanded = true;
        }

        private void ExpanderContainer_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Expander.IsExpanded = false;
        }

        #endregion

        /// <summary>
        /// Initializes the component
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnInitialized(EventArgs e)
        {
            // Hooks the render and size events once the XAML tree is created. Dispose removes the
            // same three handlers.
            base.OnInitialized(e);

            ChartElement.ChartRendered +=
                new EventHandler<ChartRenderedEventArgs>(_chart_ChartRendered);
            ChartElement.ChartRendering +=
                new EventHandler<ChartRenderingEventArgs>(_chart_ChartRendering);
            ChartElement.SizeChanged +=
                new SizeChangedEventHandler(_chart_SizeChanged);

            // The binding has no Source, so it resolves "Background" against the chart's data
            // context.
            Binding b = new Binding("Background") { NotifyOnSourceUpdated = true };
            BindingOperations.SetBinding(ChartElement, Control.BackgroundProperty, b);
        }

        /// <summary>
        /// A one-shot handler added after each render. It removes itself on the first layout
        /// update, then rotates the marker labels and notifies BorderBackground.
        /// </summary>
        void ChartElement_LayoutUpdatedForMarkersArrangement(object sender, EventArgs e)
        {
            if (ChartElement == null)
            {
                return;
            }

            this.ChartElement.LayoutUpdated -= ChartElement_LayoutUpdatedForMarkersArrangement;
            this.SetMarkersValuesOrientation();
            this.NotifyPropertyChanged("BorderBackground");
        }

        /// <summary>
        /// Changes the size of the chart
        /// </summary>
        /// <param name="sender">Who invoked this</param>
        /// <param name="e">Event arguements</param>
        void _chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A size change triggers a full chart refresh.
            ChartElement.Refresh();
        }

        /// <summary>
        /// Sets the opacity to 0
        /// </summary>
        /// <param name="sender">Who invoked this</param>
        /// <param name="e">Event arguements</param>
        void _chart_ChartRendering(object sender, ChartRenderingEventArgs e)
        {
            // Hides the chart while it redraws. _chart_ChartRendered shows it again.
            ChartElement.Opacity = 0;
        }

        /// <summary>
        /// Sets the opacity to 1
        /// </summary>
        /// <param name="sender">Who invoked this</param>
        /// <param name="e">Event arguements</param>
        void _chart_ChartRendered(object sender, ChartRenderedEventArgs e)
        {
            // Shows the chart again and re-raises the rotation and translation properties, because
            // a render can change the view values they read.
            ChartElement.Opacity = 1;

            NotifyPropertyChanged("TempRotationX");
            NotifyPropertyChanged("TempRotationY");
            NotifyPropertyChanged("TempRotationZ");
            NotifyPropertyChanged("TempTraslationZ");

            // Marker labels exist only after the next layout pass, so their orientation is set on
            // the first LayoutUpdated after the render.
            ChartElement.LayoutUpdated += new EventHandler(ChartElement_LayoutUpdatedForMarkersArrangement);
        }

        /// <summary>
        /// Stops refreshing, clears the series and removes the render and size handlers before the
        /// base dispose. Any exception here is swallowed so base.Dispose still runs. A new delegate
        /// for the same method and target compares equal, so the removals match the ones added in
        /// OnInitialized.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.ChartElement != null)
                {                    
                    this.ChartElement.RefreshEnabled = false;
                    this.ChartElement.Series.Clear();
                    this.ChartElement.ChartRendered -=
                        new EventHandler<ChartRenderedEventArgs>(_chart_ChartRendered);
                    this.ChartElement.ChartRendering -=
                        new EventHandler<ChartRenderingEventArgs>(_chart_ChartRendering);
                    this.ChartElement.SizeChanged -=
                        new SizeChangedEventHandler(_chart_SizeChanged);
                }
            }
            catch
            {
            }

            base.Dispose();
        }

        #endregion

        #region Inherited Stuff

        /// <summary>
        /// Reacts to configuration changes. A chart type goes to every series, a theme change
        /// rebuilds the chart, marker settings rebuild markers and the chart, caption visibility
        /// refreshes the caption, and the 3D flag recomputes the X axis unit.
        /// </summary>
        protected override void ConfigurationPropertiesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ChartType")
            {
                foreach (Series s in ChartElement.Series)
                {
                    s.ChartType = this.ChartConfigurationProperties.ChartType;
                }
            }
            else if (e.PropertyName == "ChartTheme")
            {
                DisplayLayoutResult();
            }
            else if (e.PropertyName == "IsMarkerVisible"
                || e.PropertyName == "IsMarkerValueVisible"
                 || e.PropertyName == "MarkerStyle"
                || e.PropertyName == "MarkerFontFamily"
                || e.PropertyName == "MarkerFontSize"
                || e.PropertyName == "MarkerFontStyle"
                || e.PropertyName == "MarkerFontWeight"
                || e.PropertyName == "MarkerForeground"
                || e.PropertyName == "MarkerBackground")
            {
                // Markers are built only when a layout exists. DisplayLayoutResult then returns
                // early when there is no valid result.
                if (this.Layout != null)
                    ChartUtilities.CreateChartMarkers(this);
                DisplayLayoutResult();
            }
            else if (e.PropertyName == "IsCaptionVisible")
            {
                NotifyPropertyChanged("ChartCaption");
            }
            else if (e.PropertyName == "IsView3D")
            {
                // The 3D view changes how the X axis unit is computed for wide results.
                SetChartUnitPrimaryX();
            }
        }

        /// <summary>
        /// Hides and empties the chart, refreshes the caption and disables the control after the
        /// base handles the failure.
        /// </summary>
        protected override void LayoutFailedReceived()
        {
            base.LayoutFailedReceived();
            this.ChartElement.Visibility = Visibility.Collapsed;
            this.ChartElement.Series.Clear();
            NotifyPropertyChanged("ChartCaption");
            
            this.IsEnabled = false;
        }

        /// <summary>
        /// Returns without change when there is no result, no values, no layout or no chart blocks.
        /// Otherwise it rebuilds with refresh and interaction off, and turns both back on at the
        /// end.
        /// </summary>
        protected override void DisplayLayoutResult()
        {
            //Invalid Result or Layout
            if (Result == null || Result.Values == null || Layout == null || (Layout as ChartLayout).ChartBlocks.Count == 0)
            {
                return;
            }

            // Refresh is disabled during the rebuild. The chart redraws once when it is set back
            // to true below.
            this.ChartElement.RefreshEnabled = false;
            this.IsEnabled = false;

            // Clears the chart's series
            this.ChartElement.Series.Clear();

            //Chart Generation
            FillChart();

            // Generates Markers
            ChartUtilities.CreateChartMarkers(this);

            //Generates Caption
            NotifyPropertyChanged("ChartCaption");

            //Generates Legend
            ForceLegendItemsGeneration(true);
                        
            //Furniture
            ChartElement.Visibility = Visibility.Visible;
            
            //Refresh Enabling
            this.IsEnabled = true;
            // Turning refresh on comes last, after series, markers, caption and legend are in
            // place.
            this.ChartElement.RefreshEnabled = true;

            // Also makes the placeholder image binding re-evaluate.
            this.LayoutRenderedInChart = true;
        }

        #region Force Legend Generation
        /// <summary>
        /// Needed to force legend items generation for automatic color selection
        /// Otherwise, the Legend items will not exist unless we bind it to a visibile element
        /// </summary>
        /// <param name="forceRegeneration">Even if the legend is already generated, regenerates it</param>
        private void ForceLegendItemsGeneration(bool forceRegeneration)
        {
            // Without forcing, a legend that is already generated is left alone. Otherwise the
            // flag is reset and generation runs again.
            if (m_LegendGenerated && !forceRegeneration)
                return;
            else
                m_LegendGenerated = false;

            // the forced visibility twice is needed for the legend to show the correct color base of the series.
            // DO NOT REMOVE
            for (int i = 0; i < 2; i++)
            {
                bool oldVisibility = false;

                // Nothing is generated when the legend position is None, since oldVisibility stays
                // false.
                if (ChartConfigurationProperties.LegendPosition != ChartLegendPosition.None)
                {
                    ChartElement.Legend.Visible = true;
                    oldVisibility = true;
                }

                if (oldVisibility)
                {                            
                    // If the chart is already arranged, the legend items are drawn now. Otherwise
                    // the drawing waits for the next ChartRendered. In that case both passes
                    // subscribe, so the handler runs twice on that render, and each run removes
                    // one subscription.
                    if (ChartElement.IsArrangeValid)
                    {
                        ManageLegendGeneration();
                    }
                    else
                    {
                        ChartElement.ChartRendered += ManageLedendGenerationOnRender;
                    }
                }
            }
        }

        private void ManageLedendGenerationOnRender(object sender, ChartRenderedEventArgs e)
        {
            // Removes itself first, so each subscription draws the legend once.
            ChartElement.ChartRendered -= ManageLedendGenerationOnRender;
            ManageLegendGeneration();
        }
        /// <summary>
        /// Manages the legend generation
        /// </summary>
        private void ManageLegendGeneration()
        {
            // Reads the legend's non-public LegendPane property and calls its non-public DrawItems
            // method through reflection. If the pane is null, nothing is drawn and
            // m_LegendGenerated stays false, so a later non-forced call tries again.
            var chartLegendPane = ChartElement.Legend.GetType().GetProperty("LegendPane", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ChartElement.Legend, null);
            if (chartLegendPane != null)
            {
                chartLegendPane.GetType().GetMethod("DrawItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(chartLegendPane, null);
                // Re-creates the legend, placeholder and caption bindings after the items are
                // drawn.
                this.CreateLegendVisibilityBinding();
                this.m_LegendGenerated = true;
            }
        }
        #endregion

        /// <summary>
        /// Sets the Chart Unit Primary X to the correct proportion with the number of X data
        /// </summary>
        private void SetChartUnitPrimaryX()
        {
            // Without a result the axis units are left untouched.
            if (this.Result == null)
                return;

            // Forces the X axis to display all values             
            if (this.Result.Values.GetUpperBound(1) >= 50)
            {
                foreach (Axis axis in ChartElement.Axes)
                {
                    if (axis.AxisType == AxisType.PrimaryX ||
                        axis.AxisType == AxisType.SecondaryX)
                    {
                        // In 3D the unit grows with the data. Example: upper bound 80 gives a unit
                        // of 2. In 2D every value is labelled with a unit of 1.
                        if (this.ChartConfigurationProperties.IsView3D)
                            axis.Unit = (Double)this.Result.Values.GetUpperBound(1) / 40;
                        else
                            axis.Unit = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Searches the visual tree for an element whose ToString is the PlottingPane type name.
        /// Among siblings, it descends into the first child that has children and returns whatever
        /// that search finds.
        /// </summary>
        public FrameworkElement GetPlottingPane(DependencyObject childUiEl)
        {
            if (childUiEl == null)
                return null;

            System.Int32 iChildNum = System.Windows.Media.VisualTreeHelper.GetChildrenCount(childUiEl);
            for (int index = 0; index < iChildNum; index++)
            {
                DependencyObject childUIElement = System.Windows.Media.VisualTreeHelper.GetChild(childUiEl, index);

                if (childUIElement.ToString().Equals("Infragistics.Windows.Chart.PlottingPane"))
                    return childUIElement as FrameworkElement;

                if (System.Windows.Media.VisualTreeHelper.GetChildrenCount(childUIElement) > 0)
                    return GetPlottingPane(childUIElement);
            }

            return null;
        }

        /// <summary>
        /// Checks if the chart is of a type which has horizontal markers or vertical markers
        /// </summary>
        /// <param name="chartType">The chart type to check</param>
        /// <returns>True if the chart type has vertical markers; false otherwise</returns>
        /// <remarks>Column, Cylinder, Line, Area, Point and Scatter are vertical while Pie, Doughnut and Bar are horizontal</remarks>
        public bool AreMarkersVertical(ChartType chartType)
        {
            // Lists the types treated as vertical. Every other type, such as Bar, CylinderBar, Pie
            // and Doughnut and their stacked forms, returns false.
            switch (chartType)
            {
                case ChartType.Column:
                case ChartType.Cylinder:
                case ChartType.StackedColumn:
                case ChartType.StackedCylinder:
                case ChartType.Stacked100Column:
                case ChartType.Stacked100Cylinder:
                case ChartType.Line:
                case ChartType.Area:
                case ChartType.StackedArea:
                case ChartType.Stacked100Area:
                case ChartType.Point:
                case ChartType.Scatter:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the values orientation of the markers
        /// </summary>
        private void SetMarkersValuesOrientation()
        {
            // Marker value labels are the TextBlock children of the plotting pane. Nothing changes
            // if the pane is not found.
            FrameworkElement pp = GetPlottingPane(this.ChartElement.Scene);
            if (pp != null)
            {
                bool vertical = AreMarkersVertical(ChartConfigurationProperties.ChartType);
                foreach (var child in LogicalTreeHelper.GetChildren(pp))
                {
                    if (child is TextBlock)
                    {
                        FrameworkElement el = child as FrameworkElement;
                        // Rotates around the label's centre.
                        el.RenderTransformOrigin = new Point(0.5, 0.5);
                        if (vertical)
                        {
                            // Vertical chart types rotate 90 degrees less than the configured
                            // angle and move the label up by half its width. Example: MarkersAngle
                            // 0 gives -90 degrees, and a 40-pixel-wide label moves up 20.
                            el.RenderTransform = new RotateTransform(this.ChartConfigurationProperties.MarkersAngle - 90);
                            var top = Canvas.GetTop(el);
                            Canvas.SetTop(el, top - el.ActualWidth / 2);
                        }
                        else
                            el.RenderTransform = new RotateTransform(this.ChartConfigurationProperties.MarkersAngle);
                    }

                }
            }
        }

        /// <summary>
        /// Reinitializes the Series dictionary of which the markers appear
        /// </summary>
        /// <param name="value">True to display markers; false otherwise</param>
        public void FillSeriesMarker(bool value)
        {
            // Returns without change when the chart holds exactly two series labelled "First
            // Series" and "Second Series". Otherwise it resets SeriesMarker so every current
            // series name maps to the given value.
            if (ChartElement.Series.Count == 2 && ChartElement.Series[0].Label.Equals("First Series") && ChartElement.Series[1].Label.Equals("Second Series"))
                return;
            //Initializes the values
            this.ChartConfigurationProperties.SeriesMarker.Clear();

            //Popolates the dictionary with name and a bool value for each series
            foreach (Series s in ChartElement.Series)
            {
                this.ChartConfigurationProperties.SeriesMarker.Add(s.Name, value);
            }
        }
        private void FillSeriesType(ChartType type)
        {
            // Same two-series check as FillSeriesMarker, but it compares against the localized
            // labels. Otherwise every series name gets the given chart type.
            if (ChartElement.Series.Count == 2 && ChartElement.Series[0].Label.Equals(BoardUtilities.Globalization.Localize.Me("First Series")) && ChartElement.Series[1].Label.Equals(BoardUtilities.Globalization.Localize.Me("Second Series")))
                return;
            //Initializes the values
            this.ChartConfigurationProperties.SeriesType.Clear();
            //Popolates the dictionary with name and chart type for each series
            foreach (Series s in ChartElement.Series)
            {
                this.ChartConfigurationProperties.SeriesType.Add(s.Name, type);

            }
        }

        /// <summary>
        /// Refreshes the SeriesType list of each series,
        /// used to implement the local series type indipendence
        /// </summary>
        private void RefreshSeriesType()
        {
            //Initializes the value
            this.ChartConfigurationProperties.SeriesType.Clear();
            // Both maps are cleared together, so they always list the same series names after a
            // refill.
            this.ChartConfigurationProperties.SeriesNameLabel.Clear();
            //Popolates the dictionary with name and chart type for each series
            foreach (Series s in ChartElement.Series)
            {
                // Records each series' current label and chart type by name, so per-series types
                // reflect what the mapper produced.
                this.ChartConfigurationProperties.SeriesNameLabel.Add(s.Name, s.Label);
                this.ChartConfigurationProperties.SeriesType.Add(s.Name, s.ChartType);
            }
        }

        /// <summary>
        /// Manages Chart composing
        /// </summary>
        private void FillChart()
        {
            // A null result only sets the failure message, and the series stay as they are.
            if (Result == null)
            {
                IsRenderFailedMessage = "This layout is empty";
                return;
            }
            // Reset before each parse so the mapper starts counting from zero.
            _axisXCharCounter = 0;            

            try
            {
                // Builds the series from the layout and result. The axis unit and the series type
                // map are computed from the new series afterwards.
                ChartSeriesMapper.ParseLayoutResponse(Layout as ChartLayout, Result, this.ChartConfigurationProperties, ref _axisXCharCounter, this.ChartElement.Series);
                SetChartUnitPrimaryX();
                RefreshSeriesType();
            }
            catch (Exception ex)
            {
                // Parse failures do not propagate. Their message becomes the render-failed text.
                IsRenderFailedMessage = ex.Message;
            }
        }

        #endregion

        //Ritorna la visibilità del pulsante di reset
        public System.Windows.Visibility ResetSelectionButtonVisibility
        {
            // The reset button shows only after a drag selection and only when the control is not
            // maximized.
            get
            {
                if (selectButtonPressed && !IsMaximized)
                    return System.Windows.Visibility.Visible;
                return System.Windows.Visibility.Collapsed;
            }
        }

        #region Master Drag over Chart Area

        private void XamChart_MouseMove(object sender, MouseEventArgs e)
        {
            // Drag selection is ignored while the owner screen has pending data entry.
            if (OwnerScreenObj.HasPendingDataEntry)
                return;

            // masterDragPoint X above zero means a drag started in XamChart_MouseDown, since -1
            // marks no drag. 3D charts, a pressed right button and PERCENT2 screens do not take
            // part.
            if (this.masterDragPoint.X > 0 && e.RightButton == MouseButtonState.Released && !this.ChartConfigurationProperties.IsView3D && OwnerScreenObj.ScreenType != ScreenType.PERCENT2)
            {
                Rectangle rect = null;
                try
                {
                    // The rectangle is redrawn on every move. The selection is only evaluated once
                    // the left button is released.
                    rect = DrawMasterRectangle();
                    if (e.LeftButton == MouseButtonState.Released)
                    {
                        // Ends the drag before evaluating, so later moves do nothing until a new
                        // press.
                        this.masterDragPoint = new Point(-1, -1);
                        double axisMin, axisMax, interval;
                        ChartElement.GetAxisRange(AxisType.PrimaryX, out axisMin, out axisMax, out interval);
                        int startIndex = -1;
                        int stopIndex = -1;
                        int dpIdx = 0;
                        // Walks the X axis from its minimum in interval steps. startIndex is the
                        // first step whose pixel position is at or right of the rectangle's left
                        // edge, and stopIndex is the last step left of its right edge. Example:
                        // steps at 0 to 4 with the rectangle over steps 2 and 3 give start 2 and
                        // stop 3.
                        if (ChartElement.Series.Count > 0)
                        {
                            while (axisMin < axisMax)
                            {
                                double pos = ChartElement.GetPosition(AxisType.PrimaryX, axisMin);
                                if (pos >= rect.Margin.Left && startIndex < 0)
                                    startIndex = dpIdx;
                                if (pos < rect.Margin.Left + rect.Width)
                                    stopIndex = dpIdx;
                                axisMin += interval;
                                dpIdx++;
                            }
                        }

                        // Step indexes are one ahead of data point indexes, so step 0 is moved to
                        // 1 when the range goes further.
                        if (startIndex == 0 && stopIndex > 0)
                            startIndex = 1;
                        // Selections narrower than 5 pixels, or with no valid range, are
                        // discarded. stopIndex - 1 must be a valid data point index of the first
                        // series.
                        if (rect.Width > 5 && startIndex > 0 && stopIndex > 0 && stopIndex - 1 < ChartElement.Series[0].DataPoints.Count)
                        {
                            if (SelectingControlExtension.ApplySelection(this, this, (selectionList) =>
                            {
                                foreach (Series s in ChartElement.Series)
                                {
                                    // Step indexes k map to data point k-1. Example: start 2 and
                                    // stop 3 read data points 1 and 2.
                                    for (int i = startIndex - 1; i <= stopIndex - 1; i++)
                                    {
                                        var pair = ChartSeriesMapper.GetDataPointSelection(Result, s.DataPoints[i]);
                                        if (pair != null)
                                        {
                                            // Groups the selected item indexes by the first value
                                            // of each pair, adding to an existing list or creating
                                            // a new one.
                                            if (selectionList.ContainsKey(pair.Item1))
                                            {
                                                selectionList[pair.Item1].Add(pair.Item2);
                                            }
                                            else
                                            {
                                                selectionList.Add(pair.Item1, new List<int>() { pair.Item2 });
                                            }
                                        }
                                    }
                                    // Stops after the first series that produced any selection, so
                                    // later series add nothing.
                                    if (selectionList.Count > 0)
                                    {
                                        selectButtonPressed = true;
                                        NotifyPropertyChanged("ResetSelectionButtonVisibility");
                                        break;
                                    }
                                }
                            }))
                            {
                                NotifyPropertyChanged("ResetSelectionButtonVisibility");
                            }
                        }
                        // The rectangle is removed once the selection is evaluated, whether or not
                        // it was applied.
                        containerGrid.Children.Remove(rect);
                    }
                }
                catch
                {
                    // On any failure the drag is ended and the rectangle is removed if it is still
                    // in the grid.
                    this.masterDragPoint = new Point(-1, -1);
                    if (rect != null && containerGrid.Children.Contains(rect))
                        containerGrid.Children.Remove(rect);
                }
            }
        }

        /// <summary>
        /// Maps a key string to sorted lists of selected indexes. ResetSelectionButton_Click passes
        /// it, with the layout's database name, to BoardClientUtils.GetEntitiesList to find the
        /// entities to reset.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections { get; set; }

        private void ResetSelectionButton_Click(object sender, RoutedEventArgs e)
        {
            // Resets the selection for the layout's database and entities, then hides the reset
            // button.
            this.ResetSelection(Layout.CoreLayout.DatabaseName, BoardClientUtils.GetEntitiesList(Layout.CoreLayout.DatabaseName, this.CurrentUserSelections), OwnerScreenObj);
            selectButtonPressed = false;
            NotifyPropertyChanged("ResetSelectionButtonVisibility");
        }

        /// <summary>
        /// Draws the master rectangle when the user has done master drag & drop
        /// </summary>
        /// <returns></returns>
        private Rectangle DrawMasterRectangle()
        {
            // Measures the current mouse position against the chart, the same reference used for
            // masterDragPoint.
            Point currentPoint = Mouse.GetPosition(ChartElement);
            Rectangle rect = new Rectangle()
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(Math.Min(this.masterDragPoint.X, currentPoint.X), 0, 0, 0),
                Width = Math.Abs(currentPoint.X - this.masterDragPoint.X),
                Height = this.Height,
                Opacity = 0.3,
                Fill = Brushes.White,
                StrokeThickness = 1,
                Stroke = Brushes.Black
            };

            // Removes the last Rectangle in the grid, which is the one drawn on the previous move,
            // so only one rectangle is shown.
            for (int i = containerGrid.Children.Count - 1; i >= 0; i--)
            {
                if (containerGrid.Children[i] is Rectangle)
                {
                    containerGrid.Children.RemoveAt(i);
                    break;
                }
            }

            // Placed in the grid's row 1, column 1 cell, with its own height matching the
            // control's height.
            Grid.SetColumn(rect, 1);
            Grid.SetRow(rect, 1);

            containerGrid.Children.Add(rect);

            return rect;
        }

        #endregion

        #region ILayoutOwner Members

        public override Layout GetDefaultLayout()
        {
            // The default layout uses the owner screen's default database, or null when there is
            // no owner screen.
            return new ChartLayout(this.OwnerScreenObj == null ? null : this.OwnerScreenObj.DefaultDatabase);
        }

        #endregion

        #region Drag Mouse Interaction

        private void XamChart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Maximized charts and Alt-clicks, which are kept for rotation, do not start drill,
            // master selection or drag.
            if (IsMaximized) return;
            if (Keyboard.Modifiers == (ModifierKeys.Alt)) //RESERVED Per rotazione del cubo
                return;
            try
            {
                // Reval data point and series and inquire their properties...
                HitTestArgs hitTestArgs = ChartElement.HitTest(e);
                DataPoint dataPoint = hitTestArgs.SelectedObject as DataPoint;

                // Nothing happens when the chart has no series or no result.
                if (ChartElement.Series.Count == 0)
                    return;

                // Ignore click if we don't have an active layout.
                if (this.Result == null)
                    return;


                if (dataPoint != null)
                {
                    BoardDataViewValue dataView = dataPoint.ExtraParameters as BoardDataViewValue;
                    // Drill and master selection apply only to points of a value column, the only
                    // ones the series mapper charts. dataView is used here without a null check.
                    if (dataView.ColumnAttribute != null && dataView.ColumnAttribute.LTVGtype == LTVGenum.ldv) //Percorso per colonna
                    {
                        int rowPos = dataView.RowPosition;
                        // Works out the layout entities behind the clicked value from its row
                        // position and the layout, in master or non-master form.
                        List<LayoutEntityByPage> layoutEntities = ChartSeriesMapper.GetValueSelection(this.Layout.CoreLayout, this.Result, dataView, IsMasterLayout);
                        // On a master layout the click becomes the master selection, and the owner
                        // screen's other layouts are invalidated so they reload with it.
                        if (IsMasterLayout)
                        {
                            MasterSelection = new MasterSelection(layoutEntities, this.Layout.CoreLayout.DatabaseName, ID);
                            BoardContext.Current.InvalidateLayouts(OwnerScreen, ID);
                        }
                        else if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            // Row position 0 gets a message instead of a drill. The same check
                            // applies to other buttons below.
                            if (rowPos == 0)
                            {
                                ServiceLocator.MessageBoxService.Show("Drill down functionality is not available on this value.", "Chart Drill Down");
                                return;
                            }
                            // Drill action 0 opens its configured drill window directly. Without
                            // it the drill configuration is opened.
                            if (this.Layout.DrillDownActions.ContainsKey(0))
                            {
                                OpenDrillDownWindow(this.Layout.DrillDownActions[0], layoutEntities);
                            }
                            else
                            {
                                ConfigureDrillDown(layoutEntities);
                            }
                        }
                        else
                        {
                            if (rowPos == 0)
                            {
                                ServiceLocator.MessageBoxService.Show("Drill down functionality is not available on this value.", "Chart Drill Down");
                                return;
                            }
                            ConfigureDrillDown(layoutEntities);
                        }
                    }
                }
                else if (!IsMasterLayout)
                {
                    // A click on empty chart area in a non-master 2D chart, outside restricted
                    // mode and without the right button, starts a drag selection from the current
                    // point.
                    if (!this.ChartConfigurationProperties.IsView3D && e.RightButton == MouseButtonState.Released && !IsRestrictedMode)
                        masterDragPoint = Mouse.GetPosition(ChartElement);
                }
            }
            catch
            {
                // Any exception ends the handler without marking the event handled.
                return;
            }
            // Reached only on paths that did not return early, so the chart does not also handle
            // the click.
            e.Handled = true;
        }

        public override String GetObjectFriendlyName
        {
            get
            {
                // Localized display name of the control.
                return BoardUtilities.Globalization.Localize.Me("Chart");
            }
        }
        #endregion

        #region Image Management
        public ImageSource GenerateImage(double dpix, double dpiy)
        {
            // The snapshot is at least 200 by 100 pixels and never smaller than the configured
            // size. Example: actual 150x80 with configured 300x50 gives 300x100.
            return BoardUtilities.Utils.GetBitmapImageSnapshot(this, Math.Max(Math.Max((int)this.ActualWidth, 200), (int)ConfigurationProperties.Width), Math.Max(Math.Max((int)this.ActualHeight, 100), (int)ConfigurationProperties.Height), false, true, dpix, dpiy);
        }
        #endregion

        #region Legend Interaction Management
        /// <summary>
        /// Manages the event of a click on Legend
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickOnLegend(object sender, MouseButtonEventArgs e)
        {
            // Only pie and doughnut series react. The data point whose label matches the clicked
            // legend text gets the explode parameters.
            FrameworkElement sourceElement = sender as FrameworkElement;
            if (sourceElement != null)
            {
                LegendItemTemplate legendItemTemplate = sourceElement.DataContext as LegendItemTemplate;
                if (legendItemTemplate != null)
                {
                    foreach (Series s in ChartElement.Series)
                    {
                        if (s.ChartType == ChartType.Pie || s.ChartType == ChartType.Doughnut)
                        {
                            foreach (DataPoint dataPoint in s.DataPoints)
                            {
                                if (dataPoint.Label == legendItemTemplate.Text)
                                {                                    
                                    // First removes any explode and hover-explode parameters from
                                    // every point of the series, so at most one point is exploded.
                                    foreach (DataPoint dp in s.DataPoints)
                                    {
                                        ChartParameter hoverAnimation = null;
                                        ChartParameter normalAnimation = null;
                                        foreach (ChartParameter cp in dp.ChartParameters)
                                        {
                                            if (cp.Type == ChartParameterType.ExplodeAnimation)
                                                normalAnimation = cp;
                                            if (cp.Type == ChartParameterType.ExplodeHoverAnimation)
                                                hoverAnimation = cp;
                                        }
                                        if (hoverAnimation != null)
                                            dp.ChartParameters.Remove(hoverAnimation);
                                        if (normalAnimation != null)
                                            dp.ChartParameters.Remove(normalAnimation);
                                    }

                                    // A 500 ms animation that speeds up over the first half and
                                    // slows down over the second.
                                    Animation animation = new Animation()
                                    {
                                        BeginTime = new TimeSpan(0, 0, 0, 0, 0),
                                        Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500)),
                                        AccelerationRatio = 0.5,
                                        DecelerationRatio = 0.5
                                    };
                                    dataPoint.ChartParameters.Add(new ChartParameter()
                                    {
                                        Type = ChartParameterType.ExplodeHoverAnimation,
                                        Value = animation
                                    });
                                    dataPoint.ChartParameters.Add(new ChartParameter()
                                    {
                                        Type = ChartParameterType.ExplodeAnimation
                                    });

                                    // Stops at the first matching label in this series. Later
                                    // series are still checked.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Scales the legend sizes with the control. Left and right widths follow the width ratio
        /// and the bottom height follows the height ratio. Example: a 120 width with wratio 0.5
        /// becomes 60.
        /// </summary>
        public override void AdjustInternalRatio(double wratio, double hratio)
        {
            base.AdjustInternalRatio(wratio, hratio);
            this.ChartConfigurationProperties.LeftLegendWidthDouble *= wratio;
            this.ChartConfigurationProperties.RightDockedLegendWidthDouble *= wratio;
            this.ChartConfigurationProperties.BottomLegendHeightDouble *= hratio;
        }

        #region Thumb Animation

        /// <summary>
        /// Manages the event of a mouse leave over legend
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLeaveLegend(object sender, MouseEventArgs e)
        {
            // Resets the cursor once per pie or doughnut series when the pointer leaves a legend
            // item.
            FrameworkElement sourceElement = sender as FrameworkElement;
            if (sourceElement != null)
            {
                LegendItemTemplate legendItemTemplate = sourceElement.DataContext as LegendItemTemplate;
                if (legendItemTemplate != null)
                {
                    foreach (Series s in ChartElement.Series)
                    {
                        if (s.ChartType == ChartType.Pie || s.ChartType == ChartType.Doughnut)
                        {
                            MouseManager.SetToNull();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Manages the event of a mouse over over legend
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEnterLegend(object sender, MouseEventArgs e)
        {
            // Shows the hand cursor over a legend item when the chart has a pie or doughnut
            // series, which ClickOnLegend can explode.
            FrameworkElement sourceElement = sender as FrameworkElement;
            if (sourceElement != null)
            {
                LegendItemTemplate legendItemTemplate = sourceElement.DataContext as LegendItemTemplate;
                if (legendItemTemplate != null)
                {
                    foreach (Series s in ChartElement.Series)
                    {
                        if (s.ChartType == ChartType.Pie || s.ChartType == ChartType.Doughnut)
                        {
                            MouseManager.SetHand();
                        }
                    }
                }
            }
        } 
        #endregion

        #region ITranslatable

        /// <summary>
        /// Puts the first chart block's text first, the same text the caption uses for single-block
        /// charts, followed by the base class strings.
        /// </summary>
        public override List<string> GetStringsForTranslation()
        {
            List<string> strsToTranslate = new List<string>();
            ChartLayout layout = this.Layout as ChartLayout;
            if (layout != null && layout.ChartBlocks.Count > 0)
            {
                strsToTranslate.Add(layout.ChartBlocks[0].ToString());
            }
            strsToTranslate.AddRange(base.GetStringsForTranslation());
            return strsToTranslate;
        }

        #endregion        
    }
}
