/*
 * Shows a layout result as points on a Telerik map. Each row becomes a MapItem placed by its
 * latitude and longitude columns, sized by an optional value block and coloured by alert brushes.
 * When the layout has grouping columns, items are collected by group key into CustomCluster
 * objects, and GroupClusterGenerator uses them to draw one cluster per group. DisplayLayoutResult
 * drives this: it builds _table, calls InitMapData, fills MapItems and _clusters, picks the
 * cluster generator and then fits the view to the items. Mouse clicks on clustered items resolve a
 * row attribute and either set a master selection or open or configure a drill-down.
 * AddSilverlightControl exports the same settings to a TransitMap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BoardClientLibrary;
using BoardServerInterface;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using BoardSilverlightSharedStructures;
using BoardToolbox.BoardToolboxControls;
using BoardToolbox.BoardToolboxControls.MapControl;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using SelectionButtonType = BoardUtilities.SelectionButtonType;
using Image = System.Windows.Controls.Image;
using SLDataTable = BoardSilverlightSharedStructures.IBoardTable<BoardSharedStructures.IBoardDataViewValue>;
using BoardContext = BoardBaseClasses.BoardContext;
using MessageBox = BoardUIElements.MessageBox;
using MessageBoxIcon = BoardUIElements.MessageBoxIcon;
using MessageBoxButton = BoardUIElements.MessageBoxButton;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using Point = System.Windows.Point;
using MapUtils=BoardToolbox.BoardToolboxControls.MapControl.MapUtils;
using Telerik.Windows.Controls.ChartView;
using IComparable=System.IComparable;

namespace BoardToolbox.Controls 
{
    public partial class MapControl : BoardToolboxControlWithLayout, BoardUtilities.IDrillableControl, BoardUtilities.ISelectingControl, ISilverlightControlProvider
    {
        private const BoardToolbox.Controls.DXGrid.ToolbarMode ToolbarMode = BoardToolbox.Controls.DXGrid.ToolbarMode.Select;
        /// <summary>
        /// Backing list for MapItems, created on first access. DisplayLayoutResult clears and
        /// refills it on each render.
        /// </summary>
        private ObservableCollection<MapItem> _items;
        /// <summary>
        /// Table built from the last result. GetAlertColorByBlock passes it to GetAlertBrush when
        /// working out alert colours.
        /// </summary>
        private BoardDataTable _table;
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;
        /// <summary>
        /// Group key to cluster, rebuilt on every DisplayLayoutResult. It is still null when the
        /// constructor's SetUpMap runs, so the first GroupClusterGenerator is built with no
        /// clusters.
        /// </summary>
        private Dictionary<string, CustomCluster> _clusters;

        public bool ForceToolbarOpen
        {
            get { return false; }
        }

        public bool ShowToolbar
        {
            get { return true; }
        }

        /// <summary>
        /// This override and ResetSelectedItemsAndCollapseExpander both only bring the expander
        /// back to its partial state. CurrentUserSelections is not touched.
        /// </summary>
        protected override void PartiallyExpandAndResetVisible()
        {
            RestoreAnimatedExpander();
        }

        protected override void ResetSelectedItemsAndCollapseExpander()
        {
            RestoreAnimatedExpander();
        }

        /// <summary>
        /// Only ever shows the reset button when selections exist. It never hides it.
        /// </summary>
        protected override void ShowResetOrCollapse()
        {
            if (CurrentUserSelections.Count <= 0) return;
            ResetSelectionButton.Visibility = Visibility.Visible;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObservableCollection<MapItem> MapItems
        {
            // Created lazily, so the getter never returns null unless a null was assigned through
            // the setter.
            get { return _items ?? (_items = new ObservableCollection<MapItem>()); }
            set
            {
                // Replaces the collection without raising a change notification.
                _items = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MapControlConfigurationProperties MapConfigurationProperties
        {
            // A cast, so it throws InvalidCastException if ConfigurationProperties holds any other
            // type.
            get { return (MapControlConfigurationProperties)ConfigurationProperties; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get { return base.ConfigurationProperties; }
            set
            {
                // Both names are raised so bindings to either the base or the typed view refresh.
                base.ConfigurationProperties = value;
                NotifyPropertyChanged("MapConfigurationProperties");
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                // Built once on first access. The map-specific configurators come first and the
                // base collection's entries are appended after them.
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection
                        {
                          //placed here to have a consistent ordering top to bottom
                          new MapControlConfigurator(),
                          new MasterLayoutConfigurationControl()
                        };

                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                // Built once, in the same way as the ribbon collection, with the appearance
                // configurator placed between the map and layout configurators.
                if (_windowConfigurationControls == null)
                {
                    _windowConfigurationControls = new BoardConfigurationControlCollection
                        {
                          //placed here to have a consistent ordering top to bottom
                          new MapControlConfigurator(),
                          new ButtonExtendedAppearenceConfiguration(),
                          new MasterLayoutConfigurationControl()
                        };

                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }
                return _windowConfigurationControls;
            }
        }

        private Guid _selectedValueGuid;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Guid SelectedValueGuid
        {
            get { return _selectedValueGuid; }
            set
            {
                // Every assignment re-renders the whole result. DisplayLayoutResult may then
                // overwrite the backing field with a different block ID when this one is not among
                // the layout's value blocks.
                _selectedValueGuid = value;
                NotifyPropertyChanged("SelectedValueGuid");
                DisplayLayoutResult();
            }
        }

        private Guid _selectedColorGuid;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Guid SelectedColorGuid
        {
            get { return _selectedColorGuid; }
            set
            {
                // Works like SelectedValueGuid, but against the colour blocks.
                _selectedColorGuid = value;
                NotifyPropertyChanged("SelectedColorGuid");
                DisplayLayoutResult();
            }
        }

        public MapControl()
        {
            // Must be set before SetUpMap, which reads MapProvider from these properties.
            ConfigurationProperties = new MapControlConfigurationProperties();

            InitializeComponent();
            BorderLayoutRoot.DataContext = this;
            
            // Has to exist before anything calls RestoreAnimatedExpander, which reads its Count.
            CurrentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>();

            // Every zoom change re-checks the clustering threshold through
            // CheckIfClusteringEnabled.
            radMap.ZoomChanged += radMap_ZoomChanged;
            SetUpMap();

            // The selected-values callback returns the items inside the visible map rectangle, not
            // the clicked items.
            SelectedValuesFunc = GetAllSelectedValues;
        }

        private List<MapItem> GetItems()
        {
            return MapItems.ToList();
        }

        private void ClusteredItem_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The sender's DataContext is expected to be a MapItem whose DataViewValue is a
            // BoardDataViewValue. Its element index decides the master selection or drill-down.
            var mapClusterPieChartVisualElement = sender as FrameworkElement;
            var mapItem = mapClusterPieChartVisualElement.DataContext as MapItem;

            var cell = mapItem.DataViewValue as BoardDataViewValue;

            CheckForMasterLayout(cell.RowAttribute.ElementIdx);
        }

        private void ClusteredItem_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var mapClusterPieChartVisualElement = sender as FrameworkElement;
            var mapItem = mapClusterPieChartVisualElement.DataContext as MapItem;

            var cell = mapItem.DataViewValue as BoardDataViewValue;
            // A right click always goes to drill-down configuration, never to the master
            // selection.
            PrepareConfigDrillDow(cell.RowAttribute.ElementIdx);
        }

        public void PrepareConfigDrillDow(int idx)
        {
            // Does nothing when there is no layout, no row entities, or no row attribute for the
            // index.
            if (Layout != null)
            {
                var coreEntities = LayoutUtilities.GetRowEntities(Layout.CoreLayout);
                if (coreEntities != null && coreEntities.Count > 0)
                {
                    SpreadRowAttribute rowAttribute = GetRowAttributeFromIdx(idx);

                    if(rowAttribute!=null)
                        ConfigureDrillDown(rowAttribute);
                }
            }
        }

        public override void PrepareForPrinting()
        {
            base.PrepareForPrinting();

            // Turned off while printing and turned back on in PrintingCompleted.
            radMap.UseSpringAnimations = false;

            RestoreAnimatedExpander();
        }

        public override void PrintingCompleted()
        {
            radMap.UseSpringAnimations = true;

            base.PrintingCompleted();

            RestoreAnimatedExpander();
        }

        private SpreadRowAttribute GetRowAttributeFromIdx(int idx)
        {
            // Only row attributes of the last row entity are matched. Last() throws when the
            // layout has no row entities.
            var lastOrDefaultEntityId = LayoutUtilities.GetRowEntities(Layout.CoreLayout).Last().Idx;
            SpreadRowAttribute rowAttribute = null;

            // Returns the first attribute whose element index and entity index both match, or
            // null.
            foreach (var spreadRowAttribute in Result.SpreadRowAttributes)
            {
                if (spreadRowAttribute != null && spreadRowAttribute.ElementIdx == idx && spreadRowAttribute.EntityIdx == lastOrDefaultEntityId)
                {
                    rowAttribute = spreadRowAttribute;
                    break;
                }
            }
            return rowAttribute;
        }

        public void CheckForMasterLayout(int idx)
        {
            if (Layout == null || Result == null) return;

            SpreadRowAttribute result = GetRowAttributeFromIdx(idx);

            if (result != null && Layout != null && Layout.CoreLayout.ByRowIdx.Count > 0)
            {
                // For a master layout, the selection is replaced only when there is none or it
                // points at a different entity or element. Clicking element 5 twice finds
                // CurrentElementIdx == 5 the second time and does nothing.
                if (IsMasterLayout)
                {

                    if (MasterSelection == null || MasterSelection.EntitiesByPage.Count == 0 ||
                    (MasterSelection.EntitiesByPage[0].EntityIdx != LayoutUtilities.GetRowEntities(Layout.CoreLayout)[0].Idx ||
                    MasterSelection.EntitiesByPage[0].CurrentElementIdx != idx))
                    {
                        var listOfEntities = LayoutUtilities.CreateListDrillDownFrom(Layout.CoreLayout, Result, result, IsMasterLayout);

                        MasterSelection = new BoardBaseClasses.MasterSelection(listOfEntities, Layout.CoreLayout.DatabaseName, ID);

                        // Tells the other layouts on the owner screen, identified by this
                        // control's ID, to refresh against the new master selection.
                        BoardContext.Current.InvalidateLayouts(OwnerScreen, this.ID);

                    }
                }
                else
                {
                    // A drill-down action stored under key 0 opens directly. Without one, the user
                    // is asked to configure a drill-down for the row.
                    if(Layout.DrillDownActions.ContainsKey(0))
                    {
                        OpenDrillDownWindow(Layout.DrillDownActions[0], result);
                    }
                    else
                    {
                        ConfigureDrillDown(result);
                    }
                }
            }
        }

        protected override void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Colours are fixed into each MapItem by InitMapData, so a new spot colour needs a
            // full re-render.
            if (e.PropertyName == "MapSpotColor")
            {
                DisplayLayoutResult();
            }

            // The provider is rebuilt because the image provider's zoom limits depend on the
            // control size, the image and the base zoom.
            if (e.PropertyName.Equals("MapProvider") || e.PropertyName.Equals("ProviderImageSource")
                    || e.PropertyName == "Width" || e.PropertyName == "Height"
                    || e.PropertyName == "ImageProviderBaseZoom")
            {
                radMap.Provider = SetMapProvider(MapConfigurationProperties.MapProvider);
            }
        }

        public override CoreLayout GetLayoutForSilverlightLayoutExecution()
        {
            return GetLayoutToAddToLayoutProxy();
        }

        /// <summary>
        /// Displays the map layout result.
        /// </summary>
        protected override void DisplayLayoutResult()
        {
            // Hidden before the early returns, so the placeholder goes away even when nothing is
            // drawn.
            placeholderImage.Visibility = Visibility.Hidden;

            if (Result == null || Layout == null)
                return;

            var mapLayout = Layout as MapLayout;

            // Without both coordinate fields it returns before MapItems is cleared, so the
            // previously drawn items stay on the map.
            if (mapLayout.CoordinatesLatitudeFieldID == Guid.Empty
                || mapLayout.CoordinatesLongitudeFieldID == Guid.Empty)
            {
                return;
            }

            MapItems.Clear();

            _clusters = new Dictionary<string, CustomCluster>();

            var builder = new DefaultDataTableBuilder();

            _table = builder.BuildDataStructure(null, Layout.CoreLayout, Result, null, null);

            // By this point items are cleared and _clusters is empty, so an empty table leaves a
            // blank map.
            if (_table.Rows.Count == 0 || _table.Columns.Count == 0)
                return;

            // The builder's group columns decide whether items get real group keys and whether
            // GroupClusterGenerator is used.
            var listOfGroupsObject = new List<DataColumn>();
            builder.GroupDescriptions.ForEach(gd =>
                {
                    listOfGroupsObject.Add(_table.Columns[gd]);

                });

            MapConfigurationProperties.IsClusteringEnabled = false;

            // Falls back to the first block of each list when the stored ID is not found, or to
            // null when the list is empty.
            Block valueBlock = GetBlock(mapLayout.ValueBlocks, _selectedValueGuid);
            Block colorBlock = GetBlock(mapLayout.ColorBlocks, _selectedColorGuid);

            Block coordinatesLatitudeBlock = Layout.CoreLayout.GetBlockByID(mapLayout.CoordinatesLatitudeFieldID);
            Block coordinatesLongitudeBlock = Layout.CoreLayout.GetBlockByID(mapLayout.CoordinatesLongitudeFieldID);

            if (valueBlock != null)
            {
                // The backing fields are written directly because the property setters call
                // DisplayLayoutResult and would recurse.
                _selectedValueGuid = valueBlock.ID;
            }
            else
            {
                _selectedValueGuid = Guid.Empty;
            }

            if (colorBlock != null)
            {
                _selectedColorGuid = colorBlock.ID;
            }
            else
            {
                _selectedColorGuid = Guid.Empty;
            }

            var listOfItems = InitMapData(new BoardDataTableAdapter(_table), MapConfigurationProperties.MapSpotColor.ToString(),
                    valueBlock, colorBlock, coordinatesLatitudeBlock, coordinatesLongitudeBlock, listOfGroupsObject.Count);

            // Each item goes into the bound collection and into its group's cluster, whose centre
            // is updated as a running mean.
            listOfItems.ForEach(item =>
            {
                MapItems.Add(item);
                AddItemToCluster(_clusters, item);
            });

            // With grouping, clusters come from the precomputed groups. Otherwise Telerik's
            // default generator groups items by itself.
            if (listOfGroupsObject.Count > 0)
            {
                visualizationLayer.ClusterGenerator = new GroupClusterGenerator(_clusters);
            }
            else
            {
                visualizationLayer.ClusterGenerator = new Telerik.Windows.Controls.Map.DefaultClusterGenerator();
            }

            if (listOfGroupsObject.Any())
            {
                // CheckIfClusteringEnabled below overwrites this value based on the number of
                // visible items.
                MapConfigurationProperties.IsClusteringEnabled = true;
            }
            else
            {
                MapConfigurationProperties.IsClusteringEnabled = false;
            }

            // SetUpMap leaves the generator chosen above alone, because it only fills in a
            // generator or provider that is null.
            SetUpMap();

            CheckIfClusteringEnabled();

            NotifyPropertyChanged("ValueComboVisiblity");
            NotifyPropertyChanged("ColorComboVisiblity");

            NotifyPropertyChanged("SelectedValueGuid");
            NotifyPropertyChanged("SelectedColorGuid");

            RestoreAnimatedExpander();
            //Add map limits.
            if (IsLoaded)
            {
                // Points carry latitude as X and longitude as Y. The view rectangle is built from
                // the bounds that CalculateMapCenter returns for all items.
                var p =
                    MapUtils.CalculateMapCenter(listOfItems.Select(it => new Point(it.Location.Latitude, it.Location.Longitude)));

                radMap.SetView(new LocationRect(new Location(p.LatMin, p.LngMax), new Location(p.LatMax, p.LngMin)));
            }
            else
            {
                // Before the map is loaded, the view fitting is deferred to RadMap_Loaded.
                this.radMap.Loaded += new RoutedEventHandler(RadMap_Loaded);
            }

        }


        public override void LayoutResult()
        {
            // Shows a wait cursor and resets the render flags before drawing. Exceptions from
            // drawing are swallowed, and the cursor is always restored in finally.
            MouseManager.SetWait();
            IsRenderFailedMessage = string.Empty;
            IsLayoutRendered = false;
            try
            {
                DisplayLayoutResult();
                // Queued at SystemIdle, so IsLayoutRendered becomes true only after the dispatcher
                // has finished its higher-priority work.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    IsLayoutRendered = true;
                }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                UpdateLayout();
            }
            catch
            {
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }

        private void RadMap_Loaded(object sender, RoutedEventArgs e)
        {
            // A one-shot handler. It unsubscribes first and then fits the view to the current
            // MapItems.
            this.radMap.Loaded -= RadMap_Loaded;
            var p =MapUtils.CalculateMapCenter(MapItems.Select(it => new Point(it.Location.Latitude, it.Location.Longitude)));
           LocationRect  _locationRect = new LocationRect(new Location(p.LatMin, p.LngMax), new Location(p.LatMax, p.LngMin));
            radMap.SetView(_locationRect);

        }

        private String GetAlertColorByBlock(Block block, IBoardDataViewValue cell)
        {
            Brush brush;
            // Returns the alert brush as a string only when the block has an alert type,
            // GetAlertBrush succeeds and the brush is not transparent. Otherwise it returns the
            // configured spot colour.
            if (block != null && block.AlertType != AlertTypeEnum.NONE &&
                block.GetAlertBrush(Layout.CoreLayout, (BoardSharedStructures.BoardDataViewValue)cell, _table, out brush) && !brush.IsTransparent())
            {
                return brush.ToString();
            }
            return MapConfigurationProperties.MapSpotColor.ToString();
        }


        protected override void SetUpLayoutWindow(BoardLayoutConfigurator.LayoutWindow lw)
        {
            lw.OptionsTabContent = new MapLayoutOptions();
        }

        public override string GetObjectFriendlyName
        {
            get
            {
                return Localize.Me("Map");
            }
        }

        public override void LayoutModified()
        {
            base.LayoutModified();
            // Re-runs the layout with an empty GUID after the base handling.
            LayoutInvalidated(Guid.Empty, null);
        }

        public override Layout GetDefaultLayout()
        {
            // Uses the owner screen's default database when there is an owner screen, and null
            // otherwise.
            return new MapLayout(OwnerScreenObj == null ? null : OwnerScreenObj.DefaultDatabase);
        }
        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        private Block GetBlock(IEnumerable<Block> blocks, Guid selectedBlock)
        {
            // Blocks [A, B] with selected B return B, and with an unknown GUID return A. An empty
            // list returns null.
            if (blocks.All(block => block.ID != selectedBlock) && blocks.Any())
            {
                return blocks.FirstOrDefault();
            }

            foreach (var block in blocks.Where(block => block.ID == selectedBlock))
            {
                return block;
            }

            return null;
        }
       
        private MapProviderBase SetMapProvider(MapProviderEnum value)
        {
            // Besides returning a provider, the image and OpenStreetMap cases set the map's zoom
            // and geo limits. The Bing case leaves them as they were.
            switch (value)
            {
                case MapProviderEnum.BING_PROVIDER:
                    return new BingMapProvider();
                case MapProviderEnum.IMAGE_PROVIDER:
                    UriImageProvider provider = new UriImageProvider();

                    var imageBrush = MapConfigurationProperties.ProviderImageSource as ImageBrush;
                    // Without an image brush, the provider has no Uri and the map limits are left
                    // unchanged.
                    if (imageBrush == null)
                        return provider;

                    provider.Uri = GetImageBrushUri(imageBrush);

                    Location startLocation = new Location(MapConfigurationProperties.ImageProviderStartLocationLt,
                            MapConfigurationProperties.ImageProviderStartLocationLn);

                    Location stopLocation = new Location(MapConfigurationProperties.ImageProviderStopLocationLt,
                        MapConfigurationProperties.ImageProviderStopLocationLn);

                    int zoom = MapConfigurationProperties.ImageProviderBaseZoom;
                    // A base zoom outside 1..20 falls back to 1.
                    zoom = zoom >= 1 && zoom <= 20 ? zoom : 1;

                    // Zoom range comes from the truncated size ratios, halved. A control 800 high
                    // and 600 wide with a 200x300 image gives zoomOut = max(4/2, 2/2) = 2 and
                    // zoomIn = 0. A base zoom of 5 then allows 5..7.
                    int zoomOut = (int)(Height / imageBrush.ImageSource.Height) / 2;
                    zoomOut = Math.Max(zoomOut, (int)(Width / imageBrush.ImageSource.Width) / 2);

                    int zoomIn = (int)(imageBrush.ImageSource.Height / Height) / 2;
                    zoomIn = Math.Max(zoomIn, (int)(imageBrush.ImageSource.Width / Width) / 2);

                    int minZoom = zoom - zoomIn;
                    int maxZoom = zoom + zoomOut;

                    // Keeps the minimum no higher than the base zoom and the maximum no higher
                    // than 20.
                    minZoom = minZoom > zoom ? zoom : minZoom;
                    maxZoom = maxZoom > 20 ? 20 : maxZoom;

                    SetUpMapLimits(startLocation, stopLocation, minZoom, maxZoom, zoom);

                    provider.GeoBounds = new LocationRect(startLocation, stopLocation);

                    return provider;
                case MapProviderEnum.OPENSTREETMAP_PROVIDER:
                    // Zero corners make SetUpMapLimits reset GeoBounds to an empty rectangle, with
                    // zoom 1..20.
                    SetUpMapLimits(new Location(), new Location(), 1, 20, 0);
                    return new OpenStreetMapProvider();
                default:
                    // Any enum value not listed here throws.
                    throw new Exception(value + " provider not handled");
            }
        }

        private void SetUpMapLimits(Location startLocation, Location stopLocation, int minZoom, int maxZoom, int baseZoom)
        {
            // The corners are always assigned. GeoBounds itself is reset only when both corners
            // are exactly (0, 0).
            radMap.GeoBoundsNW = startLocation;
            radMap.GeoBoundsSE = stopLocation;

            radMap.MaxZoomLevel = maxZoom;
            radMap.MinZoomLevel = minZoom;

            if (startLocation.Latitude == 0 && startLocation.Longitude == 0 &&
                stopLocation.Latitude == 0 && stopLocation.Longitude == 0)
            {
                radMap.GeoBounds = new LocationRect(new Location(), new Location());
            }
        }

        private Uri GetImageBrushUri(ImageBrush imageBrush)
        {
            if (imageBrush == null)
                return null;

            // Only a BoardBitmapImage yields a URI, taken as the absolute form of its inner image
            // source. Any other image source gives null.
            var bitmapImage = imageBrush.ImageSource as BoardBitmapImage;
            if (bitmapImage != null)
            {
                return new Uri(bitmapImage.InternalImage.UriSource.AbsoluteUri);
            }

            return null;
        }

        private void SetUpMap()
        {
            // Fills in only what is missing. It is called from the constructor and after every
            // render.
            if (radMap.Provider == null)
            {
                radMap.Provider = SetMapProvider(MapConfigurationProperties.MapProvider);
            }

            if (visualizationLayer.ClusterGenerator == null)
            {
                visualizationLayer.ClusterGenerator = new GroupClusterGenerator(_clusters);
            }
        }

        #region SELECTION
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections { get; set; }


        protected IEnumerable<BoardDataViewValue> GetAllSelectedValues()
        {
            var list = new List<BoardDataViewValue>();

            // Every item inside the visible rectangle counts as selected. The cast assumes each
            // item is a MapItem holding a BoardDataViewValue.
            var mapItems = visualizationLayer.GetItemsInRectangle(radMap.LocationRect);

            foreach (MapItem mapItem in mapItems)
            {
                list.Add((BoardDataViewValue)mapItem.DataViewValue);
            }

            return list;
        }
        #endregion

        private bool IsInBounds(Rect bounds, double lt, double ln)
        {
            // Longitude is compared to Left and Right and latitude to Top and Bottom, all
            // inclusive. A rectangle from (0, 0) sized 10x10 contains lt 10, ln 0.
            if (bounds.Left <= ln && ln <= bounds.Right && bounds.Top <= lt && lt <= bounds.Bottom)
            {
                return true;
            }

            return false;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        private void RestoreAnimatedExpander()
        {
            // Always re-expands partially and shows the selection button. The reset button is only
            // ever shown here, never hidden.
            this.AnimatedExpander.PartiallyExpand();
            this.SelectionButton.Visibility = Visibility.Visible;
            if (CurrentUserSelections.Count > 0)
            {
                this.ResetSelectionButton.Visibility = Visibility.Visible;
            }
        }

        #region RetrieveAndDisplayMap Related Functions

        private void AddItemToCluster(Dictionary<string, CustomCluster> Clusters, MapItem item)
        {
            // The first item of a group creates its cluster. Later items with the same Group
            // string join it.
            if (Clusters.ContainsKey(item.Group))
            {
                Clusters[item.Group].AddItem(item);
            }
            else
            {
                CustomCluster cluster = new CustomCluster(item.Group);
                Clusters.Add(item.Group, cluster);
                Clusters[item.Group].AddItem(item);
            }
        }

        private List<MapItem> InitMapData(SLDataTable table, string defaultMapSpotColor, Block ValueBlock, Block ColorBlock,
                Block CoordinatesLatitudeBlock, Block CoordinatesLongitudeBlock, int groupCount)
        {
            // Capacity is the row count, though rows without numeric coordinates or values are
            // skipped.
            List<MapItem> result = new List<MapItem>() { Capacity = table.Rows };

            double max = double.MinValue;
            double min = double.MaxValue;
            int ValueBlockIdx = -1;
            int ColorBlockIdx = -1;
            int CoordinatesLatitudeBlockIdx = -1;
            int CoordinatesLongitudeBlockIdx = -1;
            var blockGuidColumnIdx = new Dictionary<Guid, int>();
            var isBubbleDataSet = false;

            for (var irow = 0; irow < table.Rows; ++irow)
            {
            	// Column indices are resolved once from row 0 by mapping each column-attributed
            	// cell's block ID to its column. A duplicate block ID makes Add throw. A block
            	// with no column gets -1.
            	if (irow == 0) 
                {
                    for (Int32 icolumn = 0; icolumn < table.Columns; ++icolumn) 
                    {
                        var cell = table.GetCell(0, icolumn);

                        if (cell.HasColumnAttribute()) 
                        {
                            blockGuidColumnIdx.Add(cell.GetBlockID(), icolumn);
                        }
                    }

                    ValueBlockIdx =           ValueBlock == null ? -1 : (blockGuidColumnIdx.ContainsKey(ValueBlock.ID) ? blockGuidColumnIdx[ValueBlock.ID] : -1);
                    ColorBlockIdx =           ColorBlock == null ? -1 : (blockGuidColumnIdx.ContainsKey(ColorBlock.ID) ? blockGuidColumnIdx[ColorBlock.ID] : -1);
                    CoordinatesLatitudeBlockIdx     = CoordinatesLatitudeBlock == null ? -1 : (blockGuidColumnIdx.ContainsKey(CoordinatesLatitudeBlock.ID) ? blockGuidColumnIdx[CoordinatesLatitudeBlock.ID] : -1);
                    CoordinatesLongitudeBlockIdx     = CoordinatesLongitudeBlock == null ? -1 : (blockGuidColumnIdx.ContainsKey(CoordinatesLongitudeBlock.ID) ? blockGuidColumnIdx[CoordinatesLongitudeBlock.ID] : -1);
                }

                var dr = new MapItem {BoardTableRowIndex = irow};

                // With a value column, rows whose value is not a double are dropped entirely,
                // before coordinates are read.
                if (ValueBlockIdx != -1)
                {
                    double value = 0;

                    var cell = table.GetCell(irow, ValueBlockIdx);
                    dr.DataViewValue = cell;

                    if (!(cell.OriginalValue is double)) 
                    {
                        continue;
                    }

                    value = (double)cell.OriginalValue;
                    dr.BubbleSize = value;
                    isBubbleDataSet = true;
                }
                else
                {
                    // Without a value column, the first cell represents the row and all bubbles
                    // start at size 1.
                    dr.DataViewValue =  table.GetCell(irow, 0);

                    dr.BubbleSize = 1;
                }

                //Set coordinates
                if (table.GetCell(irow, CoordinatesLatitudeBlockIdx).OriginalValue is double && 
                    table.GetCell(irow, CoordinatesLongitudeBlockIdx).OriginalValue is double)

                {
                    // Only rows whose latitude and longitude cells both hold doubles become map
                    // items.
                    dr.Location = new Location((double)(table.GetCell(irow, CoordinatesLatitudeBlockIdx).OriginalValue),
                        (double)(table.GetCell(irow, CoordinatesLongitudeBlockIdx).OriginalValue));
                
                    // The title is the first column's text, followed by the localized size and
                    // colour block labels when those blocks exist.
                    var mapItemTitle = new StringBuilder(table.GetCell(irow, 0).GetFormattedValue());

                    if (ValueBlock != null)
                    {
                        mapItemTitle.Append("\n").Append(Localize.Me("Size: ") + ValueBlock.Label);
                    }

                    if (ColorBlock != null)
                    {
                        mapItemTitle.Append(Localize.Me("\nColor: ") + ColorBlock.Label);
                    }

                    dr.Title = mapItemTitle.ToString();
                    // With grouping, the last column's text is the group key. Otherwise every item
                    // shares "-" and lands in one cluster.
                    dr.Group = groupCount > 0 ? table.GetCell(irow, table.Columns - 1).GetFormattedValue() : "-";
                    // The tooltip is built on demand from the row number over all layout blocks.
                    dr.TooltipFunc = rowNum => table.GetToolTipData(rowNum, Layout.CoreLayout.Blocks.Values.ToList());

                    // Colour priority is the colour block's alert, then the default spot colour
                    // when there is no value column, then the value block's alert. An empty string
                    // falls back to the default.
                    if (ColorBlockIdx != -1)
                    {
                        dr.Color = GetAlertColorByBlock(ColorBlock, table.GetCell(irow, ColorBlockIdx));
                    }
                    else if (ValueBlockIdx == -1)
                    {
                        dr.Color = defaultMapSpotColor;
                    }
                    else
                    {
                        dr.Color = GetAlertColorByBlock(ValueBlock, dr.DataViewValue);
                    }

                    dr.Color = dr.Color.Equals("") ? defaultMapSpotColor : dr.Color;

                    // Min and max cover only the items actually kept, and feed the size
                    // normalization below.
                    min = Math.Min(min, dr.BubbleSize);
                    max = Math.Max(max, dr.BubbleSize);

                    result.Add(dr);
                }
            }

            foreach(var dr in result) {
              // Sizes are normalized only when a value column supplied sizes and both Width and
              // Height are explicitly set. Otherwise every bubble gets the fixed size 20.
              if (isBubbleDataSet && !double.IsNaN(Width) && !double.IsNaN(Height))
              {
                  double width = double.IsNaN(Width) ? ActualWidth : Width;
                  double height = double.IsNaN(Height) ? ActualHeight : Height;
                  
                  if (!double.IsNaN(width) && !double.IsNaN(height)) {
                      dr.BubbleSize /= MapUtils.CalculateNormalizationParam(min, max, width, height);
                  }
              }
              else {
                    // dirty hack because the slider does not return proper values
                    dr.BubbleSize = 20;
              }
            }

            return result;
        }

        private void MapItem_OnMouseEnter(object sender, MouseEventArgs e)
        {
           
        }

        private void MapItem_OnMouseLeave(object sender, MouseEventArgs e)
        {
             
        }

        #endregion

        void radMap_ZoomChanged(object sender, EventArgs e)
        {
            CheckIfClusteringEnabled();
        }

        private void CheckIfClusteringEnabled()
        {
            // Before a generator exists, the clustering flag is left unchanged.
            if (visualizationLayer == null || visualizationLayer.ClusterGenerator == null)
            {
                return;
            }

            int numberofItems = 0;
            // An all-zero view rectangle counts every item. Otherwise only the items inside the
            // visible rectangle are counted.
            if (radMap.LocationRect == new LocationRect(0, 0, 0, 0))
            {
                numberofItems = MapItems.Count;
            }
            else
            {
                numberofItems = visualizationLayer.GetItemsInRectangle(radMap.LocationRect).Count();
            }

            // More than 100 items turns clustering on. Zooming from 150 visible items down to 80
            // turns it off again.
            if (numberofItems > 100)
            {
                MapConfigurationProperties.IsClusteringEnabled = true;
            }
            else
            {
                MapConfigurationProperties.IsClusteringEnabled = false;
            }
        }

        private void RadPieChart_OnLoaded(object sender, RoutedEventArgs e)
        {
            var pieChart = sender as RadPieChart;
            if (pieChart == null || pieChart.DataContext == null) return;

            // Only cluster data contexts are handled. The handler unsubscribes after the first
            // fill, so the slices are not rebuilt later.
            var cluster = pieChart.DataContext as ClusterData;

            if (cluster == null) return;
            pieChart.Loaded -= RadPieChart_OnLoaded;
            var dictionary = new Dictionary<string, int>();

            // Counts children by colour string. Three red items and one blue item give two slices
            // with values 3 and 1.
            foreach (MapItem item in cluster.Children)
            {
                string color = item.Color;
                dictionary[color] = dictionary.ContainsKey(color) ? dictionary[color] + 1 : 1;
            }

            var pieSeries = pieChart.Series.FirstOrDefault();

            if (pieSeries != null)
            {
                var dataSource = dictionary.Select(i => new ChartData
                {
                    Value = i.Value,
                    Color = new BrushConverter().ConvertFromString(i.Key) as SolidColorBrush,
                }).ToList();

                pieSeries.ItemsSource = dataSource;
            }
        }

        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters,
                ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults,
                Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
                Guid masterObjectGuid, BoardSharedStructures.Screen screen)
        {
            // The layout is executed for the transit control first. Map-specific field IDs are
            // then copied when the layout is a MapLayout, and the data table is filled last.
            var transitMap = new TransitMap(this, masterObjectGuid);
            ExecuteLayoutAndAddSilverlightControl(transitMap, targetList, layoutResults, ExecuteLayoutCallback);

            var mapLayout = Layout as MapLayout;
            if (mapLayout != null)
            {
                transitMap.CoordinatesLatitudeFieldId = mapLayout.CoordinatesLatitudeFieldID;
                transitMap.CoordinatesLongitudeFieldId = mapLayout.CoordinatesLongitudeFieldID;
                transitMap.ValueBlocksIds = mapLayout.ValueBlocksIds;
                transitMap.ColorBlocksIds = mapLayout.ColorBlocksIds;
                transitMap.SelectedColorFieldId = SelectedColorGuid;
                transitMap.SelectedValueFieldId = SelectedValueGuid;
            }

            DataTableUtils.FillDataTable(transitMap, Layout, Result, new DataViewConfigurationProperties(), null, true,
                GetLastLayoutAnalysis(clientFilters), false, clientFilters, MergeATOandMasterForSilverlight());

            return transitMap;
        }

        /// <summary>
        /// A group of items whose Center is the running mean of their locations.
        /// </summary>
        public class CustomCluster
        {
            private List<MapItem> _items;
            public Location Center;

            public string Key { get; private set; }

            public List<MapItem> Items
            {
                get { return _items ?? (_items = new List<MapItem>()); }
                set { _items = value; }
            }

            public CustomCluster(string key)
            {
                Key = key;
            }

            public void AddItem(MapItem item)
            {
                // The centre is computed before the item is added, because the current count is
                // the weight. A centre of (10, 20) over 2 items plus (40, 50) gives ((20 + 40) /
                // 3, (40 + 50) / 3) = (20, 30).
                Center = ComputeClusterCenter(item);
                Items.Add(item);
            }

            private Location ComputeClusterCenter(MapItem item)
            {
                if (Items.Count == 0)
                {
                    return new Location(item.Location.Latitude, item.Location.Longitude);
                }
                var it = Items.Count + 1;

                var lat = ((Center.Latitude * Items.Count) + item.Location.Latitude) / it;
                var lng = ((Center.Longitude * Items.Count) + item.Location.Longitude) / it;

                return new Location(lat, lng);
            }
        }

        /// <summary>
        /// Clusters items by their Group key instead of by distance. The constructor records
        /// cluster sizes once, and max is used to scale each cluster's radius.
        /// </summary>
        public class GroupClusterGenerator : DefaultClusterGenerator
        {
            private Dictionary<string, CustomCluster> _precomputedClusters;
            private int sum = 0;
            private int max = Int32.MinValue;
            private int min = Int32.MaxValue;

            public GroupClusterGenerator(Dictionary<string, CustomCluster> clusters)
            {
                // A null dictionary leaves _precomputedClusters null and the counters at their
                // initial values.
                if (clusters == null) return;

                _precomputedClusters = clusters;

                foreach (var cluster in _precomputedClusters.Values)
                {
                    var number = cluster.Items.Count();
                    sum += number;
                    max = Math.Max(max, number);
                    min = Math.Min(min, number);
                }
            }
            
            public override Telerik.Windows.Controls.Map.ClusterData CreateCluster(Telerik.Windows.Controls.Map.Location center, object item)
            {
                ClusterData clusterD;
                var it = item as MapItem;

                if (it == null)
                {
                    clusterD = base.CreateCluster(center, item);
                }
                else
                {
                    // The cluster is drawn at the group's precomputed centre instead of the centre
                    // Telerik passes in. This needs the item's Group to exist in the dictionary.
                    var fcenter = _precomputedClusters[it.Group].Center;

                    clusterD = base.CreateCluster(fcenter, item);

                    var data = new ClusterDataCustom { Width = 20, Height = 20 };

                    // Radius is the group size over the largest group, halved, so it lies in (0,
                    // 0.5]. A group of 30 with a maximum of 60 gives 0.25. NaN falls back to 0.5.
                    data.RadiusFactor = (double)_precomputedClusters[it.Group].Items.Count / max;

                    if (double.IsNaN(data.RadiusFactor))
                    {
                        data.RadiusFactor = .5;
                    }
                    else
                    {
                        data.RadiusFactor = .5 * data.RadiusFactor;
                    }

                    clusterD.Data = data;
                }

                return clusterD;
            }
            public override bool IsItemInClusterRegion(ClusterData cluster, MapObjectInfo info, int zoomLevel)
            {
                // An item joins a cluster only when its Group equals that of the cluster's first
                // child. The zoom level is ignored.
                var item = cluster.Children.FirstOrDefault() as MapItem;
                var mapItem = info.Item as MapItem;

                return item != null && mapItem != null && mapItem.Group.Equals(item.Group);
            }

            /// <summary>
            /// Attached to ClusterData.Data for the cluster template. CreateCluster always sets its
            /// size to 20x20.
            /// </summary>
            public class ClusterDataCustom
            {
                public double RadiusFactor { get; set; }

                public double Width { get; set; }
                public double Height { get; set; }
            }
        }
    }
}
