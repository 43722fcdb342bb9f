/*
 * Turns one dropped layout-bearing control into a grid of tiles: it clones that template once for
 * each active element of a chosen entity and drills each clone to its element. When design mode is
 * left or a layout is invalidated, GenerateTrellisControlList rebuilds the filters, asks the
 * server for the selection, enforces the element limit and rebuilds the cached tiles only when the
 * template's XAML or the selection has changed. PreviewLayoutInvalidated counts each clone in
 * m_counter, and LayoutInvalidated subscribes to each clone's rendered-or-failed event. When every
 * clone has reported, ManageCompletedExecution calls Trellis to bind and size the tiles. The
 * visibility properties switch between the design view, the play view and the watermark
 * placeholder, based on design mode, image generation, the limit flag and whether a template is
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardServerInterface;
using BoardUILibrary;
using BoardUtilities;
using Globalization = BoardUtilities.Globalization;
using BoardClientLibrary.DataStructures;

namespace BoardToolbox.Controls
{    
    public partial class TrellisControl : BoardBaseContainerControl, IBoardGenericWrapperControl, IBoardSlideShowControl, IImageGenerator, IBoardTrellisControl, INotCompatibleWithContainsers
    {
        /// <summary>
        /// Upper bound on trellised elements: 64 elements are allowed, while 65 set OutOfLimit and
        /// no tiles are built.
        /// </summary>
        public const int MAX_TRELLIS = 64;

        #region Private fields

        /// <summary>
        /// True only while GenerateImage runs; it makes design mode show the play view and stops
        /// SetItemSize from recomputing tile sizes.
        /// </summary>
        private bool m_GeneratingImage = false;
        /// <summary>
        /// SHA1 hash of the template's serialized XAML, compared by CheckIfRefreshIsNeeded to spot
        /// template edits.
        /// </summary>
        private String m_objHash;
        /// <summary>
        /// A copy of the current screen filters, replaced on every GenerateTrellisControlList;
        /// CanTrellis refuses to run while it is null.
        /// </summary>
        private ClientFilters m_clientFilters;
        private Size m_ItemSize;
        private bool m_OutOfLimit;               
        private string m_watermarkText;
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;
        private BoardToolboxControlWithLayout m_ctrlToTrellis;
        /// <summary>
        /// Cached tiles; null means the next read of TrellisControlList regenerates them, and
        /// ClearTrellisControlList disposes their contents before setting this to null.
        /// </summary>
        private ObservableCollection<FrameworkElement> m_TrellisControlList;
        /// <summary>
        /// Number of clones still waiting to finish rendering: PreviewLayoutInvalidated adds one
        /// per clone and each rendered-or-failed event subtracts one.
        /// </summary>
        private int m_counter;
        /// <summary>
        /// True while a deferred refresh waits for the template to render, so CanTrellis subscribes
        /// and invalidates only once.
        /// </summary>
        private bool m_delaied = false;
        /// <summary>
        /// Arguments of the last LayoutInvalidated, kept so the control can replay the invalidation
        /// itself after a deferral or a design-mode switch.
        /// </summary>
        private Guid m_doNotInvalidateThisLayout;
        private string m_invalidateOnlyThisDb;
        #endregion Private fields

        #region Overrides

        /// <summary>
        /// Gets the friendly name of the object.
        /// </summary>
        public override string GetObjectFriendlyName
        {
            get { return Globalization.Localize.Me("Trellis Control"); }
        }

        /// <summary>
        /// Sets the limit message before storing the flag, so the visibility refresh sees both;
        /// clearing stores an empty text, which makes WatermarkText fall back to the drag-and-drop
        /// hint.
        /// </summary>
        private bool OutOfLimit
        {
            get { return m_OutOfLimit; }
            set
            {
                if (value)
                {
                    WatermarkText = string.Format(Globalization.Localize.Me("The limit of {0} elements has been exceeded, please reduce the number of elements to generate"), MAX_TRELLIS.ToString());
                }
                else
                {
                    WatermarkText = string.Empty;
                }
                m_OutOfLimit = value;
                NotifyForControlsVisibility();                
            }
        }

        /// <summary>
        /// Gets the visibility of design control.
        /// </summary>
        public Visibility DesignControlVisibility
        {
            // The design view appears only in design mode, outside image generation, with a
            // template set and within the limit.
            get
            {
                if (OutOfLimit)
                {
                    return Visibility.Collapsed;
                }

                if (!BoardContext.Current.IsDesignMode || m_GeneratingImage)
                {
                    return Visibility.Collapsed;
                }
                return this.BaseControlVisibility();
            }
        }

        /// <summary>
        /// Gets the visibility of play control.
        /// </summary>
        public Visibility PlayControlVisibility
        {
            // The complement of the design view: shown outside design mode, or in design mode
            // while an image is being generated, provided a template exists and the limit is
            // respected.
            get
            {
                if (OutOfLimit)
                {
                    return Visibility.Collapsed;
                }
                
                if (BoardContext.Current.IsDesignMode && !m_GeneratingImage)
                {
                    return Visibility.Collapsed;
                }
                return this.BaseControlVisibility();
            }
        }

        /// <summary>
        /// The placeholder carries either the limit message or the drop hint, so it is shown
        /// whenever tiles cannot be displayed.
        /// </summary>
        public override Visibility PlaceholderVisibility
        {
            get
            {
                if (OutOfLimit)
                {
                    return Visibility.Visible;
                }

                if (this.CtrlToTrellis == null)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Shared final test of both views: visible only when a template is present and the element
        /// limit has not been exceeded.
        /// </summary>
        private Visibility BaseControlVisibility()
        {
            if (OutOfLimit)
            {
                return Visibility.Collapsed;
            }

            if (this.CtrlToTrellis != null)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string WatermarkText
        {
            // An empty or null stored text returns the localized drop instruction instead.
            get
            {
                if (string.IsNullOrEmpty(m_watermarkText))
                {
                    return Globalization.Localize.Me("Select this object and drag & drop\r\nhere the object from the toolbox you want to trellis");
                }
                else
                {
                    return m_watermarkText;
                }
            }
            set
            {
                m_watermarkText = value;
                NotifyPropertyChanged("WatermarkText");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size ItemSize
        {
            get { return m_ItemSize; }
            private set
            {
                m_ItemSize = value;
                NotifyPropertyChanged("ItemSize");
            }
        }

        /// <summary>
        /// Gets the configuration controls for the ribbon/command bar.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            // Built lazily once and then reused: trellis settings, font and header brush come
            // first, followed by the base class controls.
            get
            {
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    _ribbonConfigurationControls.Add(new TrellisCoreSettingsConfigurator());
                    _ribbonConfigurationControls.Add(new FontConfiguration());
                    _ribbonConfigurationControls.Add(new HeaderBrushConfiguration());
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }

        /// <summary>
        /// Gets the configuration controls (non-printable).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            // Same order as the ribbon list, plus the slide show configurator appended after the
            // base controls.
            get 
            {
                if (_windowConfigurationControls == null)
                {
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    _windowConfigurationControls.Add(new TrellisCoreSettingsConfigurator());
                    _windowConfigurationControls.Add(new FontConfiguration());
                    _windowConfigurationControls.Add(new HeaderBrushConfiguration());
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                    _windowConfigurationControls.Add(new SlideShowConfigurator());
                }
                return _windowConfigurationControls;
            }            
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TrellisControlConfigurationProperties TrellisConfigurationProperties
        {
            get
            {
                // When the stored properties are of another type, their values are shallow-copied
                // into a new typed instance, which then replaces them through the setter. Later
                // reads get the same object, and the change handler moves to it.
                if (!(ConfigurationProperties is TrellisControlConfigurationProperties))
                {
                    TrellisControlConfigurationProperties configProps;
                    configProps = new TrellisControlConfigurationProperties
                    {

                    };
                    Utils.ShallowCloneToAnotherObject(ConfigurationProperties, configProps);
                    ConfigurationProperties = configProps;
                }

                return (TrellisControlConfigurationProperties)ConfigurationProperties;
            }
            set
            {
                ConfigurationProperties = value;
                NotifyPropertyChanged("TrellisConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
                return base.ConfigurationProperties;
            }
            set
            {
                // The handler is detached from the old object before the swap and attached to the
                // new one, so only the current properties can trigger regeneration or resizing.
                base.ConfigurationProperties.PropertyChanged -= ConfigurationPropertiesPropertyChangedLocal;

                base.ConfigurationProperties = value;

                base.ConfigurationProperties.PropertyChanged += ConfigurationPropertiesPropertyChangedLocal;
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }


        /// <summary>
        /// Unwraps through the template: a wrapper template returns its own inner control, any
        /// other template is returned as is, and no template gives null.
        /// </summary>
        public IBoardToolboxControl GetInnerControl()
        {
            if (m_ctrlToTrellis != null)
            {
                if (m_ctrlToTrellis is IBoardGenericWrapperControl)
                    return ((IBoardGenericWrapperControl)m_ctrlToTrellis).GetInnerControl();
                else
                    return m_ctrlToTrellis;

            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A database or entity change discards the cached tiles so they are rebuilt, while a rows
        /// or columns change only recomputes tile sizes.
        /// </summary>
        private void ConfigurationPropertiesPropertyChangedLocal(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedDatabase" || e.PropertyName == "SelectedEntity")
            {
                //invalidate only the current trellis
                ClearTrellisControlList(); // this forces regeneration
                GenerateTrellisControlList();
            }
            else if (e.PropertyName == "ItemsPerRow" || e.PropertyName == "ItemsPerCol")
            {
                SetItemSize();
            }
        }



        /// <summary>
        /// Width subtracts 10 for each of ItemsPerCol+1 gaps; height subtracts 10 for each of
        /// ItemsPerRow+1 gaps and 20 per row. Example: Width 500, ItemsPerCol 4, no scroll reserve
        /// gives (500-50)/4 = 112.5; Height 300, ItemsPerRow 2 gives (300-(30+40))/2 = 115.
        /// </summary>
        private void SetItemSize()
        {
            // Skipped during GenerateImage, where Height is temporarily stretched, so the snapshot
            // keeps the on-screen tile size.
            if (m_GeneratingImage)
            {
                return;
            }


            double tbw = 10;
            double scrollWidth = 25;
            double tbh = 20;
            double scrollValue = 0;


            // A 25-unit scroll reserve is subtracted from the width when the item count divided by
            // ItemsPerRow (integer division) exceeds 1. For example, 5 items at 2 per row gives 2,
            // so the reserve applies.
            if (ctrlTrellis.ItemsSource != null && (ctrlTrellis.ItemsSource.Count / this.TrellisConfigurationProperties.ItemsPerRow) > 1)
            {
                scrollValue = scrollWidth;
            }

            int num1 = this.TrellisConfigurationProperties.ItemsPerRow;
            int num2 = this.TrellisConfigurationProperties.ItemsPerCol;

            this.ctrlTrellis.ItemWidth = (((this.Width) - (tbw * (num2 + 1)) - scrollValue) / num2);
            this.ctrlTrellis.ItemHeight = ((this.Height) - ((tbw * (num1 + 1)) + (tbh * num1))) / num1;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Every render-size change recomputes the tile dimensions against the new Width and
            // Height.
            SetItemSize();
        }

        /// <summary>
        /// The dropped template control, serialized as content; setting it refreshes every
        /// visibility-dependent binding.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoardToolboxControlWithLayout CtrlToTrellis
        {
            get
            {
                return m_ctrlToTrellis;
            }
            set
            {
                m_ctrlToTrellis = value;
                NotifyPropertyChanged("CtrlToTrellis");
                NotifyForControlsVisibility();
            }
        }

        /// <summary>
        /// Raises changes for both view visibilities and the watermark text, and recalculates the
        /// placeholder, after any change to the limit, template or image state.
        /// </summary>
        private void NotifyForControlsVisibility()
        {
            NotifyPropertyChanged("PlayControlVisibility");
            this.SetPlaceHolderVisibility(this.watermark);
            NotifyPropertyChanged("DesignControlVisibility");
            NotifyPropertyChanged("WatermarkText");
        }

        /// <summary>
        /// Activates the given control.
        /// </summary>
        /// <param name="control">The control.</param>
        public override void ActivateControl(FrameworkElement control)
        {
            ctrlTrellis.ActivateControl(control);
        }

        #endregion Overrides

        /// <summary>
        /// Selection the current tiles were built from; a new selection that differs element by
        /// element forces a rebuild.
        /// </summary>
        private List<Element> _lastElementsSelection = new List<Element>();

        public TrellisControl()
        {
            // The typed properties are assigned before InitializeComponent, so the change handler
            // is attached and bindings find the trellis settings from the start.
            ConfigurationProperties = new TrellisControlConfigurationProperties();

            SizeChanged += new SizeChangedEventHandler(TrellisControl_SizeChanged);
            this.InitializeComponent();
            this.SetPlaceHolderVisibility(this.watermark);
        }

        #region BoardToolboxVisitor pattern
        /// <summary>
        /// Accepts visitors for clone management.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion

        private void TrellisControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The placeholder is recalculated whenever the control is resized.
            SetPlaceHolderVisibility(this.watermark);
        }

        #region Base Methods

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Entering or leaving design mode must refresh views and build tiles; Dispose removes
            // this subscription.
            BoardContext.Current.PropertyChanged += new PropertyChangedEventHandler(BoardContext_PropertyChanged);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            // Resets AllowDrop and releases the capture taken in OnDragEnter, so a rejected drag
            // does not leave dropping disabled.
            AllowDrop = true;
            ReleaseMouseCapture();
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // Capture is released again in OnMouseLeave; when the drag carries no XAML, AllowDrop
            // keeps its previous value.
            CaptureMouse();

            string xaml = (string)e.Data.GetData(DataFormats.Xaml);

            if (!string.IsNullOrEmpty(xaml))
            {
                // The dragged XAML is only read to find its root type; no object is created from
                // it. Only objects with a layout are accepted.
                bool isLayoutControl = IsLayoutControlXaml(xaml);

                if (!isLayoutControl)
                {
                    AllowDrop = false;
                }
                else
                {
                    AllowDrop = true;
                }
            }
        }

        /// <summary>
        /// Reads only the root element's local name, with DTDs prohibited. It returns true when any
        /// exported type of a loaded non-dynamic assembly has that simple name and derives from
        /// BoardToolboxControlWithLayout. Namespaces are ignored, assemblies whose types cannot be
        /// listed are skipped, and malformed XML gives false.
        /// </summary>
        private static bool IsLayoutControlXaml(string xaml)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xaml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                {
                    reader.MoveToContent();
                    string rootName = reader.LocalName;
                    return AppDomain.CurrentDomain.GetAssemblies()
                        .Where(a => !a.IsDynamic)
                        .SelectMany(a => { try { return a.GetExportedTypes(); } catch (Exception) { return new Type[0]; } })
                        .Any(t => t.Name == rootName && typeof(BoardToolboxControlWithLayout).IsAssignableFrom(t));
                }
            }
            catch (XmlException)
            {
                return false;
            }
        }

        void BoardContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // On leaving design mode the tiles are built, and if any clone has no result yet, the
            // last saved invalidation is replayed to render them.
            if (e.PropertyName == "IsDesignMode")
            {
                NotifyForControlsVisibility();

                if (!BoardContext.Current.IsDesignMode)
                {
                    GenerateTrellisControlList();

                    if (TrellisControlList != null)
                    {
                        if (((from el in TrellisControlList.OfType<TileViewElement>()
                              select el.Content as BoardToolboxControlWithLayout)).Any(ctrl => ctrl.Result == null))
                        {

                            PreviewLayoutInvalidated(m_doNotInvalidateThisLayout, m_invalidateOnlyThisDb);
                            LayoutInvalidated(m_doNotInvalidateThisLayout, m_invalidateOnlyThisDb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hashes the template's XAML and stores the new hash, so each change is reported by one
        /// call only; a second call on an unchanged template returns false.
        /// </summary>
        private bool CheckIfRefreshIsNeeded()
        {
            if (CtrlToTrellis == null)
            {
                return false;
            }

            var s = System.Windows.Markup.XamlWriter.Save(CtrlToTrellis);
            var hash = Utils.ComputeHash(s, "SHA1", new byte[] { 0 });
            var changed = (m_objHash != hash);
            m_objHash = hash;
            return changed;
        }

        public override void Dispose()
        {

            // Removing a new delegate works because delegates to the same method on the same
            // instance compare equal.
            BoardContext.Current.PropertyChanged -= new PropertyChangedEventHandler(BoardContext_PropertyChanged);

            SizeChanged -= new SizeChangedEventHandler(TrellisControl_SizeChanged);

            // Order of teardown: template, tile view, then the cloned tiles and finally the base
            // control.
            if (m_ctrlToTrellis != null)
            {
                if (m_ctrlToTrellis != null)
                {
                    this.CtrlToTrellis.Dispose();
                }
            }
            ctrlTrellis.Dispose();


            ClearTrellisControlList();


            base.Dispose();    
        }

        /// <summary>
        /// Every item was created as a TileViewElement by GetTrellisControls; each disposable
        /// content is disposed before the list is set to null so the next access regenerates it.
        /// </summary>
        private void ClearTrellisControlList()
        {
            if (m_TrellisControlList != null)
            {
                foreach (TileViewElement item in m_TrellisControlList)
                {
                    if (item.Content != null)
                    {
                        if (item.Content is IDisposable)
                        {
                            ((IDisposable)item.Content).Dispose();
                        }
                    }
                }

                m_TrellisControlList.Clear();
                m_TrellisControlList = null;
            }
        }

        public override void ControlDropped(FrameworkElement element)
        {
            // Only controls with a configurable layout can serve as the template; anything else is
            // refused with a message.
            if (element is BoardToolboxControlWithLayout)
            {
                CtrlToTrellis = (BoardToolboxControlWithLayout)element;
            }
            else
            {
                BoardMessageBox.Show("You can drop here only objects on that you can configure a layout");
            }
        }

        /// <summary>
        /// The template is the only child reported; with no template an empty list is returned.
        /// </summary>
        public override System.Collections.IList GetControlList()
        {            
            if (CtrlToTrellis == null)
            {
                return new List<FrameworkElement>();
            }            
            return new List<FrameworkElement> { CtrlToTrellis };            
        }
        
        /// <summary>
        /// Binds the tiles to the tile view and sizes them; reading TrellisControlList here may
        /// regenerate the tiles if they were cleared.
        /// </summary>
        private void Trellis()
        {
            if (this.CtrlToTrellis == null)
            {
                return;
            }
            NotifyForControlsVisibility();
            ctrlTrellis.ItemsSource = TrellisControlList;
            SetItemSize();

        }

        /// <summary>
        /// Generates on demand, but can still return null when CanTrellis refuses, no selection
        /// exists or the limit is exceeded.
        /// </summary>
        public ObservableCollection<FrameworkElement> TrellisControlList
        {
            get
            {
                if (m_TrellisControlList == null)
                {
                    GenerateTrellisControlList();
                }
                return m_TrellisControlList;
            }
        }

        /// <summary>
        /// True when any page of the database has PagerNoAll set and an empty element list.
        /// </summary>
        private bool CheckScreenPager(String db)
        {
            //This method is used to check that screen pagers does not refer to archives IDX
            //to avoid such a situation re-launch a search and re exec refresh
            return m_clientFilters.GetPage(db).Any(page => page.PagerNoAll && page.ElementsList.Count == 0);
        }

        private void GenerateTrellisControlList()
        {
            int entIdx = TrellisConfigurationProperties.SelectedEntityIdx;
            string db = TrellisConfigurationProperties.SelectedDatabase;
            // The entity is looked up by index before CanTrellis runs, so the configured index
            // must exist in that database's dictionary.
            Entity ent = BoardContext.Current.GetDataDictionary(db).Entities[entIdx];
            // Works on a copy so the page-removal and page-to-select conversion do not alter the
            // screen's own filters.
            m_clientFilters = CurrentScreenFilters.Clone();

            //check if I can do the trellis
            if (!CanTrellis(entIdx, db))
            {
                return;
            }
            // A previous failure message is cleared only once the checks pass.
            IsRenderFailedMessage = null;

            //get elements to trellish
            List<Element> elementsInSelection = GetSelectionList(entIdx, db, ent);

            // A null list means the server returned no selection; any existing tiles are left as
            // they are.
            if (elementsInSelection == null)
            {
                return;
            }


            if (elementsInSelection.Count > MAX_TRELLIS)
            {
                // The setter shows the limit message and collapses both views; existing tiles are
                // kept but hidden.
                OutOfLimit = true;
                NotifyPropertyChanged("TrellisControlList");

                ShowAndRemoveWaitControl();
                return;
            }
            OutOfLimit = false;

            // CheckIfRefreshIsNeeded runs first, so the stored hash is updated even when the
            // selection also differs; SequenceEqual compares elements in order.
            if (CheckIfRefreshIsNeeded() || !elementsInSelection.SequenceEqual(_lastElementsSelection))
            {
                ClearTrellisControlList();
            }
            // Null either because tiles were just cleared or because none have been built yet.
            if (m_TrellisControlList == null)
            {

                m_TrellisControlList = GetTrellisControls(ent, elementsInSelection);
                _lastElementsSelection = elementsInSelection;
            }
            NotifyPropertyChanged("TrellisControlList");
        }

        /// <summary>
        /// Checks in order: filters exist; in play mode with an empty non-all pager, defer; then
        /// template and its layout exist; then an entity is chosen. Each refusal except the first
        /// and the deferral sets a failure message and toggles the wait control.
        /// </summary>
        private bool CanTrellis(int entIdx, string db)
        {
            if (m_clientFilters == null)
            {
                return false;
            }
            if (this.CtrlToTrellis != null && CheckScreenPager(db) && !BoardContext.Current.IsDesignMode)
            {
                // The deferral runs once: it subscribes to the template's render event and
                // invalidates the template, and the event handler later replays the whole
                // invalidation.
                if (!m_delaied)
                {
                    m_delaied = true;
                    this.CtrlToTrellis.BoardLayoutRenderedOrFailed += new LayoutRenderedHandler(ControlToTrellis_BoardLayoutRendered);

                    ShowAndRemoveWaitControl();
                    this.CtrlToTrellis.LayoutInvalidated(m_doNotInvalidateThisLayout, m_invalidateOnlyThisDb);
                }

                return false;
            }

            if ((this.CtrlToTrellis == null) || (this.CtrlToTrellis.Layout == null))
            {

                IsRenderFailedMessage = Globalization.Localize.Me("The object to trellis is not configured");

                ShowAndRemoveWaitControl();
                return false;
            }

            if (TrellisConfigurationProperties.SelectedEntity == null)
            {
                IsRenderFailedMessage = Globalization.Localize.Me("No entity for trellis has been set");

                ShowAndRemoveWaitControl();
                return false;
            }

            return true;
        }

        /// <summary>
        /// For each element, the template is cloned through XAML and switched to restricted mode,
        /// then given a drill entity pinned to that element. It also gets a fresh ID and a null
        /// Result so it renders anew. Three elements yield three tiles headed by their
        /// descriptions.
        /// </summary>
        private ObservableCollection<FrameworkElement> GetTrellisControls(Entity ent, List<Element> elementsInSelection)
        {
            ObservableCollection<FrameworkElement> controlsToTrellis = new ObservableCollection<FrameworkElement>();

            //create new layouts
            foreach (Element element in elementsInSelection)
            {
                BoardToolboxControlWithLayout newLayout = CtrlToTrellis.XamlClone<BoardToolboxControlWithLayout>();
                newLayout.IsRestrictedMode = true;

                List<LayoutEntityByPage> entities = newLayout.Layout.CoreLayout.EntitiesByPage;

                LayoutEntityByPage trellisEntity = new LayoutEntityByPage
                {
                    EntityIdx = ent.Idx,
                    CurrentElementIdx = element.Idx,
                    CurrentElementDescription = element.Description,
                    Group = EntityGroup.DrillFrom,
                    IsDrillBy = true
                };

                entities.Add(trellisEntity);

                newLayout.ID = Guid.NewGuid();
                newLayout.Result = null;

                controlsToTrellis.Add(new TileViewElement { Content = newLayout, Header = element.Description });
            }

            return controlsToTrellis;
        }

        /// <summary>
        /// The trellised entity's own page selection is removed and the remaining pages are turned
        /// into selects, so the server selection is not narrowed to the currently paged element.
        /// The entity's active elements under the returned server filter are the trellis items.
        /// </summary>
        private List<Element> GetSelectionList(int entIdx, string db, Entity ent)
        {
            m_clientFilters.RemovePageSelection(db, entIdx);

            m_clientFilters = m_clientFilters.ConvertPagesIntoSelects(m_clientFilters);
            m_clientFilters.Pages.Clear();

            ServerFilters serverFilters = null;
            SelectResponse selectResult = BoardServerInterface.BoardServerInterface.ExecuteSelection(m_clientFilters, db, null);

            if (selectResult != null)
            {
                serverFilters = selectResult.ServerFilters;
            }

            // If ExecuteSelection returns null, there is no selection and null is returned.
            if (serverFilters == null)
            {
                return null;
            }
            return new EntityElementsList(ent, db, null, BoardUtilities.SearchOption.ActiveDB) { ClientFilters = m_clientFilters }
                .GetActiveElements(serverFilters.GetSelectionFilter(db, entIdx));
        }

        /// <summary>
        /// Event fired when the board layout has been rendered
        /// </summary>
        /// <param name="control">The toolbox control with layout.</param>
        private void ControlToTrellis_BoardLayoutRendered(IBoardToolboxControlWithLayout control)
        {
            m_delaied = false;
            this.CtrlToTrellis.BoardLayoutRenderedOrFailed -= new LayoutRenderedHandler(ControlToTrellis_BoardLayoutRendered);

            PreviewLayoutInvalidated(m_doNotInvalidateThisLayout, m_invalidateOnlyThisDb);
            LayoutInvalidated(m_doNotInvalidateThisLayout, m_invalidateOnlyThisDb);
        }

        /// <summary>
        /// Each clone unsubscribes itself after reporting, so one render decrements the counter
        /// exactly once.
        /// </summary>
        void ctrl_BoardLayoutRenderedOrFailed(IBoardToolboxControlWithLayout control)
        {
            control.BoardLayoutRenderedOrFailed -= new LayoutRenderedHandler(ctrl_BoardLayoutRenderedOrFailed);
            m_counter--;
            ManageCompletedExecution();
        }

        private void ManageCompletedExecution()
        {
            // Only when the last pending clone reports are the wait control toggled and the tiles
            // bound.
            if (m_counter == 0)
            {
                ShowAndRemoveWaitControl();
                Trellis();
            }
        }

        /// <summary>
        /// Notifies to the control that the layout is invalidated, used by paged tables which occupies excel sheets.
        /// </summary>
        /// <param name="doNotInvalidateThisLayout">Layout not to invalidate.</param>
        /// <param name="invalidateOnlyThisDb">Invalidates only this database.</param>
        public override void PreviewLayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            // Ignored while clones are still pending, so overlapping invalidations do not inflate
            // the counter.
            if (m_counter != 0)
            {
                return;
            }
            if (this.CtrlToTrellis != null)
            {
                this.CtrlToTrellis.PreviewLayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb);
            }
  
            // Tiles are rebuilt and counted only outside design mode; in design mode only the
            // template is invalidated.
            if (!BoardContext.Current.IsDesignMode)
            {
                this.HideAndShowWaitControl();
                GenerateTrellisControlList();



                if (TrellisControlList != null)
                {

                    foreach (BoardToolboxControlWithLayout ctrl in (from el in TrellisControlList.OfType<TileViewElement>()
                                                                    select el.Content as BoardToolboxControlWithLayout))
                    {
                        ctrl.PreviewLayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb);
                        // One count per clone; the matching decrement comes from the handler that
                        // LayoutInvalidated attaches.
                        m_counter++;
                    }
                }
            }
        }

        /// <summary>
        /// Notifies to the control that the layout is invalidated, used by paged tables which occupies excel sheets.
        /// </summary>
        /// <param name="doNotInvalidateThisLayout">Layout not to invalidate.</param>
        /// <param name="invalidateOnlyThisDb">Invalidates only this database.</param>
        public override void LayoutInvalidated(System.Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            // Saved for replay by the design-mode switch and the deferred render handler.
            m_doNotInvalidateThisLayout = doNotInvalidateThisLayout;
            m_invalidateOnlyThisDb = invalidateOnlyThisDb;

            if (this.CtrlToTrellis != null)
            {
                this.CtrlToTrellis.LayoutInvalidated(m_doNotInvalidateThisLayout, m_invalidateOnlyThisDb);
            }

            if (TrellisControlList != null && !BoardContext.Current.IsDesignMode)
            {
                foreach (BoardToolboxControlWithLayout ctrl in (from el in TrellisControlList.OfType<TileViewElement>()
                                                                select el.Content as BoardToolboxControlWithLayout))
                {
                    ctrl.LayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb);
                    // Removing before adding keeps exactly one subscription per clone across
                    // repeated invalidations.
                    ctrl.BoardLayoutRenderedOrFailed -= new LayoutRenderedHandler(ctrl_BoardLayoutRenderedOrFailed);
                    ctrl.BoardLayoutRenderedOrFailed += new LayoutRenderedHandler(ctrl_BoardLayoutRenderedOrFailed);
                }
            }
        }

        /// <summary>
        /// Removes the control from the collecton.
        /// </summary>
        /// <param name="ctrl">The control to be removed.</param>
        public override void RemoveControl(UIElement ctrl)
        {
            // The removal is recorded on the designer's command stack before the template
            // reference is cleared.
            PageDesigner.CmdStack.Enqueue(new StrokesAddedOrRemovedContainer(PageDesigner.CmdStack, null, this, new System.Collections.ObjectModel.Collection<UIElement>() { ctrl }));

            if (ctrl == CtrlToTrellis)
            {
                CtrlToTrellis = null;
            }
        }

        /// <summary>
        /// Prepares the controls for printing.
        /// </summary>
        public override void PrepareForPrinting()
        {
            base.PrepareForPrinting();

            if (CtrlToTrellis != null)
            {
                // Printing preparation is forwarded to the template only, not to the cloned tiles.
                this.CtrlToTrellis.PrepareForPrinting();
            }
        }

        /// <summary>
        /// Restore  controls at the ends of printing.
        /// </summary>
        public override void PrintingCompleted()
        {
            base.PrintingCompleted();

            if (CtrlToTrellis != null)
            {
                // Restoration after printing is likewise forwarded only to the template.
                this.CtrlToTrellis.PrintingCompleted();
            }
        }
        #endregion

        public void MoveToNext()
        {
            // Slide show step, delegated to the tile view.
            ctrlTrellis.MoveNext();
        }


        /// <summary>
        /// Sets the image flag so the play view is shown and tile sizes stay fixed, building tiles
        /// first when in design mode. Content is measured with unbounded height and the control is
        /// stretched to fit before the snapshot. Example: Height 300 with 900 units of content
        /// gives an ActualWidth × 900 bitmap, then Height returns to 300.
        /// </summary>
        public ImageSource GenerateImage(double dpix, double dpiy)
        {
            this.m_GeneratingImage = true;
            NotifyForControlsVisibility();

            if (BoardContext.Current.IsDesignMode && CtrlToTrellis != null)
            {
                this.Trellis();
            }

            FrameworkElement v = ctrlTrellis.PrepareGenerateImage();

            double height = Height;
            v.Measure(new Size(v.ActualWidth, double.PositiveInfinity));
            v.Arrange(new Rect(0, 0, v.DesiredSize.Width, v.DesiredSize.Height));
            Height = v.DesiredSize.Height;

            int width = (int)ActualWidth;
            int height1 = (int)v.DesiredSize.Height;

            this.Arrange(new Rect(0, 0, width, height1));

            this.UpdateLayout();
            BitmapSource bmp = Utils.GetBitmapImageSnapshot(this, width, height1, true, true, dpix, dpiy);

            Height = height;
            this.m_GeneratingImage = false;
            ctrlTrellis.GenerateImageCompleted();
            NotifyForControlsVisibility();

            return bmp;
        }



        #region IBoardTraduct Methods

        /// <summary>
        /// Tries to retrieve the strings to translate.
        /// </summary>
        public override List<string> GetStringsForTranslation()
        {
            // Only the template contributes strings; the clones are copies of it.
            List<string> res = new List<string>();            

            if (this.CtrlToTrellis != null)
            {
                res.AddRange(this.CtrlToTrellis.GetStringsForTranslation());
            }
            

            return res;
        }

        #endregion IBoardTraduct Methods
    }
}
