/*
 * Shows one gauge per parseable result row on a CockpitCanvas, lets the user move and resize the
 * gauges in design mode, and renders the canvas to a PNG with clickable areas for web, mobile and
 * iOS clients. A result flows through LayoutResult, DisplayLayoutResult and ParseData. ParseData
 * builds the gauges and waits until each one has drawn once before ArrangeGauges flows them into
 * rows. A later LayoutUpdated pass calls SaveCockpitPositions, which records where each gauge
 * landed. Saved positions are keyed by gauge title in CockpitPositions, and the flags
 * m_savePositions and m_forceRearrange decide whether that table is reused or rebuilt.
 * RenderControl runs the same pipeline inside PrepareForPrinting and PrintingCompleted before
 * taking the snapshot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardUILibrary;
using BoardClientLibrary;
using System.Windows.Media.Imaging;
using BoardSharedStructures;
using BoardServerInterface;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml.Serialization;
using BoardBaseClasses;
using BoardUtilities;
namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for CockpitControl.xaml
    /// </summary>
    public partial class CockpitControl : BoardToolboxControlWithLayout, ISilverlightControlProvider,IMobileControlProvider, IDrillableControl, BoardSilverlightSharedStructures.IBoardCockpitControl, IAddinToolboxControl
    {
        /// <summary>
        /// Set by SetControlForMaximization. Once true, design-mode changes no longer switch the
        /// canvas to Select, and ArrangeGauges always fills the background.
        /// </summary>
        private bool isMaximized;
        /// <summary>
        /// Set by ParseData from the Extended value of the layout's first row entity.
        /// </summary>
        private String m_AxisName = string.Empty;
        /// <summary>
        /// Copy of the configured GaugeType taken on each ParseData run.
        /// </summary>
        private GaugeType m_GaugeName;
        /// <summary>
        /// Created lazily by the Canvas getter, but ClearBackgroundMenuItem_Loaded and
        /// DisplayLayoutResult read the field directly.
        /// </summary>
        private CockpitCanvas m_Canvas;
        /// <summary>
        /// Built once on first access of RibbonConfigurationControls, then reused.
        /// </summary>
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        /// <summary>
        /// Built once on first access of WindowConfigurationControls, then reused.
        /// </summary>
        private BoardConfigurationControlCollection _windowConfigurationControls;
        /// <summary>
        /// Brush last accepted by BackgroundForSerialization; set back to null by the Clear Image
        /// menu item.
        /// </summary>
        private ImageBrush m_Background;

        

        /// <summary>
        /// When true, the next SaveCockpitPositions call records gauge positions into an empty
        /// table; it is set whenever positions are reset and cleared after that save.
        /// </summary>
        private bool m_savePositions = false;
        /// <summary>
        /// Pushed into the canvas through SetFillTollerance every time the Canvas getter runs.
        /// </summary>
        int m_fillingTollerance = 70;
        /// <summary>
        /// Set by LayoutModified when the single entity changes; DisplayLayoutResult uses it for
        /// one ParseData call and then clears it.
        /// </summary>
        bool m_forceRearrange;
        /// <summary>
        /// True between PrepareForPrinting and PrintingCompleted; passed to every DrawGauge call,
        /// so gauges built during a snapshot are drawn in printing mode.
        /// </summary>
        private bool m_printing;
        /// <summary>
        /// Makes the body of ManageLoadedEvent run only once, whether it is reached from Loaded or
        /// from PrepareForPrinting.
        /// </summary>
        private Boolean m_loadedManaged;

        #region SilverlightExport
        /// <summary>
        /// Creates a client control from a given server control
        /// </summary>
        /// <returns></returns>
        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl,BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen screen)
        {
            // The web export is the only caller here that fills the data table, merging the ATO
            // and master tuners. It saves to the temp path with no file prefix and keeps forceGC
            // at its default of true.
            return RenderControl(
                targetList, clientFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, SilverlightUtils.GetTempPath(), true, MergeATOandMasterForSilverlight());
        }

        /// <summary>
        /// Mobile rendering skips the data table, writes the image with the "mob-" prefix, and
        /// wraps the result in a BoardMobileImage that points at the remote folder and the layout's
        /// drill screen.
        /// </summary>
        public BoardMobileControl RenderMobileControl(ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Screen scr, String imageFolderPath, String remoteImageFolderPath, Boolean forceColors)
        {
            // A null targetList and Guid.Empty mean there is no master object and no target list
            // for the transit control.
            TransitImageControl transitControl = this.RenderControl(
                null, clientFilters, layoutResults, ExecuteLayoutCallback, Guid.Empty, imageFolderPath, false, new List<int>(), "mob-");
            // Utils.GetDrillScreen receives the current Layout, so the mobile image carries the
            // drill target for the rendered layout.
            return new BoardMobileImage(transitControl, remoteImageFolderPath, Utils.GetDrillScreen(Layout));
        }

        /// <summary>
        /// iOS rendering takes its client filters from the layout results and passes no layout
        /// callback. It writes to the mobile cache path with the "ios-" prefix and passes false for
        /// forceGC.
        /// </summary>
        public TransitImageControl RenderImageForiOS(BoardLayoutDirectProxyResult layoutResults)
        {
            // A null callback and an empty list of ATO tuners are passed here because the data
            // table is not filled.
            return this.RenderControl(null,
                layoutResults.clientFilters,
                layoutResults,
                null,
                Guid.Empty,
                BoardSharedStructures.SilverlightServerSettings.Default.GetMobileCachePath(),
                false, new List<int>(), "ios-", false);
        }

        /// <summary>
        /// Order matters here. The layout runs first. PrepareForPrinting then puts the canvas in
        /// the grid and sets m_printing, so the gauges built by DisplayLayoutResult draw in
        /// printing mode. The control is sized and arranged before the snapshot, and
        /// PrintingCompleted restores the normal state before the clickable areas are read from the
        /// canvas children.
        /// </summary>
        private TransitImageControl RenderControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, String ImageFolderPath, Boolean fillDataTable, List<int> ATOtuners, String imageNamePrefix = "", Boolean forceGC = true)
        {
            //Create a TransitImageControl
            TransitImageControl transitControl = new TransitImageControl(this, masterObjectGuid);

            //Execute the layout process
            this.ExecuteLayoutAndAddSilverlightControl(transitControl, targetList, layoutResults, ExecuteLayoutCallback);

            // Only the web export path passes true, so the table is built with that path's ATO
            // tuner list.
            if (fillDataTable)
            {
                //Save the datatable into the cockpit
                DataTableUtils.FillDataTable(transitControl, this.Layout, this.Result, new DataViewConfigurationProperties(), null, true,
                    this.GetLastLayoutAnalysis(clientFilters), false, clientFilters, ATOtuners);
            }

            //Deactivate the cockpit border and drop shadow
            this.DeactivateDropShadow();

            //Prepare the cockpit for printing
            this.PrepareForPrinting();

            // A control that never had an explicit positive size would otherwise arrange into a
            // NaN or empty rectangle. It takes the canvas's measured size instead, and the transit
            // control is given the same size.
            if (double.IsNaN(this.Width) || double.IsNaN(this.Height) || this.Width <= 0 || this.Height <= 0)
            {
                // Measuring with infinite space yields the canvas's natural DesiredSize.
                this.Canvas.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // Taking the larger of actual and desired size keeps any size the canvas already
                // has when it is bigger than what it asks for.
                this.Width = Math.Max(this.Canvas.ActualWidth, this.Canvas.DesiredSize.Width);
                this.Height = Math.Max(this.Canvas.ActualHeight, this.Canvas.DesiredSize.Height);
                transitControl.Width = this.Width;
                transitControl.Height = this.Height;
            }

            //Arrange the control
            this.Arrange(new Rect(0, 0, this.Width, this.Height));
            // Forces measure and arrange to finish now, because the control may be rendered off
            // screen, where no pending layout pass would run before the snapshot.
            this.UpdateLayout();

            //Check if the gauges have to be rendered and eventually do that
            if (this.Layout != null && ((CockpitLayout)this.Layout).CockpitCube != null)
            {
                // Gauges are rebuilt only when the layout has a cockpit cube; without one, the
                // canvas keeps whatever it already shows.
                this.DisplayLayoutResult();
            }

            //Calculate current possible fit-to-content dimentions
            this.Canvas.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // The image is at least the control size minus 2 and grows to fit the canvas. For
            // example, a 400x300 control whose canvas wants 450x280 exports at 450x298, and the
            // int casts below drop any fraction.
            double imageToExportWidth = Math.Max(this.Width - 2, this.Canvas.DesiredSize.Width);
            double imageToExportHeight = Math.Max(this.Height - 2, this.Canvas.DesiredSize.Height);
            int width = (int)imageToExportWidth;
            int height = (int)imageToExportHeight;

            // The pixel size of the saved image is passed to the client alongside the image.
            transitControl.ImageWidht = width;
            transitControl.ImageHeight = height;

            // The file path is the folder, a backslash, the prefix, the transit ImageID and
            // ".png", rendered at 96 DPI.
            Utils.SaveBitmapImageSnapshot(this.Canvas, width, 
                height, 
                ImageFolderPath + "\\" + imageNamePrefix + transitControl.ImageID + ".png", 
                96, 
                forceGC);

            //Un-Fill the background
            this.Canvas.UnFillBackground();

            // Clears m_printing so later redraws use normal drawing again.
            this.PrintingCompleted();

            // Each gauge becomes a rectangle on the image. RowPosition keeps the result row, so
            // the client can trigger the same drilldown as a click on the gauge.
            transitControl.ClickableSections = new List<ClickableSection>();

            //Traccia le clickable section da passare alle rispettive TransitControl
            foreach (AbstractGauge gauge in this.Canvas.Children)
            {
                // InkCanvas Left and Top are NaN when never set, so such gauges are reported at 0.
                // The loop casts every child to AbstractGauge, so the canvas must hold only gauges
                // at this point.
                double left = (double)InkCanvas.GetLeft(gauge);
                double top = (double)InkCanvas.GetTop(gauge);
                // Width and Height fall back to DesiredSize when not positive. NaN > 0 is false,
                // so an auto-sized gauge also uses its desired size.
                transitControl.ClickableSections.Add(new ClickableSection()
                {
                    X = double.IsNaN(left) ? 0 : left,
                    Y = double.IsNaN(top) ? 0 : top,
                    Width = gauge.Width > 0 ? gauge.Width : gauge.DesiredSize.Width,
                    Height = gauge.Height > 0 ? gauge.Height : gauge.DesiredSize.Height,
                    Tooltip = gauge.ToolTip == null ? string.Empty : gauge.ToolTip.ToString(),
                    RowPosition = gauge.RowPosition
                });
            }

            //Restituisce il TransitImageControl con le clickable section popolate
            return transitControl;
        }
        #endregion


        /// <summary>
        /// Restituisce il layout di default del controllo
        /// </summary>
        /// <returns></returns>
        public override Layout GetDefaultLayout()
        {
            // With no owner screen the layout is created with a null database.
            return new CockpitLayout(OwnerScreenObj == null ? null : OwnerScreenObj.DefaultDatabase);
        }


        public override Boolean CanUseMultiValueAlert
        {
            get
            {
                // Multi-value alerts are available only for the two multi gauge types;
                // CockpitControl_SizeChanged and ParseData test the same pair.
                return this.CockpitConfigurationProperties.GaugeType == GaugeType.MultyAlarmGauge ||
                    this.CockpitConfigurationProperties.GaugeType == GaugeType.MultyVarcoStdGauge;
            }
        }


        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public CockpitControlConfigurationProperties CockpitConfigurationProperties
        {
            get
            {
                // Typed view of the base ConfigurationProperties. The cast throws if properties of
                // another type were assigned.
                return (CockpitControlConfigurationProperties)this.ConfigurationProperties;
            }
            set
            {
                // Goes through the overridden ConfigurationProperties setter, so the change
                // handler moves to the new object.
                this.ConfigurationProperties = value;
                NotifyPropertyChanged("CockpitConfigurationProperties");
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
                return base.ConfigurationProperties;
            }
            set
            {
                // Detaching from the old properties before replacing them means only the current
                // object can trigger redraws through
                // CockpitConfigurationPropertiesPropertyChanged.
                this.ConfigurationProperties.PropertyChanged -= CockpitConfigurationPropertiesPropertyChanged;
                base.ConfigurationProperties = value;
                this.ConfigurationProperties.PropertyChanged += CockpitConfigurationPropertiesPropertyChanged;
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }

        /// <summary>
        /// Any listed visual property redraws the gauges when a layout exists. StartsWith("Font")
        /// covers every font property.
        /// </summary>
        private void CockpitConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StretchCanvas" ||
                e.PropertyName == "GaugeBrush" ||
                e.PropertyName == "DisableBackgroundFilling" ||
                e.PropertyName == "Foreground" ||
                e.PropertyName.StartsWith("Font") ||
                e.PropertyName == "GaugeSize" ||
                e.PropertyName == "GaugeType" ||
                e.PropertyName == "Reverse"
                || e.PropertyName == "ScaleMin"
                || e.PropertyName == "ScaleMax")
            {
                // Without a layout there is no result to parse, so the redraw is skipped.
                if (this.Layout != null)
                {
                    this.DisplayLayoutResult();
                }
            }


            // With no layout, any property change at all swaps the canvas content for a single
            // preview gauge of the configured type, so gauge-type changes show immediately.
            if (this.Layout == null)
            {
                Canvas.Children.Clear();
                Canvas.Children.Add(GaugeFactory.CreateGaugeFromType(CockpitConfigurationProperties.GaugeType));
            }

        }

        /// <summary>
        /// Returns true as soon as one gauge implements IColorableGauge; an empty canvas returns
        /// false.
        /// </summary>
        public bool CanChangeColor()
        {
            foreach (AbstractGauge gauge in this.Canvas.Children)
            {
                if (gauge is IColorableGauge)
                    return true;
            }
            return false;
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                // The cockpit-specific configurators come first, followed by the ones from the
                // base class.
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    _ribbonConfigurationControls.Add(new CockpitConfigurator());
                    _ribbonConfigurationControls.Add(new GaugeBrushConfiguration());
                    _ribbonConfigurationControls.Add(new FontConfiguration());
                    _ribbonConfigurationControls.Add(new MasterLayoutConfigurationControl());
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls == null)
                {
                    // Unlike the ribbon list, the window list also includes the tolerance
                    // configurator.
                    _windowConfigurationControls = new BoardConfigurationControlCollection() { 
                        new CockpitConfigurator(), 
                        new CockpitTolleranceConfigurator(),
                        new GaugeBrushConfiguration() ,
                        new FontConfiguration(),
                        new MasterLayoutConfigurationControl()
                    };
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }
                return _windowConfigurationControls;
            }
        }

        /// <summary>
        /// Gets or sets the name of the gauge.
        /// </summary>
        /// <value>
        /// The name of the gauge.
        /// </value>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public GaugeType GaugeName
        {
            // Written by ParseData, so it reflects the gauge type of the last parse rather than
            // the current configuration.
            get { return m_GaugeName; }
            set { m_GaugeName = value; }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [DefaultValue(70)]
        public int FillingTollerance
        {
            // The value reaches the canvas only on the next Canvas get, which re-applies it.
            get { return m_fillingTollerance; }
            set { m_fillingTollerance = value; }
        }


        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public string AxisName
        {
            // ParseData overwrites this with the axis name from the layout on each run.
            get { return m_AxisName; }
            set { m_AxisName = value; }
        }

        /// <summary>
        /// Gets or sets the canvas on which the gauges are displayed.
        /// </summary>
        /// <value>The cockpit canvas.</value>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public CockpitCanvas Canvas
        {
            // Besides creating the canvas on first use, every read re-applies FillingTollerance,
            // so a changed tolerance takes effect on the next access.
            get
            {
                if (m_Canvas == null)
                {
                    m_Canvas = new CockpitCanvas();
                }
                m_Canvas.SetFillTollerance(FillingTollerance);
                return m_Canvas;
            }
            set
            {
                // Null and the current instance are ignored. Otherwise the grid's children are
                // replaced by the new canvas.
                if (m_Canvas != value && value != null)
                {
                    CockpitGrid.Children.Clear();
                    m_Canvas = value;
                    CockpitGrid.Children.Add(m_Canvas);
                }
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public ImageBrush BackgroundForSerialization
        {
            get{
                // Returns the stored brush, which in a proxy service can be a rebuilt copy of the
                // one assigned.
                return m_Background;
            }
            set
            {
                // A null value leaves the stored brush and the canvas background unchanged and
                // only raises the notification.
                if (value != null)
                {
                    m_Background = value;
                    Uri imgUri = null;
                    // For a plain BitmapImage, its UriSource is used directly.
                    if (value.ImageSource is BitmapImage)
                    {
                        imgUri = ((BitmapImage)value.ImageSource).UriSource;
                    }
                    else if (value.ImageSource is BoardFaultTolerantBitmapImage)
                    {
                        // In a proxy service the image is rebuilt as a new instance of the same
                        // type: a remote image by its path, a local one by its ID.
                        if (BoardContext.Current.IsProxyService)
                        {
                            BoardFaultTolerantBitmapImage tmpImage = (BoardFaultTolerantBitmapImage)value.ImageSource;
                            if (tmpImage is BoardRemoteBitmapImage)
                            {
                                m_Background = new ImageBrush(new BoardRemoteBitmapImage(((BoardRemoteBitmapImage)tmpImage).ImagePath, true));
                            }
                            if (tmpImage is BoardBitmapImage)
                            {
                                m_Background = new ImageBrush(new BoardBitmapImage(((BoardBitmapImage)tmpImage).ImageID, false, true));
                            }
                        }
                        // The URI is read from the inner image of whichever brush is now stored,
                        // whether it was rebuilt or not.
                        if (m_Background.ImageSource is BoardBitmapImage)
                        {
                            imgUri = ((BoardBitmapImage)m_Background.ImageSource).InternalImage.UriSource;
                        }
                        else if (m_Background.ImageSource is BoardRemoteBitmapImage)
                        {
                            imgUri = ((BoardRemoteBitmapImage)m_Background.ImageSource).InternalImage.UriSource;
                        }

                    }
                    // When no URI is found, the brush is still stored but the canvas background is
                    // not replaced.
                    if (imgUri != null)
                    {
                        // The canvas receives a new BitmapImage loaded from the URI rather than
                        // the brush's own image source.
                        Canvas.SetNewBackground(new BitmapImage(imgUri));
                    }
                }
                NotifyPropertyChanged("BackgroundForSerialization");

            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public CockpitPositionHashtable CockpitPositions
        {
            // Saved geometry is keyed by gauge title. Setting the table to null is how the code
            // marks positions for rebuilding, and UpdateCockpitPosition creates a fresh table.
            get;
            set;
        } = new CockpitPositionHashtable();

        public CockpitControl()
        {
            // New controls start with the WPF standard gauge until the configuration says
            // otherwise.
            CockpitControlConfigurationProperties cockpitProperties = new CockpitControlConfigurationProperties() { GaugeType = GaugeType.WPFStdGauge };

            ConfigurationProperties = cockpitProperties;

            // The handlers are attached before InitializeComponent. Loaded detaches itself on
            // first use, and Dispose removes the SizeChanged handler.
            this.SizeChanged += CockpitControl_SizeChanged;
            this.Loaded += CockpitControl_Loaded;

            InitializeComponent();

            //Added for context menu
            if (!BoardContext.Current.IsProxyService)
            {
                // This expects the first item of the XAML context menu to be a ribbon Menu; the
                // separator and the two image buttons are appended to it.
                var firstMenu = (ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu)ContextMenu.Items[0];

                ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator newSep = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator();
                // Visibility is bound to EditModeMenuItemBinding, so the separator and both
                // buttons show only when that binding makes them visible.
                newSep.SetBinding(Control.VisibilityProperty, this.EditModeMenuItemBinding);
                firstMenu.Items.Add(newSep);

                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button imgThemeMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button
                {
                    ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Photo.png"),
                    Label = BoardUtilities.Globalization.Localize.Me("Set Image")
                };
                imgThemeMenuItem.SetBinding(Control.VisibilityProperty, this.EditModeMenuItemBinding);
                // Despite its name, BackgroundMenuItem_Loaded handles the Click and opens the
                // background image dialog.
                imgThemeMenuItem.Click += new EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(BackgroundMenuItem_Loaded);
                firstMenu.Items.Add(imgThemeMenuItem);

                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button clearThemeMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button
                {
                    ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Delete.png"),
                    Label = BoardUtilities.Globalization.Localize.Me("Clear Image")
                };
                clearThemeMenuItem.SetBinding(Control.VisibilityProperty, this.EditModeMenuItemBinding);
                // Clear Image removes the stored brush and the canvas background immediately,
                // without a dialog.
                clearThemeMenuItem.Click += new EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(ClearBackgroundMenuItem_Loaded);
                firstMenu.Items.Add(clearThemeMenuItem);
            }
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }
        /// <summary>
        /// Entity index seen by the last single-entity LayoutModified call. Starting at -1 makes
        /// the first single-entity layout count as a change.
        /// </summary>
        int m_oldElementIdx = -1;


        public override void ControlEventsInitialization()
        {
            // The base sets m_AreEventsInitialized, so repeated calls do not attach the handlers
            // twice; Dispose removes them.
            if (m_AreEventsInitialized) return;

            base.ControlEventsInitialization();

            // Listens for global design-mode switches to toggle the canvas between Select and
            // None.
            BoardContext.Current.PropertyChanged += CockpitDesignModePropertyChanged;

            this.Canvas.SelectionMoved += Canvas_SelectionMoved;
            this.Canvas.SelectionResizing += Canvas_SelectionResizing;
            this.Canvas.SelectionResized += Canvas_SelectionResized;
        }

        public override void AdjustInternalRatio(double wratio, double hratio)
        {
            // Delegates to AdjustInternalSize with the same width and height ratios.
            this.AdjustInternalSize(wratio, hratio);
        }

        /// <summary>
        /// With KeepRatio on a single-value gauge type, each gauge's position and size scale with
        /// the control. For example, a width change from 400 to 600 gives a ratio of 1.5, so a
        /// gauge at left 100 with width 120 moves to left 150 with width 180.
        /// </summary>
        void CockpitControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            bool multivalue = this.CockpitConfigurationProperties.GaugeType == GaugeType.MultyAlarmGauge ||
                              this.CockpitConfigurationProperties.GaugeType == GaugeType.MultyVarcoStdGauge;

            if (CockpitConfigurationProperties.KeepRatio && !multivalue)
            {


                // A first layout has a zero previous size. Skipping it avoids dividing by zero.
                if (e.PreviousSize.Height > 0 && e.PreviousSize.Width > 0)
                {
                    double wratio = e.NewSize.Width / e.PreviousSize.Width;
                    double hratio = e.NewSize.Height / e.PreviousSize.Height;

                    // A NaN Left, Top, Width or Height stays NaN after multiplying, so auto-sized
                    // or unplaced gauges stay that way.
                    foreach (FrameworkElement gauge in Canvas.Children)
                    {
                        InkCanvas.SetLeft(gauge, InkCanvas.GetLeft(gauge) * wratio);
                        InkCanvas.SetTop(gauge, InkCanvas.GetTop(gauge) * hratio);

                        //force the new dimentions
                        gauge.Width = gauge.Width * wratio;
                        gauge.Height = gauge.Height * hratio;
                    }
                }
            }
            // AutoArrange reflows all gauges on every resize and discards their saved positions.
            if (CockpitConfigurationProperties.AutoArrange)
            {
                ArrangeGauges(true);
            }


            // Lets the canvas re-evaluate its stretch after gauges moved or resized.
            Canvas.CheckStretchSize();
        }

        public override void Dispose()
        {
            // Undoes the subscriptions made by the ConfigurationProperties setter and
            // ControlEventsInitialization.
            this.ConfigurationProperties.PropertyChanged -= CockpitConfigurationPropertiesPropertyChanged;
            BoardContext.Current.PropertyChanged -= CockpitDesignModePropertyChanged;

            this.Canvas.SelectionMoved -= Canvas_SelectionMoved;
            this.Canvas.SelectionResizing -= Canvas_SelectionResizing;
            this.Canvas.SelectionResized -= Canvas_SelectionResized;

            this.SizeChanged -= CockpitControl_SizeChanged;

            base.Dispose();
        }

        protected override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            // Font and foreground dependency properties are excluded from serialization; the
            // gauges take fonts and foreground from the configuration properties instead.
            if (dp == TextBlock.FontFamilyProperty ||
                    dp == TextBlock.FontSizeProperty ||
                    dp == TextBlock.ForegroundProperty ||
                    dp == TextBlock.FontStyleProperty ||
                    dp == TextBlock.FontWeightProperty
                    )
                return false;
            return base.ShouldSerializeProperty(dp);
        }



        /// <summary>
        /// After a user resize completes, the saved table is dropped and a save is armed. The
        /// one-shot LayoutUpdated handler then records the new sizes once layout has applied them.
        /// </summary>
        void Canvas_SelectionResized(object sender, EventArgs e)
        {
            m_savePositions = true;
            CockpitPositions = null;
            this.LayoutUpdated += CockpitControl_LayoutUpdated;
            this.UpdateLayout();
        }

        void CockpitControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first keeps a later Loaded, for example after re-parenting, from running
            // this again.
            this.Loaded -= CockpitControl_Loaded;
            ManageLoadedEvent();

        }

        /// <summary>
        /// Runs once. It clears the grid, sets the editing mode, adds a placeholder gauge when the
        /// canvas is empty, and then places the canvas in the grid.
        /// </summary>
        private void ManageLoadedEvent()
        {
            if (this.m_loadedManaged) return;

            this.CockpitGrid.Children.Clear();

            if (!isMaximized)
            {
                // Select lets the designer drag and resize gauges; outside design mode the canvas
                // does not edit. A maximized control keeps the None set by
                // SetControlForMaximization.
                Canvas.EditingMode = BoardContext.Current.IsDesignMode ? InkCanvasEditingMode.Select : InkCanvasEditingMode.None;
            }

            if (Canvas.Children.Count == 0)
            {
                Canvas.Children.Add(GaugeFactory.CreateGaugeFromType(CockpitConfigurationProperties.GaugeType));
            }

            CockpitGrid.Children.Add(Canvas);
            this.m_loadedManaged = true;
        }

        /// <summary>
        /// Applies the same design-mode rule as ManageLoadedEvent whenever IsDesignMode changes,
        /// then lets the canvas decide whether its background needs filling.
        /// </summary>
        private void CockpitDesignModePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsDesignMode")
            {
                if (!isMaximized)
                {
                    Canvas.EditingMode = BoardContext.Current.IsDesignMode ? InkCanvasEditingMode.Select : InkCanvasEditingMode.None;
                }
                this.Canvas.CheckIfFillingIsNeeded();
            }
        }


        /// <summary>
        /// Opens the image tab of the background dialog seeded with the control's current
        /// Background; the choice is applied in win_WindowClosed.
        /// </summary>
        private void BackgroundMenuItem_Loaded(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {

            CustomBackgroundConfigurationWindow win = new CustomBackgroundConfigurationWindow(this.Background, BackgroundTabs.ImageBackground);


            BoardModalWindow bigwin = new BoardModalWindow(win, win.OkButton, win.CancelButton)
            {
                Title = BoardUtilities.Globalization.Localize.Me("Custom Background")
            };

            bigwin.WindowClosed += win_WindowClosed;

            bigwin.ShowDialog();
        }

        void win_WindowClosed(object sender, DialogCloseEventArgs args)
        {
            // Only OK with an ImageBrush that has an image source is applied; cancel, or a brush
            // with no image, leaves the background as it was.
            if (args.DialogContent is CustomBackgroundConfigurationWindow)
            {
                if (args.ClickedClosingButton == ((CustomBackgroundConfigurationWindow)args.DialogContent).OkButton)
                {
                    if (((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties is ImageBrush && ((ImageBrush)((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties).ImageSource != null)
                        this.BackgroundForSerialization = (ImageBrush)((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties;
                }
            }
        }


        private void ClearBackgroundMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            // The field is cleared directly, so no BackgroundForSerialization change notification
            // is raised.
            m_Background = null;
            m_Canvas.ClearBackground();
        }

        private void DeselectChildren(object sender, RoutedEventArgs e)
        {
            if (!isMaximized)
            {
                // Sets None first and then the design-mode value, so the editing mode is assigned
                // again even when it was already Select.
                Canvas.EditingMode = InkCanvasEditingMode.None;
                Canvas.EditingMode = BoardContext.Current.IsDesignMode ? InkCanvasEditingMode.Select : InkCanvasEditingMode.None;

            }
        }


        public override void LayoutModified()
        {
            // All gauges are removed. They come back when the next result is displayed.
            Canvas.Children.Clear();

            // Positions are reset only when the layout has exactly one entity and its index
            // differs from the last one seen. For example, a move from entity 3 to entity 5 drops
            // all saved positions and forces the next parse to rearrange.
            if (this.Layout.CoreLayout.Entities.Count == 1 &&
            this.m_oldElementIdx != this.Layout.CoreLayout.Entities[0].EntityIdx)
            {
                //reset cocpik positions
                CockpitPositions = null;
                m_savePositions = true;
                m_forceRearrange = true;
                m_oldElementIdx = Layout.CoreLayout.Entities[0].EntityIdx;
            }
            else
            {
                // Any other layout change keeps the saved positions and does not force a
                // rearrange.
                m_forceRearrange = false;
            }

        }

        protected override void LayoutFailedReceived()
        {
            base.LayoutFailedReceived();

            // Hides the gauges and disables the control until a result is displayed again;
            // DisplayLayoutResult makes the canvas visible.
            Canvas.Visibility = Visibility.Collapsed;
            this.IsEnabled = false;
        }

        public override void LayoutResult()
        {
            MouseManager.SetWait();

            // IsLayoutRendered stays false until ArrangeGauges completes, which can happen after
            // several layout passes.
            this.IsRenderFailedMessage = String.Empty;
            IsLayoutRendered = false;
            // Exceptions from displaying are swallowed, and the finally block always restores the
            // cursor.
            try
            {
                this.DisplayLayoutResult();
            }
            catch
            {
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }

        protected override void DisplayLayoutResult()
        {
            // Undoes the hiding done by LayoutFailedReceived.
            Canvas.Visibility = Visibility.Visible;

            // Alerts are shown only when a layout with a cockpit cube exists.
            Canvas.ShowAlert = this.Layout != null &&
                ((CockpitLayout)this.Layout).CockpitCube != null &&
                ((CockpitLayout)this.Layout).CockpitCube.AlertType != AlertTypeEnum.NoAlert;
            // Canvas flags are refreshed from the configuration before the gauges are rebuilt, so
            // new gauges see the current settings.
            Canvas.DisableBackgroundFilling = this.CockpitConfigurationProperties.DisableBackgroundFilling;
            Canvas.CanvasStretch = this.CockpitConfigurationProperties.StretchCanvas;

            //reset background if requested by a layout update
            m_Canvas.UnFillBackground();

            // AutoArrange always forces a fresh flow layout; otherwise only a pending
            // m_forceRearrange from LayoutModified does. Parse errors are swallowed.
            try
            {
                if (CockpitConfigurationProperties.AutoArrange)
                {
                    ParseData(true);
                }
                else
                {
                    ParseData(m_forceRearrange);
                }
            }
            catch
            {
            }

            // The forced rearrange is consumed by this one display.
            m_forceRearrange = false;
        }

        


        /// <summary>
        /// Arranges the gauges.
        /// </summary>
        public void ArrangeGauges(bool blnForceRearrange)
        {
            // Lays gauges out left to right, wrapping to a new row, with a 2-pixel gap. Saved
            // positions win over the flow. The running cursor x,y follows each saved gauge, so the
            // gauges after it continue from that spot.
            double y = 0;
            double x = 0;
            double w = 0;
            double h = 0;

            // A fresh layout is computed when forced or when nothing is saved; otherwise w and h
            // stay 0 and each gauge keeps its own or saved size.
            if (blnForceRearrange || CockpitPositions == null || CockpitPositions.Count == 0)
            {
                foreach (AbstractGauge gauge in Canvas.Children)
                {
                    //do not remove
                    if (gauge.RenderSize.Height == 0)
                    {
                        // A gauge with zero rendered height has not been measured yet, so the
                        // whole arrange is retried after the next layout pass.
                        if (gauge.RenderSize.Height == 0)
                        {
                            //execute rearrange after rendering
                            this.LayoutUpdated += ForceRearrange_LayoutUpdated;

                            // Returns before anything is moved; ForceRearrange_LayoutUpdated calls
                            // back with blnForceRearrange set to true.
                            return;
                        }
                    }
                }
                // Clearing the table means the loop below finds no saved positions, and
                // UpdateCockpitPosition rebuilds the table at the end.
                CockpitPositions = null;
                m_savePositions = true;

                // Every gauge gets the size of the widest and of the tallest gauge, giving uniform
                // cells; for example, gauges of 100x80 and 120x60 both become 120x80.
                foreach (AbstractGauge gauge in Canvas.Children)
                {
                    if (gauge.ActualWidth > w)
                    {
                        w = gauge.ActualWidth;
                    }
                    if (gauge.ActualHeight > h)
                    {
                        h = gauge.ActualHeight;
                    }
                }
            }
            foreach (AbstractGauge gauge in Canvas.Children)
            {
                CockpitPosition pos = null;
                // A gauge that an earlier pass has sized already carries the GaugeSize percentage.
                bool alreadySized = !double.IsNaN(gauge.Width);
                double gaugewidth = w == 0 ? gauge.ActualWidth : w;
                double gaugeheight = h == 0 ? gauge.ActualHeight : h;
                // Only titled gauges can have a saved position, because UpdateCockpitPosition
                // never stores untitled ones.
                if (CockpitPositions != null && gauge.Title != null && CockpitPositions.ContainsKey(gauge.Title))
                {
                    pos = CockpitPositions[gauge.Title];
                }
                if (pos != null)
                {

                    // A missing Top or Left in a saved entry is filled in from the flow cursor; a
                    // present one moves the cursor instead.
                    if (double.IsNaN(pos.Top))
                    {
                        pos.Top = y;
                    }
                    else
                    {
                        y = pos.Top;
                    }
                    if (double.IsNaN(pos.Left))
                    {
                        pos.Left = x;
                    }
                    else
                    {
                        x = pos.Left;
                    }
                    // A zero or NaN saved size is filled from the computed size; a real saved size
                    // is applied to the gauge.
                    if (double.IsNaN(pos.Height) || pos.Height == 0)
                    {
                        pos.Height = gaugeheight;
                    }
                    else
                    {
                        gaugeheight = pos.Height;
                        gauge.Height = gaugeheight;
                    }
                    if (double.IsNaN(pos.Width) || pos.Width == 0)
                    {
                        pos.Width = gaugewidth;
                    }
                    else
                    {
                        gaugewidth = pos.Width;
                        gauge.Width = gaugewidth;
                    }
                }
                else
                {
                    // A gauge with no saved position gets the common size. With w/h at 0 (saved
                    // positions for other gauges), it keeps its own actual size.
                    gauge.Width = gaugewidth;
                    gauge.Height = gaugeheight;
                }


                // The flow cursor is applied before GaugeSize scaling, so the scaling changes the
                // spacing to the next gauge but not this gauge's own position.
                InkCanvas.SetLeft(gauge, x);
                InkCanvas.SetTop(gauge, y);



                // GaugeSize is a percentage. For example, 80 scales a 200x150 gauge to 160x120,
                // and the flow below uses the scaled size. It is applied once, to a new gauge.
                if (CockpitConfigurationProperties.GaugeSize != 100 && !alreadySized)
                {
                    // GaugeSize scales from the uniform cell or saved size, and the scaled values
                    // drive the wrap test below.
                    gauge.Height = (gaugeheight * CockpitConfigurationProperties.GaugeSize) / 100;
                    gaugeheight = gauge.Height;
                    gauge.Width = (gaugewidth * CockpitConfigurationProperties.GaugeSize) / 100;
                    gaugewidth = gauge.Width;
                }

                // Wraps when the room left after this gauge is no more than one more gauge plus
                // its gap. For example, with a width of 500 and gauges 150 wide, the checks give
                // 348 and 196 (advance) and then 44 (wrap), so 3 fit per row. Width is used when
                // ActualWidth is still 0.
                if (((this.ActualWidth == 0 ? this.Width : this.ActualWidth) - (x + gaugewidth + 2)) <= (gaugewidth + 2))
                {
                    x = 0;
                    y += gaugeheight + 2;
                }
                else
                {
                    x += gaugewidth + 2;
                }
            }
            // After a forced flow, or when no table exists, the table is rebuilt from the final
            // positions.
            if (blnForceRearrange || CockpitPositions == null)
            {
                UpdateCockpitPosition();
            }
            // A maximized cockpit always fills its background; otherwise the canvas decides
            // whether filling is needed.
            if (isMaximized)
            {
                Canvas.FillBackground();
            }
            else
            {
                Canvas.CheckIfFillingIsNeeded();
            }

            // Marks the render as done for the flag that LayoutResult cleared.
            this.IsLayoutRendered = true;  
        }

        void ForceRearrange_LayoutUpdated(object sender, EventArgs e)
        {
            // One-shot retry: the handler detaches before arranging again, and a further
            // zero-height gauge attaches it again.
            this.LayoutUpdated -= ForceRearrange_LayoutUpdated;
            ArrangeGauges(true);
        }


        /// <summary>
        /// Reads the cockpit cube's value column (and the alert column, if any) from the result.
        /// Data rows start at index 2. A first pass finds the ranges; a second pass builds one
        /// gauge per parseable row, and arranging waits until every gauge has drawn.
        /// </summary>
        private void ParseData(bool blnForceRearrange)
        {
            CockpitLayout localLayout = (CockpitLayout)Layout;
            if (localLayout.CockpitCube == null || Result == null)
            {
                return;
            }

            // Reverse works as a one-shot command: it is copied onto the cube's ReverseAlert and
            // then switched off in the configuration.
            if (CockpitConfigurationProperties.Reverse)
            {
                localLayout.CockpitCube.ReverseAlert = true;
                CockpitConfigurationProperties.Reverse = false;
            }

            // The swap of the alert range further down can also turn reverse on for this run only.
            Boolean reverse = localLayout.CockpitCube.ReverseAlert;

            int valueCol = localLayout.CoreLayout.GetColumnPositionInResult(localLayout.CockpitCube.ID, Result);
            int alertCol = localLayout.CoreLayout.GetColumnPositionInResult(localLayout.CockpitCube.AlertByBlockID, Result);
            double minVal = double.MaxValue;
            double maxVal = double.MinValue;

            // minore, maggiore per la riga visibile
            double visibleMin = double.MaxValue;
            double visibleMax = double.MinValue;

            // The alert range runs from the first alert's value to the value returned by
            // AlertUtils.RecursiveGetLastValue for that alert.
            double minAlert = localLayout.CockpitCube.FirstAlert.ValueWrapper.Value;
            double maxAlert = AlertUtils.RecursiveGetLastValue(localLayout.CockpitCube.FirstAlert, null);
            for (int index = 2; index < Result.Values.GetLength(0); index++)
            {
                // Null cells are written back into the shared Result as 0, so later readers of
                // this result see 0 too.
                if (Result.Values[index, valueCol] == null)
                {
                    Result.Values[index, valueCol] = 0;
                }
                double value;
                if (double.TryParse(Result.Values[index, valueCol].ToString(), out value))
                {
                    if (minVal > value)
                    {
                        minVal = value;
                    }
                    if (maxVal < value)
                    {
                        maxVal = value;
                    }

                    if (Result.SpreadRowAttributes[index].LTVGtype == LTVGenum.Value)
                    {
                        if (visibleMin > value)
                        {
                            visibleMin = value; 
                        }
                        if (visibleMax < value)
                        {
                            visibleMax = value; 
                        }
                    }
                }
            }
            // The axis name is taken from the Extended value of the layout's first row entity.
            string axisName = LayoutUtilities.GetRowEntities(localLayout.CoreLayout, null)[0].Extended;
            double min;
            double max;
            // Equal alert bounds fall back to the data range. Multi gauges keep the alert range as
            // it is. Other gauges order the range and pad it by half its width on each side:
            // alerts 80 and 60 swap to 60..80 with reverse on, and the padding of 10 gives 50..90.
            if (minAlert == maxAlert)
            {
                min = minVal;
                max = maxVal;
            }
            else
            {
                if (this.CockpitConfigurationProperties.GaugeType == GaugeType.MultyAlarmGauge ||
                    this.CockpitConfigurationProperties.GaugeType == GaugeType.MultyVarcoStdGauge)
                {
                    min = minAlert;
                    max = maxAlert;
                }
                else
                {
                    min = minAlert;
                    max = maxAlert;

                    if (min > max)
                    {
                        double temp = min;
                        min = max;
                        max = temp;
                        reverse = true;
                    }

                    double diff = max - min;

                    min -= diff / 2;
                    max += diff / 2;
                }
            }

            this.m_AxisName = axisName;


            this.m_GaugeName = this.CockpitConfigurationProperties.GaugeType;

            // Old gauges are removed only after the ranges are computed; rows that fail to parse
            // get no gauge.
            this.Canvas.Children.Clear();

            int addedGauges = 0;
            int renderedGauges = 0;

            for (int index = 2; index < Result.Values.GetLength(0); index++)
            {
                if (Result.Values[index, valueCol] == null)
                {
                    Result.Values[index, valueCol] = 0;
                }
                double value;
                if (double.TryParse(Result.Values[index, valueCol].ToString(), out value))
                {
                    AbstractGauge g = GaugeFactory.CreateGaugeFromType(CockpitConfigurationProperties.GaugeType);
                    g.RowPosition = index;
                    g.DecDigits = localLayout.CockpitCube.DecDigits;

                    // A scale is drawn only when both ScaleMin and ScaleMax text are set. Text
                    // that does not parse leaves that bound at the gauge's own value while
                    // CanDrawScale stays true.
                    if (!string.IsNullOrEmpty(CockpitConfigurationProperties.ScaleMin)
                        && !string.IsNullOrEmpty(CockpitConfigurationProperties.ScaleMax))
                    {
                        g.CanDrawScale = true;

                        double scaleVal;
                        if (double.TryParse(CockpitConfigurationProperties.ScaleMin, out scaleVal))
                        {
                            g.MinScale = scaleVal;
                        }

                        if (double.TryParse(CockpitConfigurationProperties.ScaleMax, out scaleVal))
                        {
                            g.MaxScale = scaleVal;
                        }
                    }
                    else
                    {
                        g.CanDrawScale = false;
                    }

                    // The trimmed text of column 1 becomes the gauge title, which is also its key
                    // in CockpitPositions.
                    g.Title = Result.Values[index, 1].ToString().Trim();
                    // When the range is flat, for example every row at 50 with no alert spread,
                    // the range becomes 0..100, placing the value mid-scale. A value of 0 gives
                    // the range 0..0.
                    if (min != max)
                    {
                        g.Min = min;
                        g.Max = max;
                    }
                    else
                    {
                        g.Min = 0;
                        g.Max = 2 * value;
                    }
                    g.Value = value;

                    g.Reverse = reverse;

                    // Alert gauges also get the visible-row range. Their alert input defaults to
                    // the gauge's own value and is replaced by the alert column's value when that
                    // column exists at an index above 0 and parses.
                    AbstractAlert alertGauge = g as AbstractAlert;
                    if (alertGauge != null)
                    {
                        alertGauge.ResultMin = visibleMin;
                        alertGauge.ResultMax = visibleMax;
                        alertGauge.EnableAlertsDesaturation = CockpitConfigurationProperties.EnableAlertsDesaturation;

                        //gli alert possono arrivare anche a blocchi distanti dalla riga di valore 
                        alertGauge.AlertByValue = value;
                        if (alertCol > 0)
                        {
                            if (Result.Values[index, alertCol] == null)
                            {
                                Result.Values[index, alertCol] = 0;
                            }
                            double alertValue;
                            if (double.TryParse(Result.Values[index, alertCol].ToString(), out alertValue))
                            {
                                alertGauge.AlertByValue = alertValue;
                            }
                        }
                    }



                    Canvas.Children.Add(g);

                    addedGauges++;

                    // Each gauge's first LayoutUpdated counts it as rendered and unsubscribes; the
                    // handler that brings the count up to addedGauges runs ArrangeGauges.
                    EventHandler handler = null;
                    handler = ((EventHandler)((a, b) =>
                    {
                        renderedGauges++;
                        g.LayoutUpdated -= handler;
                        if (renderedGauges == addedGauges)
                        {
                            ArrangeGauges(blnForceRearrange);
                        }
                    }));
                    g.LayoutUpdated += handler;
                    // The gauge draws with the cube, the printing flag and the brush, foreground
                    // and font settings from the configuration.
                    g.DrawGauge(this, localLayout.CockpitCube, m_printing, CockpitConfigurationProperties.GaugeBrush, CockpitConfigurationProperties.Foreground, CockpitConfigurationProperties.FontFamily, CockpitConfigurationProperties.FontStyle, CockpitConfigurationProperties.FontSize, CockpitConfigurationProperties.FontWeight);
                }
            }
            // With no gauges there is no LayoutUpdated to wait for, so arranging happens right
            // away, which also updates the fill and the rendered flag.
            if (addedGauges == 0)
            {
                ArrangeGauges(blnForceRearrange);
            }

            // After the next layout pass, SaveCockpitPositions records the positions if a save was
            // armed.
            this.LayoutUpdated += CockpitControl_LayoutUpdated;
            this.UpdateLayout();
        }

        void CockpitControl_LayoutUpdated(object sender, EventArgs e)
        {
            // Detaches first, so positions are saved once per armed pass rather than on every
            // layout update.
            this.LayoutUpdated -= CockpitControl_LayoutUpdated;
            SaveCockpitPositions();
        }

        public override void PrintingCompleted()
        {
            base.PrintingCompleted();
            // Clearing the flag after the base call means any redraw from now on uses normal
            // drawing.
            m_printing = false;
        }

        public override void PrepareForPrinting()
        {
            base.PrepareForPrinting();
            // Ensures the canvas sits in the grid with at least one gauge even when the control
            // was never loaded, as in off-screen rendering.
            ManageLoadedEvent();
            m_printing = true;
        }


        #region Events

        void Canvas_SelectionResizing(object sender, InkCanvasSelectionEditingEventArgs e)
        {
            // With SameSize on, every gauge follows the rectangle being resized live, not only the
            // selected one.
            if (CockpitConfigurationProperties.SameSize)
            {
                foreach (var b in this.Canvas.Children)
                {
                    if (b is AbstractGauge)
                    {
                        ((AbstractGauge)b).Height = e.NewRectangle.Height;
                        ((AbstractGauge)b).Width = e.NewRectangle.Width;
                    }
                }

            }
        }

        void Canvas_SelectionMoved(object sender, System.EventArgs e)
        {
            // After a drag, the positions and current sizes of all gauges are recorded again.
            UpdateCockpitPosition();
        }
        #endregion

        #region CockpitPosition

        void SaveCockpitPositions()
        {

            // Saves only when the table is empty or null, there are gauges, and a save was armed;
            // clearing the flag limits this to one save per reset.
            if ((CockpitPositions == null || CockpitPositions.Count == 0) && Canvas.Children.Count > 0
                && m_savePositions)
            {
                CockpitPositions = new CockpitPositionHashtable();
                UpdateCockpitPosition();
                m_savePositions = false;
            }
        }

        void UpdateCockpitPosition()
        {
            // A missing table is created here, so the recording below always has a table to write
            // to.
            if (CockpitPositions == null)
            {
                CockpitPositions = new CockpitPositionHashtable();
            }

            if (CockpitPositions != null)
            {

                // Each gauge's current Left, Top and actual size replace the entry for its title.
                // Untitled gauges are skipped, and entries for titles no longer on the canvas stay
                // in the table.
                foreach (UIElement elem in Canvas.Children)
                {
                    if (elem is AbstractGauge)
                    {
                        CockpitPosition position = new CockpitPosition();
                        position.Left = InkCanvas.GetLeft(elem);
                        position.Top = InkCanvas.GetTop(elem);
                        position.Width = ((AbstractGauge)elem).ActualWidth;
                        position.Height = ((AbstractGauge)elem).ActualHeight;

                        if (!String.IsNullOrEmpty(((AbstractGauge)elem).Title))
                            CockpitPositions.AddOrReplace(((AbstractGauge)elem).Title, position);
                    }
                }
            }
        }
        #endregion


        #region IDrillableControl Members

        public void ConfigureDrilldown(AbstractGauge e)
        {
            // Does nothing when there is no layout or when the gauge's row lies past the row
            // attributes.
            if (this.Layout == null || e.RowPosition >= this.Result.SpreadRowAttributes.Length) return;
            SpreadRowAttribute rowAttribute = this.Result.SpreadRowAttributes[e.RowPosition];

            this.ConfigureDrillDown(rowAttribute);
        }

        public void CheckForMasterLayout(AbstractGauge e)
        {
            // Does nothing without a layout or result, for a row out of range, or when the layout
            // has no row entities.
            if (this.Layout == null || this.Result == null || e.RowPosition >= this.Result.SpreadRowAttributes.Length
                || this.Layout.CoreLayout.ByRowIdx.Count == 0) return;
            SpreadRowAttribute rowAttribute = this.Result.SpreadRowAttributes[e.RowPosition];

            // A master layout applies its filter for the clicked row. Otherwise a global drilldown
            // stored under key 0 takes precedence, and only without it does the row drilldown run.
            if (this.IsMasterLayout)
            {
                this.ApplyMaster(rowAttribute);
            }
            else
            {
                //Check if there is a global drilldown provided by the ProcessResult procedure
                if (this.Layout.DrillDownActions.ContainsKey(0))
                {
                    this.OpenDrillDownWindow(this.Layout.DrillDownActions[0], rowAttribute);
                    return;
                }

                this.ConfigureDrillDown(rowAttribute);
            }
        }

        #endregion

        public override void SetControlForMaximization()
        {
            base.SetControlForMaximization();
            isMaximized = true;

            // Editing is turned off, and isMaximized keeps ManageLoadedEvent and the design-mode
            // handler from turning it back on.
            this.Canvas.EditingMode = InkCanvasEditingMode.None;
        }

        public override string GetObjectFriendlyName
        {
            get { return BoardUtilities.Globalization.Localize.Me("Cockpit"); }
        }

        protected override void SetMainBackground(Brush background)
        {
            // The background goes on the grid behind the canvas rather than on the control itself.
            this.CockpitGrid.Background = background;
        }

    }
}
