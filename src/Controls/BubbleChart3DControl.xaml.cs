/*
 * Shows a bubble chart whose axes can be swapped or reassigned, and turns the same chart into a
 * PNG with clickable regions for Silverlight, mobile and iOS clients. Layout results become a
 * BubbleData object in DisplayLayoutResult and ParseData, which DrawBubbles hands to the inner
 * bubbleChart element, shared through the Data property. Axis names are dragged from a list and
 * dropped on the axis labels, which rewrites the layout blocks and plays a fade storyboard pair
 * that redraws the bubbles in the middle. The swap buttons instead snapshot the canvas onto faces
 * of a 3D cube and rotate it, and the animationStarted flag and m_backStory chain these
 * storyboards together. RenderControl reuses the printing hooks and saves, then restores, rotation
 * and background around the snapshot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardServerInterface;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using DravaBex.Controls;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for BubbleChart3DControl.xaml
    /// </summary>
    public partial class BubbleChart3DControl : 
	BoardToolboxControlWithLayout, BoardSharedStructures.IAddinToolboxControl, BoardSilverlightSharedStructures.IBoardBubbleChartControl, BoardUtilities.IDrillableControl, BoardUtilities.ISelectingControl, BoardUtilities.INotAdjustAspectRatio, IMobileControlProvider, ISilverlightControlProvider
    {
        /// <summary>
        /// Silverlight path: renders into the temporary folder with no file prefix, fills the data
        /// table using the tuner list from MergeATOandMasterForSilverlight, and keeps the default
        /// forced garbage collection after the snapshot.
        /// </summary>
        public TransitToolboxControl AddSilverlightControl(System.Collections.Generic.List<TransitToolboxControl> targetList, BoardSharedStructures.ClientFilters clientFilters, BoardSharedStructures.ServerFilters serverFilters, BoardServerInterface.BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardServerInterface.BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, BoardSharedStructures.Screen screen)
        {
			return RenderControl(targetList, clientFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, BoardClientLibrary.SilverlightUtils.GetTempPath(), true, MergeATOandMasterForSilverlight());
        }

        /// <summary>
        /// Mobile path: renders with no target list, an empty master guid and no data table, names
        /// the file with the "mob-" prefix, and wraps the result in a BoardMobileImage that also
        /// carries the remote folder and the drill screen of the layout.
        /// </summary>
        public BoardMobileControl RenderMobileControl(BoardSharedStructures.ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, BoardSharedStructures.Screen scr, string imageFolderPath, string remoteImageFolderPath, bool forceColors)
        {
			TransitImageControl imageControl = RenderControl(null, clientFilters, layoutResults, ExecuteLayoutCallback, Guid.Empty, imageFolderPath, false, new List<int>(), "mob-");

			return new BoardMobileImage(imageControl, remoteImageFolderPath, Utils.GetDrillScreen(Layout));
        }

        /// <summary>
        /// iOS path: takes the client filters from the layout result itself, writes into the mobile
        /// cache folder with the "ios-" prefix, and passes false for forceGC.
        /// </summary>
        public TransitImageControl RenderImageForiOS(BoardLayoutDirectProxyResult layoutResults)
        {
			return RenderControl(null, layoutResults.clientFilters, layoutResults, null, Guid.Empty, BoardSharedStructures.SilverlightServerSettings.Default.GetMobileCachePath(), false, new List<int>(), "ios-", false);
        }

		/// <summary>
		/// Every render path ends here. The order is: execute the layout, optionally fill the data
		/// table, enter print state, zero the rotation, fix the size, draw the result, measure and
		/// arrange, then snapshot. After the snapshot the background, rotation and print state are
		/// restored, and only then are the clickable regions read from the laid-out bubble buttons.
		/// </summary>
		private TransitImageControl RenderControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, string ImageFolderPath, bool fillDataTable, List<int> ATOtuners, string imageNamePrefix = "", bool forceGC = true)
		{
			// The target's ImageID becomes part of the PNG file name below, and its size and
			// clickable sections are filled in by this method.
			TransitImageControl target = new TransitImageControl(this, masterObjectGuid);
			
			// Runs the layout and adds the target to targetList, so Result and Layout are up to
			// date before anything is drawn.
			ExecuteLayoutAndAddSilverlightControl(target, targetList, layoutResults, ExecuteLayoutCallback);

			if (fillDataTable)
			{
				// Only the Silverlight path asks for this, so mobile and iOS images carry no data
				// table.
				DataTableUtils.FillDataTable(target, Layout, Result, new DataViewConfigurationProperties(), null, true, GetLastLayoutAnalysis(clientFilters), false, clientFilters, ATOtuners);
			}

			// Deactivate drop shadow to avoid rendering it in image			
			DeactivateDropShadow();

			// Prepare the control for printing
			PrepareForPrinting(false);

			// Deactivate rotation of the control to keep it unrotated while creating the image
			double currentActiveRotation = GetActiveRotation();
			// The previous rotation is stored in currentActiveRotation and put back right after
			// the snapshot.
			ActivateRotation(0);

			// Retrieve control size and render control to .png file						
			int realWidth, realHeight;

			// A control without a usable explicit size gets one here. For example, Width NaN,
			// ActualWidth 0 and desired width 640 make Width 640, and the target gets the same
			// size, so later measurements have a fixed box.
			if (double.IsNaN(Width) || double.IsNaN(Height) || Width <= 0 || Height <= 0)
			{
				Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

				Width = Math.Max(ActualWidth, DesiredSize.Width);
				Height = Math.Max(ActualHeight, DesiredSize.Height);

				target.Width = Width;
				target.Height = Height;
			}

			if (Layout != null)
			{
				// Draws the bubbles for the fresh Result before the final measure, so the snapshot
				// shows the data and not an empty chart.
				DisplayLayoutResult();
			}

			// Measuring with unlimited space again picks up the bubbles and labels that were just
			// drawn.
			Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

			// Desired sizes are truncated to whole pixels. For example, 640.7 x 480.2 becomes 640
			// x 480, and the control is arranged at exactly that rectangle.
			realWidth = (int)(DesiredSize.Width);
			realHeight = (int)(DesiredSize.Height);

			Arrange(new Rect(0, 0, realWidth, realHeight));

			// Also update layout to retrieve correct rendering of control			
			UpdateLayout();

			// The saved image is two pixels narrower and shorter than the arranged control, so 640
			// x 480 gives 638 x 478. The clickable offset below is shifted by one pixel on each
			// axis.
			target.ImageWidht = realWidth - 2;
			target.ImageHeight = realHeight - 2;

			Brush originalBackground = null;

			// Only an ImageBrush background is replaced with transparent for the snapshot. Any
			// other brush stays in the image, and originalBackground remains null so no restore
			// happens.
			if (ConfigurationProperties.Background is ImageBrush)
			{
				originalBackground = ConfigurationProperties.Background;
				ConfigurationProperties.Background = Brushes.Transparent;
			}

			// The path is folder, backslash, prefix, ImageID and ".png" at 96 dpi. For example,
			// the mobile path writes "mob-" followed by the id into imageFolderPath.
			Utils.SaveBitmapImageSnapshot(panel, target.ImageWidht, target.ImageHeight, ImageFolderPath + @"\" + imageNamePrefix + target.ImageID + ".png", 96, forceGC);

			if (originalBackground != null)
			{
				ConfigurationProperties.Background = originalBackground;
			}

			ActivateRotation(currentActiveRotation);

			// The areas of the lables are computed from the bubbles coordinates which are computed from (0,0) instead from the relative to the render control occupied...
			Point offset = BoardClientUtils.GetRelativePosition(Control.ChartAreaCanvas, panel, new Point());
			// Bubble button margins are relative to the chart area canvas, so the canvas position
			// inside panel is added to place each region on the saved image.
			offset.X = offset.X +1;
			offset.Y = offset.Y +1;

			// Restore control to default state
			PrintingCompleted(false);

			// One region for each drawn point that has a button. Position is the button margin
			// plus the offset. When an explicit Width or Height is greater than zero the rendered
			// size is used, otherwise the explicit value itself. Tooltip is the point name and
			// text on two lines, and RowPosition is the point id, which drilldown uses as a row
			// index.
			target.ClickableSections = new List<ClickableSection>();
			foreach (TriPoint p in Data.Data.Where(x => x.Button != null && x.Drawn))
				target.ClickableSections.Add(new ClickableSection { X = p.Button.Margin.Left + offset.X, Y = p.Button.Margin.Top + offset.Y, Width = p.Button.Width > 0 ? p.Button.RenderSize.Width : p.Button.Width, Height = p.Button.Height > 0 ? p.Button.RenderSize.Height : p.Button.Height, Tooltip = p.Name + "\r\n" + p.PointText, RowPosition = p.ID.Id });

			return target;			
		}


        /// <summary>
        /// The bubble data lives in the inner bubbleChart element; this property only forwards to
        /// it and raises the change notification. It is hidden from designer and XML serialization
        /// because it is rebuilt from the layout result.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public BubbleData Data
        {
            get
            {
                return Control.data;
            }
            set
            {
                Control.data = value;
                NotifyPropertyChanged("Data");
            }
        }

        /// <summary>
        /// Created empty in the constructor; hidden from designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections { get; set; }

        public override Layout GetDefaultLayout()
        {
			// A control not yet placed on a screen gets a layout with no default database.
			return new BubbleChartLayout(OwnerScreenObj == null ? null : OwnerScreenObj.DefaultDatabase);
        }

        public override CoreLayout GetLayoutForSilverlightLayoutExecution()
        {
            // Silverlight execution sends the same layout that is added to the layout proxy.
            return GetLayoutToAddToLayoutProxy();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public Visibility ToolbarVisibility
        {
            get
            {
                // The toolbar is hidden only on master layout screens; a control with no owner
                // screen shows it.
                if (OwnerScreenObj == null || OwnerScreenObj.ScreenType != ScreenType.MasterLayout)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        #region Styling
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BubbleChart3DConfigurationProperties BubbleChart3DConfigurationProperties
        {
            // Typed view of ConfigurationProperties; the cast throws if an object of another type
            // was assigned through the base property.
            get { return (BubbleChart3DConfigurationProperties)ConfigurationProperties; }
            set
            {
                ConfigurationProperties = value;
                NotifyPropertyChanged("BubbleChart3DConfigurationProperties");
            }
        }

        /// <summary>
        /// Overridden so the configuration object is serialized as visible designer content, unlike
        /// the typed wrapper above.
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
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<FormattingObject> FormattingObject
        {
            // Each read clears the cached list and refills it with the same six element names
            // (caption, the four axes and the legend), so callers always get this fixed set.
            get
            {
                if (_formattingObject == null)
                {
                    _formattingObject = new List<FormattingObject>();
                }
                _formattingObject.Clear();
                _formattingObject.Add(new FormattingObject("Caption"));
                _formattingObject.Add(new FormattingObject("AxisX"));
                _formattingObject.Add(new FormattingObject("AxisY"));
                _formattingObject.Add(new FormattingObject("SecondaryAxisX"));
                _formattingObject.Add(new FormattingObject("SecondaryAxisY"));
                _formattingObject.Add(new FormattingObject("Legend"));
                return _formattingObject;
            }
            set
            {
                _formattingObject = value;
            }
        }

        List<FormattingObject> _formattingObject;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            // Built once on first read: the four bubble chart configurators come first, then those
            // of the base class. Dispose sets the cache to null, so a later read rebuilds it.
            get
            {
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    _ribbonConfigurationControls.Add(new BubbleChart3DConfigurator());
                    _ribbonConfigurationControls.Add(new BubbleChart3DConfiguratorLabels());
                    _ribbonConfigurationControls.Add(new FontConfiguration());
                    _ribbonConfigurationControls.Add(new MasterLayoutConfigurationControl());
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            // Same order and caching as the ribbon collection, but for the configuration window.
            get
            {
                if (_windowConfigurationControls == null)
                {
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    _windowConfigurationControls.Add(new BubbleChart3DConfigurator());
                    _windowConfigurationControls.Add(new BubbleChart3DConfiguratorLabels());
                    _windowConfigurationControls.Add(new FontConfiguration());
                    _windowConfigurationControls.Add(new MasterLayoutConfigurationControl());
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }
                return _windowConfigurationControls;
            }
        }

        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;
        #endregion

        /// <summary>
        /// Set on mouse down over an axis list item and cleared once DoDragDrop returns, so a drag
        /// starts only from a press inside this control.
        /// </summary>
        bool dragStarted = false;
        /// <summary>
        /// True from the moment a fade or rotation starts until Story_Completed or
        /// BackStoryCompleted clears it. While true, swap clicks and new drags are ignored.
        /// </summary>
        bool animationStarted = false;
        /// <summary>
        /// Second rotation storyboard of a swap. It is stored by the click handler, played from
        /// Story_Completed, and cleared in BackStoryCompleted.
        /// </summary>
        private Storyboard m_backStory = null;

        /// <summary>
        /// Selects which cube face SetCubeFace paints.
        /// </summary>
        enum DIRECTION { LEFT, RIGTH, UP, DOWN };

        /// <summary>
        /// True only between PrepareForPrinting(true) and PrintingCompleted.
        /// LabelAreaCanvasVisibility reads it to choose between the print and screen tooltip
        /// settings.
        /// </summary>
        bool IsPrintingAndManageTooltip = false;

		#region BubblesStuff

        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BubbleChartControl Control
        {
            // The bubbleChart element declared in the XAML; all bubble data and drawing go through
            // it.
            get
            {
                return bubbleChart;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsClusterized
        {
            // Clustering flags are kept only on the inner chart; these properties pass them
            // through for designer serialization.
            get { return Control.IsClusterized; }
            set { Control.IsClusterized = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsShowingClusters
        {
            get { return Control.IsShowingClusters; }
            set { Control.IsShowingClusters = value; }
        }
        #endregion

        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string BubbleChartCaption
        {
            get
            {
                // The title is looked up only when the owner screen exists in the current context;
                // otherwise the caption is empty. DrawBubbles raises the change so bindings read
                // it again after each redraw.
                if (BoardContext.Current.DoesTheScreenExist(OwnerScreen))
                {
                    return LayoutUtilities.GetToolboxControlTitle(OwnerScreenObj, Layout);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Default constructor for the bubblechart object.
        /// </summary>
        public BubbleChart3DControl()
        {
            // The configuration object is assigned before InitializeComponent.
            ConfigurationProperties = new BubbleChart3DConfigurationProperties();
            InitializeComponent();
            // bubbleChart exists only after InitializeComponent, so the reset has to come after
            // it. Data is then set and used as DataContext, and the 2D presenter starts visible
            // with the 3D viewport hidden until a swap rotation.
            bubbleChart.ResetToDefault(this);
            Data = new BubbleData();
            DataContext = Data;
            viewPort3D.Visibility = Visibility.Hidden;
            presenter.Visibility = Visibility.Visible;
            // Both drilldown handlers attached here are detached in Dispose.
            bubbleChart.OpenDrilldown += new BubbleChartControl.DrillDownHandler(BubbleChart_OpenDrilldown);
            bubbleChart.ConfigureDrilldown += new BubbleChartControl.DrillDownHandler(BubbleChart_ConfigureDrilldown);
            CurrentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>();
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            // Double dispatch: the visitor gets the concrete control type.
            visitor.Visit(this);
        }
        
        void BubbleChart_ConfigureDrilldown(int rowPosition)
        {            
            // Events are ignored when no layout or result is loaded, or when the row index is past
            // the end of SpreadRowAttributes.
            if (Layout != null && Result != null && rowPosition < Result.SpreadRowAttributes.Length)
            {
                SpreadRowAttribute sra = Result.SpreadRowAttributes[rowPosition];                

                ConfigureDrillDown(sra);
            }
        }

        void BubbleChart_OpenDrilldown(int rowPosition)
        {            
            if (Layout != null && Result != null && rowPosition < Result.SpreadRowAttributes.Length)
            {
                SpreadRowAttribute sra = Result.SpreadRowAttributes[rowPosition];

                // On a master layout a bubble click applies the row as master and does not drill.
                if (IsMasterLayout)
                {
                    ApplyMaster(sra);
                    return;
                }

                // Drilldown action 0 opens a drill window for the row; when that action is not
                // defined, the click opens drilldown configuration instead.
                if (Layout.DrillDownActions.ContainsKey(0))
                {
                    OpenDrillDownWindow(Layout.DrillDownActions[0], sra);
                }
                else
                {
                    ConfigureDrillDown(sra);
                }
            }
        }

        public override void Dispose()
        {            
            // Removing a newly built delegate works because delegates compare equal when they
            // point at the same target and method.
            bubbleChart.OpenDrilldown -= new BubbleChartControl.DrillDownHandler(BubbleChart_OpenDrilldown);
            bubbleChart.ConfigureDrilldown -= new BubbleChartControl.DrillDownHandler(BubbleChart_ConfigureDrilldown);

            // The Data setter writes into bubbleChart, so it runs before Content is cleared. The
            // cached configurator collections and storyboard are dropped before the base dispose.
            Data = null;
            _ribbonConfigurationControls = null;
            _windowConfigurationControls = null;
            m_backStory = null;
            DataContext = null;
            Content = null;

            base.Dispose();
        }

        private void InitCube()
        {
            double width = panel.ActualWidth;
            double height = panel.ActualHeight;
            ImageBrush ibBack = new ImageBrush();
            // Loads the axes picture from the BoardToolbox assembly resources as a pack URI.
            ibBack.ImageSource = new BitmapImage(new Uri("pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/assi.png"));
            // Each GeometryModel3D child of cube gets the picture as the brush of the first
            // material in its MaterialGroup; the casts throw if a model is built differently.
            foreach(ModelVisual3D visual3d in cube.Children)
            {
                if(visual3d.Content is GeometryModel3D)
                {
                    MaterialGroup mg = (MaterialGroup)((GeometryModel3D)visual3d.Content).Material;
                    DiffuseMaterial dm = (DiffuseMaterial)mg.Children[0];
                    dm.Brush = ibBack;
                }
            }
        }

        private void SetCurrentCubeFace(System.Windows.Controls.Canvas image)
        {
            // nurbsToPoly2 is the face that receives the snapshot of the chart as it is before a
            // swap.
            ModelVisual3D model = this.nurbsToPoly2;
            CreateFaceBrush(image, model);
        }

        /// <summary>
        /// Renders the canvas at its actual size and 96 dpi, encodes it as a GIF, decodes it again
        /// into a BitmapImage, and sets that as the brush of the model's first material. GIF
        /// encoding limits the face to a 256-colour palette. Models whose content is not a
        /// GeometryModel3D are left unchanged.
        /// </summary>
        private static void CreateFaceBrush(System.Windows.Controls.Canvas image, ModelVisual3D model)
        {
            if (model.Content is GeometryModel3D)
            {
                MaterialGroup mg = (MaterialGroup)((GeometryModel3D)model.Content).Material;
                DiffuseMaterial dm = (DiffuseMaterial)mg.Children[0];
                MemoryStream ms = new MemoryStream();
                RenderTargetBitmap rtb = new RenderTargetBitmap((int)image.ActualWidth, (int)image.ActualHeight, /*x dpi*/ 96, /*y dpi*/  96, PixelFormats.Pbgra32);
                rtb.Render(image);
                GifBitmapEncoder encoder = new GifBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(rtb));
                encoder.Save(ms);
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    // The decoder reads a separate copy of the bytes, so closing the original
                    // stream right after EndInit does not affect the image.
                    bi.StreamSource = new MemoryStream(ms.ToArray());
                    bi.EndInit();
                    ms.Close();
                    ImageBrush ibBack = new ImageBrush();
                    ibBack.ImageSource = bi;
                    dm.Brush = ibBack;
                }
            }
        }

        private void SetCubeFace(DIRECTION dir, System.Windows.Controls.Canvas image)
        {
            ModelVisual3D model;
            // Maps the direction to the face that receives the redrawn chart: LEFT to 5, RIGTH to
            // 4, UP to 1, DOWN to 6; any other value falls back to face 4.
            switch (dir)
            {
                case DIRECTION.LEFT:
                    model = this.nurbsToPoly5;
                    break;
                case DIRECTION.RIGTH:
                    model = this.nurbsToPoly4;
                    break;
                case DIRECTION.UP:
                    model = this.nurbsToPoly1;
                    break;
                case DIRECTION.DOWN:
                    model = this.nurbsToPoly6;
                    break;
                default:
                    model = this.nurbsToPoly4;
                    break;
            }
            CreateFaceBrush(image, model);
        }

        protected override void LayoutFailedReceived()
        {			
            // After the base handling, an empty BubbleData is drawn so old bubbles disappear, and
            // the control stays disabled until DisplayLayoutResult succeeds.
            base.LayoutFailedReceived();
            
            Data = new BubbleData();
            DrawBubbles();
            IsEnabled = false;
        }

        /// <summary>
        /// Displays the LayoutResult.
        /// </summary>
        protected override void DisplayLayoutResult()
        {
            // Without both a layout and a result nothing is drawn and IsEnabled is left as it is.
            if(Layout == null || Result == null)
            {
                return;
            }
            ParseData();

            this.IsEnabled = true;

            // Asks WPF to re-evaluate command CanExecute states now that the control is enabled
            // with data.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Parses the data.
        /// </summary>
        protected void ParseData()
        {
            // Layout must be a BubbleChartLayout or the cast throws. A fresh BubbleData replaces
            // the old one on each call.
            Data = new BubbleData((BubbleChartLayout)Layout, Result);
            DrawBubbles();
        }

        void DrawBubbles()
        {
            // DataContext is switched first so bindings see the new data. The chart is then reset,
            // the labels rebuilt, the bubbles redrawn, and the caption notification raised last.
            DataContext = Data;
            bubbleChart.ResetToDefault(this);
            CreateAxisButtonLabels();
            bubbleChart.ForceReDrawBubbles();
            NotifyPropertyChanged("BubbleChartCaption");
        }

        /// <summary>
        /// Creates the axis labels and the axis swap buttons with their texts.
        /// </summary>
        private void CreateAxisButtonLabels()
        {            
            // The five axis labels show the names stored in Data.
            xLabel.Content = Data.XAxisName;
            yLabel.Content = Data.YAxisName;
            zLabel.Content = Data.ZAxisName;            
            sizeLabel.Content = Data.SizeAxisName;
            colorLabel.Content = Data.ColorAxisName;                      

            if (String.IsNullOrEmpty(xLabel.Content.ToString()))
            {
                XYButton.Visibility = Visibility.Collapsed;
                XZButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                XYButton.Visibility = Visibility.Visible;
                XZButton.Visibility = Visibility.Visible;
            }

            if (String.IsNullOrEmpty(yLabel.Content.ToString()))
            {
                XYButton.Visibility = Visibility.Collapsed;
                YZButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                XYButton.Visibility = Visibility.Visible;
                YZButton.Visibility = Visibility.Visible;
            }

            if (String.IsNullOrEmpty(zLabel.Content.ToString()))
            {
                XZButton.Visibility = Visibility.Collapsed;
                YZButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                XZButton.Visibility = Visibility.Visible;
                YZButton.Visibility = Visibility.Visible;
            }

            // Each swap button stores its pair of names as DataContext, which the click handlers
            // read back.
            XYButton.DataContext = new BoardUtilities.TypedPair<string, string>((string)xLabel.Content, (string)yLabel.Content);
            YZButton.DataContext = new BoardUtilities.TypedPair<string, string>((string)yLabel.Content, (string)zLabel.Content);
            XZButton.DataContext = new BoardUtilities.TypedPair<string, string>((string)xLabel.Content, (string)zLabel.Content);

            // Button text joins the two names with a hyphen. For example, "Sales" and "Cost" give
            // "Sales-Cost".
            XYButton.Content = xLabel.Content + "-" + yLabel.Content;
            YZButton.Content = yLabel.Content + "-" + zLabel.Content;
            XZButton.Content = xLabel.Content + "-" + zLabel.Content;
        }

        /// <summary>
        /// Starts the drag of an axisbutton.
        /// </summary>       
        private void ListBoxItemDragBegin(object sender, MouseButtonEventArgs e)
        {
            // A press during an animation does not arm a drag.
            if (animationStarted)
            {
                return;
            }
            dragStarted = true;
        }

        /// <summary>
        /// Drag & drop the axisbutton.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItemDragMove(object sender, MouseEventArgs e)
        {
            if (dragStarted)
            {
                // The drag begins only from a ListBox with the left button held. The selected axis
                // name is packed as a one-entry FileDrop array, and the drop handlers read entry
                // 0.
                if (sender is ListBox && e.LeftButton == MouseButtonState.Pressed)
                {
                    ListBox listBox = sender as ListBox;

                    DataObject dataObject = new DataObject();

                    string data = (listBox.SelectedItem as string);
                    // A selected item that is not a string leaves the data object empty, so the
                    // drop handlers find no FileDrop data and do nothing.
                    if (data != null)
                        dataObject.SetData(DataFormats.FileDrop, new string[] { data });

                    Mouse.Capture(sender as UIElement);
                    // DoDragDrop blocks until the drop ends; capture is released and the flag
                    // cleared afterwards.
                    DragDrop.DoDragDrop(listBox, dataObject, DragDropEffects.Copy);
                    Mouse.Capture(null);

                    dragStarted = false;
                }
            }
        }

        /// <summary>
        /// Handles the dropping of files into the xLabel.
        /// </summary> 
        private void XFileDropHandler(object sender, DragEventArgs e)
        {
            // Dropping the name the label already shows changes nothing. Otherwise the x axis goes
            // through the animated path, which redraws the bubbles in the middle of the fade.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] contexMenuElements = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                if (xLabel.Content.Equals(contexMenuElements[0]))
                {
                    return;
                }

                string fileName = contexMenuElements[0];
                SetFileAnimated(fileName, AxisEnum.x);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Handles the dropping of files into the yLabel.
        /// </summary> 
        private void YFileDropHandler(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Same as the x handler, but for the y axis, also animated.
                string[] contexMenuElements = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                if (yLabel.Content.Equals(contexMenuElements[0]))
                {
                    return;
                }

                string fileName = contexMenuElements[0];
                SetFileAnimated(fileName, AxisEnum.y);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Handles the dropping of files into the zLabel.
        /// </summary> 
        private void ZFileDropHandler(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] contexMenuElements = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                if (zLabel.Content.Equals(contexMenuElements[0]))
                {
                    return;
                }

                string fileName = contexMenuElements[0];
                // The z axis goes through SetFile without the fade storyboards, so only the layout
                // block and labels change here, with no redraw from Half_story_Completed.
                SetFile(fileName, AxisEnum.z);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Handles the dropping of files into the sizeLabel.
        /// </summary> 
        private void SizeFileDropHandler(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] contexMenuElements = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                if (sizeLabel.Content.Equals(contexMenuElements[0]))
                {
                    return;
                }

                string fileName = contexMenuElements[0];
                // The size axis uses the animated path.
                SetFileAnimated(fileName, AxisEnum.radius);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Handles the dropping of files into the colorLabel.
        /// </summary> 
        private void ColorFileDropHandler(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] contexMenuElements = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                if (colorLabel.Content.Equals(contexMenuElements[0]))
                {
                    return;
                }

                string fileName = contexMenuElements[0];
                // The colour axis, like z, is set without the fade storyboards.
                SetFile(fileName, AxisEnum.color);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Sets a file to use the animated versions.
        /// </summary>        
        public void SetFileAnimated(string axisName, AxisEnum axis)
        {
            // SetFile runs first, so layout and labels already hold the new axis when the fade
            // starts. The chain is fade-in, then Half_story_Completed redraws and starts the
            // second fade, then Story_Completed ends the animation.
            SetFile(axisName, axis);

            animationStarted = true;
            Cursor = Cursors.Wait;

            Storyboard half_story = (Storyboard)panel.FindResource("FadingEffectIn");
            // The storyboard is a shared resource, so removing the handler before adding it keeps
            // it attached once however many times this runs.
            half_story.Completed -= Half_story_Completed;
            half_story.Completed += new EventHandler(Half_story_Completed);

            // Canvases with fewer than 2500 children animate at BenchmarkUtilities.FPS; larger
            // ones drop to one frame per second. For example, 3000 bubbles gives 1.
            Timeline.SetDesiredFrameRate(half_story, (this.bubbleChart.ChartAreaCanvas.Children.Count < 2500 ? BenchmarkUtilities.FPS : 1));
            Storyboard.SetTargetName(half_story, bubbleChart.ChartAreaCanvas.Name);
            half_story.Begin(this.bubbleChart.ChartAreaCanvas, true);
        }

        /// <summary>
        /// Sets a file to use.
        /// </summary>
        public void SetFile(string axisName, AxisEnum axis)
        {
            // ResetAxis first restores every Data name from the layout blocks, then the chosen
            // axis gets the new block and name. Layout must be a BubbleChartLayout.
            ResetAxis();

            //Fetch layout file
            BubbleChartLayout layout = (BubbleChartLayout)Layout;
            switch (axis)
            {
                case AxisEnum.x:
                    layout.XAxis = layout.FromStringToBlock(axisName);
                    Data.XAxisName = axisName;
                    break;
                case AxisEnum.y:
                    layout.YAxis = layout.FromStringToBlock(axisName);
					Data.YAxisName = axisName;
                    break;
                case AxisEnum.z:
                    layout.ZAxis = layout.FromStringToBlock(axisName);
                    Data.ZAxisName = axisName;
                    break;
                case AxisEnum.radius:
                    layout.Radius = layout.FromStringToBlock(axisName);
                    Data.SizeAxisName = axisName;
                    break;
                case AxisEnum.color:
                    layout.Color = layout.FromStringToBlock(axisName);
                    Data.ColorAxisName = axisName;
                    break;
            }

            //Create axis labels
            CreateAxisButtonLabels();
        }        

        /// <summary>
        /// Sets all the axis at a time
        /// </summary>
        public void SetNewAxis(string[] axis)
        {
            // Expects five names in the order x, y, z, size, colour. Data names are always
            // overwritten, but a layout block is replaced only when the entry is not "Empty", so
            // "Empty" keeps the previous block while the label shows "Empty".
            Data.XAxisName = axis[0];
            Data.YAxisName = axis[1];
            Data.ZAxisName = axis[2];
            Data.SizeAxisName = axis[3];
            Data.ColorAxisName = axis[4];

            BubbleChartLayout layout = (BubbleChartLayout)Layout;

            if (!axis[0].Equals("Empty"))
            {
                layout.XAxis = layout.FromStringToBlock(axis[0]);
            }
            if (!axis[1].Equals("Empty"))
            {
                layout.YAxis = layout.FromStringToBlock(axis[1]);
            }
            if (!axis[2].Equals("Empty"))
            {
                layout.ZAxis = layout.FromStringToBlock(axis[2]);
            }
            if (!axis[3].Equals("Empty"))
            {
                layout.Radius = layout.FromStringToBlock(axis[3]);
            }
            if (!axis[4].Equals("Empty"))
            {
                layout.Color = layout.FromStringToBlock(axis[4]);
            }

            //Create axis labels
            CreateAxisButtonLabels();

            // Same fade sequence and frame-rate rule as SetFileAnimated.
            animationStarted = true;
            Cursor = Cursors.Wait;

            Storyboard half_story = (Storyboard)panel.FindResource("FadingEffectIn");
            half_story.Completed -= Half_story_Completed;
            half_story.Completed += new EventHandler(Half_story_Completed);

            Timeline.SetDesiredFrameRate(half_story, (this.bubbleChart.ChartAreaCanvas.Children.Count < 2500 ? BenchmarkUtilities.FPS : 1));
            Storyboard.SetTargetName(half_story, bubbleChart.ChartAreaCanvas.Name);
            half_story.Begin(this.bubbleChart.ChartAreaCanvas, true);
        }

        /// <summary>
        /// Resets the axis if we changed the layout.
        /// </summary>
        public void ResetAxis()
        {
            // Axes without a block keep whatever name Data already has.
            BubbleChartLayout layout = (BubbleChartLayout)Layout;

            if (layout.XAxis != null) Data.XAxisName = layout.XAxis.Label;
            if (layout.YAxis != null) Data.YAxisName = layout.YAxis.Label;
            if (layout.ZAxis != null) Data.ZAxisName = layout.ZAxis.Label;
            if (layout.Radius != null) Data.SizeAxisName = layout.Radius.Label;
            if (layout.Color != null) Data.ColorAxisName = layout.Color.Label;
        }

        /// <summary>
        /// Completes the storyboard.
        /// </summary>        
        private void BackStoryCompleted(object sender, EventArgs e)
        {
            // End of a two-step swap rotation: the control is free for new animations again.
            animationStarted = false;
            Cursor = null;
            m_backStory = null;
        }

        /// <summary>
        /// Completes the storyboard.
        /// </summary>        
        private void Story_Completed(object sender, EventArgs e)
        {
            // Handles the end of both the second fade and the first rotation. The 2D presenter is
            // shown again in either case.
            viewPort3D.Visibility = Visibility.Hidden;
            presenter.Visibility = Visibility.Visible;

            // After a rotation the stored back storyboard plays on the viewport and finishes in
            // BackStoryCompleted. Without one, the animation ends here.
            if (m_backStory != null)
            {
                m_backStory.Completed -= BackStoryCompleted;
                m_backStory.Completed += BackStoryCompleted;
                m_backStory.Begin(viewPort3D, true);
            }
            else
            {
                animationStarted = false;
                Cursor = null;
            }
        }
        /// <summary>
        /// Redraws the bubbles and fades them back in.
        /// </summary>        
        private void Half_story_Completed(object sender, EventArgs e)
        {
            // The redraw happens while the chart is faded, then the second storyboard runs on the
            // same canvas with the same frame-rate rule.
            bubbleChart.ForceReDrawBubbles();
            Storyboard full_in_story = (Storyboard)panel.FindResource("FadingEffectOut");
            full_in_story.Completed -= Story_Completed;
            full_in_story.Completed += new EventHandler(Story_Completed);
            Timeline.SetDesiredFrameRate(full_in_story, (this.bubbleChart.ChartAreaCanvas.Children.Count < 2500 ? BenchmarkUtilities.FPS : 1));
            Storyboard.SetTargetName(full_in_story, bubbleChart.ChartAreaCanvas.Name);
            full_in_story.Begin(this.bubbleChart.ChartAreaCanvas, true);
        }

        /// <summary>
        /// Handles position change between x and y
        /// </summary>        
        private void XY_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while any fade or rotation is running.
            if (animationStarted)
            {
                return;
            }

            BoardUtilities.TypedPair<string, string> newPosition = (XYButton.DataContext) as BoardUtilities.TypedPair<string, string>;
            Data.XAxisName = newPosition.First;
            Data.YAxisName = newPosition.Second;

            animationStarted = true;
            presenter.Visibility = Visibility.Collapsed;
            viewPort3D.Visibility = Visibility.Visible;            
            // Order matters: the current face is captured before the redraw, and UpdateLayout
            // forces the canvas to render the new bubbles before they are copied onto the
            // destination face.
            SetCurrentCubeFace(bubbleChart.ChartAreaCanvas);
            bubbleChart.ForceReDrawBubbles();
            bubbleChart.ChartAreaCanvas.UpdateLayout();
            SetCubeFace(DIRECTION.RIGTH, bubbleChart.ChartAreaCanvas);

            Cursor = Cursors.Wait;
            // The forward rotation runs on the viewport. Its completion shows the presenter again
            // and starts the stored back rotation.
            Storyboard story = (Storyboard)panel.FindResource("RotationEffectNext");
            story.Completed -= Story_Completed;
            story.Completed += new EventHandler(Story_Completed);
            m_backStory = (Storyboard)panel.FindResource("RotationFastEffectBack");
            Timeline.SetDesiredFrameRate(story, (this.bubbleChart.ChartAreaCanvas.Children.Count < 2500 ? BenchmarkUtilities.FPS : 1));
            story.Begin(viewPort3D, true);            
        }

        /// <summary>
        /// Handles position change between x and z
        /// </summary>        
        private void XZ_Click(object sender, RoutedEventArgs e)
        {
            if (animationStarted)
            {
                return;
            }

            BoardUtilities.TypedPair<string, string> newPosition = (XZButton.DataContext) as BoardUtilities.TypedPair<string, string>;
            Data.XAxisName = newPosition.First;
            Data.YAxisName = newPosition.Second;

            animationStarted = true;
            presenter.Visibility = Visibility.Collapsed;
            viewPort3D.Visibility = Visibility.Visible;            
            SetCurrentCubeFace(bubbleChart.ChartAreaCanvas);
            bubbleChart.ForceReDrawBubbles();
            bubbleChart.ChartAreaCanvas.UpdateLayout();
            // Unlike the other two swaps, this one paints the DOWN face and uses the down and up
            // rotation pair.
            SetCubeFace(DIRECTION.DOWN, bubbleChart.ChartAreaCanvas);

            Cursor = Cursors.Wait;
            Storyboard story = (Storyboard)panel.FindResource("RotationEffectDown");
            story.Completed -= Story_Completed;
            story.Completed += new EventHandler(Story_Completed);
            m_backStory = (Storyboard)panel.FindResource("RotationFastEffectUp");
            Timeline.SetDesiredFrameRate(story, (this.bubbleChart.ChartAreaCanvas.Children.Count < 2500 ? BenchmarkUtilities.FPS : 1));
            story.Begin(viewPort3D, true);
        }
        /// <summary>
        /// Handles position change between y and z
        /// </summary>        
        private void YZ_Click(object sender, RoutedEventArgs e)
        {
            if (animationStarted)
            {
                return;
            }

            BoardUtilities.TypedPair<string, string> newPosition = (YZButton.DataContext) as BoardUtilities.TypedPair<string, string>;
            Data.XAxisName = newPosition.First;
            Data.YAxisName = newPosition.Second;

            animationStarted = true;
            presenter.Visibility = Visibility.Collapsed;
            viewPort3D.Visibility = Visibility.Visible;            
            SetCurrentCubeFace(bubbleChart.ChartAreaCanvas);
            bubbleChart.ForceReDrawBubbles();
            bubbleChart.ChartAreaCanvas.UpdateLayout();
            // Paints the same face and uses the same rotation pair as the XY swap.
            SetCubeFace(DIRECTION.RIGTH, bubbleChart.ChartAreaCanvas);

            Cursor = Cursors.Wait;
            Storyboard story = (Storyboard)panel.FindResource("RotationEffectNext");
            story.Completed -= Story_Completed;
            story.Completed += new EventHandler(Story_Completed);
            m_backStory = (Storyboard)panel.FindResource("RotationFastEffectBack");
            Timeline.SetDesiredFrameRate(story, (this.bubbleChart.ChartAreaCanvas.Children.Count < 2500 ? BenchmarkUtilities.FPS : 1));
            Storyboard.SetTargetName(story, bubbleChart.ChartAreaCanvas.Name);
            story.Begin(viewPort3D, true);
        }

        #region MouseEvents
        /// <summary>
        /// Mouse entered the cube
        /// </summary>        
        public void Mouse_Enter(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Mouse left the cube
        /// </summary>        
        public void Mouse_Leave(object sender, RoutedEventArgs e)
        {
        }
        #endregion              

        protected override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            // These five element properties are never serialized, whatever the base class decides.
            if (dp.Name == "Margin" || dp.Name == "Cursor" || dp.Name == "Name" || dp.Name == "ClipToBounds" || dp.Name == "SnapsToDevicePixels")
            {
                return false;
            }
            return base.ShouldSerializeProperty(dp);
        }

        public override string GetObjectFriendlyName
        {
            get
            {
                // The display name is localized.
                return Localize.Me("BubbleChart");
            }
        }

        protected override void SetMainBackground(Brush background)
        {
            // The background goes on the 2D presenter only, not on the 3D viewport.
            presenter.Background = background;
        }

        public override void PrepareForPrinting()
        {
            // Public printing manages the label canvas; image rendering calls the private overload
            // with false.
            PrepareForPrinting(true);
        }

        private void PrepareForPrinting(bool manageTooltip)
        {
            base.PrepareForPrinting();

            IsPrintingAndManageTooltip = manageTooltip;

            // Bubble labels print only when the print setting is on and manageTooltip is true, so
            // images from RenderControl never show them. The expander is hidden in both cases.
            Control.LabelAreaCanvas.Visibility = BubbleChart3DConfigurationProperties.AreBubbleTooltipVisibleInPrinting && manageTooltip ? Visibility.Visible : Visibility.Collapsed;
            Control.ExpanderContainer.Visibility = Visibility.Collapsed;
        }

        public override void PrintingCompleted()
        {
            PrintingCompleted(true);
        }

        /// <summary>
        /// Shows the expander again. The label canvas is set back to the screen tooltip setting
        /// only when manageTooltip is true.
        /// </summary>
        public void PrintingCompleted(bool manageTooltip)
        {
            base.PrintingCompleted();

            IsPrintingAndManageTooltip = false;

            Control.ExpanderContainer.Visibility = Visibility.Visible;
            if (manageTooltip)
            {
                Control.LabelAreaCanvas.Visibility = BubbleChart3DConfigurationProperties.AreBubbleTooltipVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility LabelAreaCanvasVisibility
        {
            get
            {
                // During managed printing the print tooltip setting decides; otherwise the screen
                // tooltip setting decides.
                if (IsPrintingAndManageTooltip)
                {
                    if (!BubbleChart3DConfigurationProperties.AreBubbleTooltipVisibleInPrinting)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                else
                {
                    if (!BubbleChart3DConfigurationProperties.AreBubbleTooltipVisible)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
            }
        }

        protected override void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matches both the screen and the print tooltip setting names, and refreshes the bound
            // visibility.
            if (e.PropertyName.StartsWith("AreBubbleTooltipVisible"))
            {
                NotifyPropertyChanged("LabelAreaCanvasVisibility");
            }
        }

        public override List<string> GetStringsForTranslation()
		{
			BubbleChartLayout layout = (BubbleChartLayout)Layout;

			// Without a layout there is nothing to translate.
			if (layout == null)
			{
				return new List<string>();
			}

			// All block labels come first, then the five axis labels where present, so a label can
			// appear twice, followed by the base class strings.
			List<string> labels = layout.CoreLayout.Blocks.Values.Select(b => b.Label).ToList();
            
            if (layout.XAxis != null) labels.Add(layout.XAxis.Label);
            if (layout.YAxis != null) labels.Add(layout.YAxis.Label);
            if (layout.ZAxis != null) labels.Add(layout.ZAxis.Label);
            if (layout.Radius != null) labels.Add(layout.Radius.Label);
            if (layout.Color != null) labels.Add(layout.Color.Label);

			labels.AddRange(base.GetStringsForTranslation());

			return labels;
		}

        public override void DesignModeChanged(bool isdesignmode)
        {
            base.DesignModeChanged(isdesignmode);

            // The legend is redrawn after the base switches design mode.
            Control.DrawLegend();
        }
    }
}
