/*
 * Gives every toolbox control on a screen its shared behaviour. The constructor builds a localized
 * right-click menu, and the control binds its size, position and tooltip to
 * ConfigurationProperties. Clipboard and z-order requests go to the owning PageDesigner or
 * ParentContainer. A fade between ContentOpacity and a WaitControl covers rendering, with no
 * animation on the first render or while printing. On Loaded the control initializes once and
 * applies screen anchoring; for slide-show controls it also starts a timer that runs MoveToNext on
 * the UI dispatcher. Formatting settings are copied, pasted or reset by reflection over
 * attribute-marked properties, and Dispose unhooks the handlers and stops the timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Data;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;

using BoardClientLibrary;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardWindows;
using BoardToolboxControlConfigurator;
using BoardProcedures;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using GalaSoft.MvvmLight.Command;
using BoardBaseClasses;
using DevExpress.Xpf.Core;
using BoardToolbox.BoardToolboxControls.BoardAnimatedExpander;
using BoardToolbox.Controls.DXGrid;
using BoardToolbox;
using BoardServerInterface;
using BoardCapsuleManager;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Implements IWeakEventListener so the configuration dialog can report its closing through
    /// DialogClosedEventManager. Under the WPF weak-event pattern, the dialog does not hold a
    /// strong reference back to this control.
    /// </summary>
    public class BoardToolboxControl : BoardBaseControl, IWeakEventListener, IBoardToolboxControl, IATOContainedElement, IHasCommandBindings
    {
        /// <summary>
        /// Snapshot of ConfigurationProperties taken by ShowFormattingControls before the
        /// configurator opens. It is restored when the dialog closes with any button other than OK,
        /// and it is set back to null once that dialog's close has been handled.
        /// </summary>
        private ControlConfigurationProperties m_OriginalProperties;

        /// <summary>
        /// Opacity of the control's content, driven by the wait fades and defaulting to 1.0. It is
        /// registered as a dependency property because BeginAnimation can only animate dependency
        /// properties.
        /// </summary>
        public static DependencyProperty ContentOpacityProperty =
            DependencyProperty.Register("ContentOpacity", typeof(double), typeof(BoardToolboxControl),
            new PropertyMetadata(1.0d));

        /// <summary>
        /// True while a WaitControl is shown. NonSerialized keeps this runtime state out of
        /// serialized output.
        /// </summary>
        [NonSerialized]
        private bool m_IsWaiting = false;
        [NonSerialized]
        private WaitControl m_WaitControl = null;

        /// <summary>
        /// Timer for slide-show stepping. Without a synchronizing object, its Elapsed event is
        /// raised on a thread-pool thread, so the UI dispatcher is kept beside it to run MoveToNext
        /// on the UI thread.
        /// </summary>
        private System.Timers.Timer _slideshowTimer;
        /// <summary>
        /// Captured in StartSlideShow from this control's Dispatcher while on the UI thread, then
        /// used by the timer callback.
        /// </summary>
        private System.Windows.Threading.Dispatcher _currentUIDispatcher;

        /// <summary>
        /// Stamps the transit control with this control's ID and, for a control with a layout,
        /// applies its block roles. It then runs the optional callback with the layout results,
        /// copies position and size onto the transit control, and appends it to targetList. The
        /// callback runs before position and size are copied, so any xPosition, yPosition, Height
        /// or Width it sets is overwritten. Both the callback and targetList may be null. The same
        /// instance that was passed in is returned.
        /// </summary>
        public TransitToolboxControl ExecuteLayoutAndAddSilverlightControl(TransitToolboxControl silverCtrl, List<TransitToolboxControl> targetList, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback)
        {
            silverCtrl.objectGuid = ID;
            
            // The role step runs only when this is a BoardToolboxControlWithLayout whose Layout is
            // set; other controls skip it.
            if( this is BoardToolboxControlWithLayout && ((BoardToolboxControlWithLayout)this).Layout != null )
                ((BoardToolboxControlWithLayout)this).Layout.ApplyBlockRoles(silverCtrl.coreLayout);

            if (ExecuteLayoutCallback != null)
                    ExecuteLayoutCallback(silverCtrl, this, layoutResults);

            // Left and Top come from backing fields that start as NaN, so a control with no
            // assigned position passes NaN coordinates. Height and Width are the element's current
            // values.
            ApplyPositionAndSizeToSilverlightControl(silverCtrl);

            if (targetList != null)
                targetList.Add(silverCtrl);

            return silverCtrl;
        }

        private void ApplyPositionAndSizeToSilverlightControl(TransitToolboxControl silverCtrl)
        {
            silverCtrl.xPosition = Left;
            silverCtrl.yPosition = Top;
            silverCtrl.Height = Height;
            silverCtrl.Width = Width;
        }

        /// <summary>
        /// Computed on each read by BoardAnimatedExpanderHelper from this control. Subclasses can
        /// override it to supply a different set of actions.
        /// </summary>
        public virtual List<AnimatedExpanderButtonViewModel> StandardActions
        {
            get
            {
                return BoardAnimatedExpanderHelper.GetStandardActions(this);
            }
        }

        /// <summary>
        /// Canvas top position. CreateBaseBinding binds InkCanvas.Top two-way to this property, so
        /// moves on the canvas write back here, and the change notification pushes values set in
        /// code to the canvas.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double Top
        {
            get { return _top; }
            set { _top = value; NotifyPropertyChanged("Top"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double Left
        {
            get { return _left; }
            set { _left = value; NotifyPropertyChanged("Left"); }
        }

        /// <summary>
        /// Both start as NaN, which matches the InkCanvas default for an unset Top or Left, meaning
        /// no position has been assigned yet.
        /// </summary>
        private double _top = double.NaN;
        private double _left = double.NaN;

        /// <summary>
        /// XmlIgnore and hidden designer serialization keep this animated runtime value from being
        /// saved with the control.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ContentOpacity
        {
            get { return (double)GetValue(ContentOpacityProperty); }
            set { SetValue(ContentOpacityProperty, value); }
        }

        /// <summary>
        /// Raises a change notification because the settings-management menu items bind IsEnabled
        /// to its inverse. Setting it to true disables those items.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public bool IsOfficeAddin
        {
            get { return m_isofficeAddin; }
            set
            {
                m_isofficeAddin = value;
                NotifyPropertyChanged("IsOfficeAddin");
            }
        }

        /// <summary>
        /// Read-only view of m_printing, which PrepareForPrinting sets and PrintingCompleted
        /// clears. While it is true the wait methods skip animation.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsPrinting
        {
            get { return m_printing; }
        }

        [NonSerialized]
        private bool m_printing = false;
        /// <summary>
        /// Set by ControlEventsInitialization. PrepareForPrinting checks it so that a control
        /// printed before it was ever loaded still gets initialized and has its background applied.
        /// </summary>
        [NonSerialized]
        protected bool m_AreEventsInitialized = false;
        private bool m_isofficeAddin = false;
        /// <summary>
        /// Lets HideAndShowWaitControl skip the fade on its first non-printing call; that call
        /// clears it.
        /// </summary>
        [NonSerialized]
        private bool m_firstTime = true;
        [NonSerialized]
        private bool m_IsMaximized = false;

        /// <summary>
        /// Set to true on the clone shown in the maximize window. It is a plain field with no
        /// change notification.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public bool IsMaximized
        {
            get
            {
                return m_IsMaximized;
            }
            set
            {
                m_IsMaximized = value;
            }
        }

        /// <summary>
        /// True when the concrete type implements the INotPrintable marker. The constructor checks
        /// it to decide whether to add the Print item and its separators.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool isNotPrintable
        {
            get { return (this is INotPrintable); }
        }

        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool isNotMaximizable
        {
            get { return (this is INotMaximizable); }
        }

        /// <summary>
        /// Slide-show support depends on the type implementing IBoardSlideShowControl.
        /// StartSlideShow and the timer callback both check it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public bool isSlideShowControl
        {
            get { return (this is IBoardSlideShowControl); }
        }

        /// <summary>
        /// Becomes true only at the end of the Loaded handler, after initialization, anchoring and
        /// slide-show start. Nothing in this class resets it.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsControlReadyForThumbnail
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns null when no capsule is current or the control has no owning screen; otherwise
        /// it returns that screen's designer.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IBoardPageDesigner PageDesigner
        {
            get
            {
                if (BoardContext.Current.CurrentCapsule == null)
                    return null;

                if (OwnerScreenObj == null)
                    return null;

                return OwnerScreenObj.PageDesigner;
            }
        }

        /// <summary>
        /// Shortcut for subclasses to the owning screen's original selection filters.
        /// OwnerScreenObj must be set before this is read, because the getter has no null check.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        protected ClientFilters originalSelect
        {
            get
            {
                return OwnerScreenObj.OriginalSelection;
            }
        }

        /// <summary>
        /// Raises a change notification so bindings see the wait state. HideAndShowWaitControl sets
        /// it and ShowAndRemoveWaitControl clears it.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsWaiting
        {
            get { return m_IsWaiting; }
            set
            {
                m_IsWaiting = value;
                NotifyPropertyChanged("IsWaiting");
            }
        }

        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WaitControl WaitControl
        {
            get { return m_WaitControl; }
            set
            {
                m_WaitControl = value;
                NotifyPropertyChanged("WaitControl");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public bool IsRenderFailed
        {
            get
            {
                // This is true when a failure message is set, and false when the message is
                // null or empty.
                return !string.IsNullOrEmpty(IsRenderFailedMessage);
            }
        }
        private string m_IsRenderFailedMessage;
        /// <summary>
        /// Setting the message also raises a notification for IsRenderFailed, because that property
        /// is derived from this message. Only this class and its subclasses can set it.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string IsRenderFailedMessage
        {
            get { return m_IsRenderFailedMessage; }
            protected set {
                m_IsRenderFailedMessage = value;
                NotifyPropertyChanged("IsRenderFailedMessage");
                NotifyPropertyChanged("IsRenderFailed");
            }
        }

        /// <summary>
        /// Collapsed whenever the context denies export and print. The value is computed on each
        /// read, and no change notification is raised for it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public Visibility PrintVisibility
        {
            get
            {
                if (BoardContext.Current.DenyExportAndPrint) return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

        /// <summary>
        /// Assigned only in the constructor's non-proxy branch, so it stays null when running as a
        /// proxy service.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand PrintCommand { get; private set; }

        /// <summary>
        /// Resolved lazily. The first read with no cached value casts PageDesigner to
        /// BoardInkCanvas and caches the result. While PageDesigner is null the cache stays null
        /// and the lookup is retried on the next read. Dispose clears it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public BoardInkCanvas ParentContainer
        {
            get
            {
                if (m_ParentContainer == null)
                    m_ParentContainer = (BoardInkCanvas)PageDesigner;
                return m_ParentContainer;
            }
            set { m_ParentContainer = value; }
        }
        private BoardInkCanvas m_ParentContainer = null;

        /// <summary>
        /// Sets up commands, the load handler, the style and the context menu. Commands are
        /// attached first. Initialization is deferred to Loaded so it runs once the control is in
        /// the visual tree. The shared dictionary is merged before the default style is read from
        /// it. In proxy-service mode only the style, command bindings and handlers are set up: no
        /// menu and no PrintCommand are created.
        /// </summary>
        public BoardToolboxControl()
        {
            AttachCommands();

            Loaded += new RoutedEventHandler(BoardToolboxControl_Loaded);

            // A new dictionary is loaded from the pack URI for every instance and merged into this
            // control's own resources.
            ResourceDictionary controlResources = new ResourceDictionary();
            controlResources.Source = new Uri("pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BoardToolboxControlStyle.xaml");
            Resources.MergedDictionaries.Add(controlResources);
            //control styles
            this.Style = controlResources["BoardToolboxControlDefaultStyle"] as Style;

            // The menu items use edit-mode or user-mode visibility bindings, so the same menu
            // shows different entries depending on the current mode.
            if (!BoardContext.Current.IsProxyService)
            {
                if (ContextMenu == null)
                    ContextMenu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextMenu();

                ContextMenu.Placement = PlacementMode.MousePoint;
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu mnu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu();
                mnu.ItemVariantSize = VariantSize.Small;
                // Every item goes into this single Menu at ContextMenu.Items[0].
                // AddContextMenuItems and AddZIndexFunctions rely on that index.
                ContextMenu.Items.Add(mnu);

                // The title separator is inserted at position 0 so it stays first.
                // GetObjectFriendlyName is virtual, so a subclass override runs here, inside the
                // base constructor and before the subclass constructor body.
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator contextTitle = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator(String.Format(Localize.Me("{0} Menu"), GetObjectFriendlyName));
                mnu.Items.Insert(0, contextTitle);

                #region Set Configuration Properties

                // Controls marked IControlWithoutSettings get neither the Settings item nor the
                // Settings Management submenu.
                if (!(this is IControlWithoutSettings))
                {
                    var formatMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                    formatMenuItem.SetBinding(VisibilityProperty, EditModeMenuItemBinding);
                    formatMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Config.png");
                    formatMenuItem.Label = Localize.Me("Settings");
                    formatMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(FormattingMenuItem_Loaded);
                    mnu.Items.Add(formatMenuItem);

                    // Shared binding through BoolInverseConverter. It disables the
                    // settings-management popup and its three sub-items while IsOfficeAddin is
                    // true.
                    var inverseBinding = new Binding(@"IsOfficeAddin");
                    inverseBinding.Source = this;
                    inverseBinding.Converter = new BoolInverseConverter();

                    // A popup button whose content is the submenu holding the copy, paste and
                    // clear formatting items.
                    var formatManagerMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton();

                    var formatSubMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu();

                    formatManagerMenuItem.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
                    formatManagerMenuItem.SetBinding(IsEnabledProperty, inverseBinding);
                    formatManagerMenuItem.Label = Localize.Me("Settings Management");
                    formatManagerMenuItem.PopupContent = formatSubMenuItem;
                    mnu.Items.Add(formatManagerMenuItem);

                    //format submenu items
                    var copyFormateMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                    copyFormateMenuItem.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
                    copyFormateMenuItem.SetBinding(IsEnabledProperty, inverseBinding);
                    copyFormateMenuItem.Label = Localize.Me("Copy Formatting Settings");
                    copyFormateMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/CopySettings.png");
                    copyFormateMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(CopySettingsMenuItem_Click);
                    formatSubMenuItem.Items.Add(copyFormateMenuItem);

                    var pasteFormateMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                    pasteFormateMenuItem.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
                    pasteFormateMenuItem.SetBinding(IsEnabledProperty, inverseBinding);
                    pasteFormateMenuItem.Label = Localize.Me("Paste Formatting Settings");
                    pasteFormateMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PasteSettings.png");
                    pasteFormateMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(PasteSettingsMenuItem_Click);
                    formatSubMenuItem.Items.Add(pasteFormateMenuItem);

                    var clearFormateMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                    clearFormateMenuItem.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
                    clearFormateMenuItem.SetBinding(IsEnabledProperty, inverseBinding);
                    clearFormateMenuItem.Label = Localize.Me("Clear Formatting Settings");
                    clearFormateMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/clear_normal.png");
                    clearFormateMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(ClearSettingsMenuItem_Click);
                    formatSubMenuItem.Items.Add(clearFormateMenuItem);
                }
                #endregion Set Configuration Properties

                #region Annotations

                // Shown through the user-mode binding, unlike the edit-mode items around it.
                var annotationsMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                annotationsMenuItem.SetBinding(VisibilityProperty, UserModeMenuItemBinding);
                annotationsMenuItem.Label = Localize.Me("Show Annotations");
                annotationsMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/DocumentEdit.png");
                annotationsMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(ShowAnnotations_Click);
                mnu.Items.Add(annotationsMenuItem);
                #endregion Annotations
                // This separator is added only if at least one of Maximize or Print follows it.
                if (!this.isNotMaximizable || !this.isNotPrintable)
                {
                    var sep2 = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator();
                    sep2.SetBinding(VisibilityProperty, EditModeMenuItemBinding);
                    mnu.Items.Add(sep2);
                }
                #region Maximize
                if (!this.isNotMaximizable)
                {
                    var maximizeMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                    maximizeMenuItem.Label = Localize.Me("Maximize");
                    maximizeMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/WindowFullscreen.png");
                    maximizeMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(MaximizeMenuItem_Click);
                    mnu.Items.Add(maximizeMenuItem);
                    // When Print will not follow, this extra separator closes the Maximize group
                    // instead.
                    if (this.isNotPrintable)
                    {
                        var sep2 = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator();
                        mnu.Items.Add(sep2);
                    }
                }
                #endregion Maximize
                #region Printing

                if( !isNotPrintable )
                {
                    var printMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                    printMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Print.png");
                    printMenuItem.Label = Localize.Me("Print");
                    printMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(PrintingMenuItem_Click);
                    // Disabled rather than hidden when export and print are denied. The flag is
                    // read once here, so the item keeps that state afterwards.
                    printMenuItem.IsEnabled = !BoardContext.Current.DenyExportAndPrint ? true : false;
                    mnu.Items.Add(printMenuItem);
                }
                #endregion Printing

                var sep1 = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator();
                sep1.SetBinding(VisibilityProperty, EditModeMenuItemBinding);
                mnu.Items.Add(sep1);


                // The Copy Object label includes the friendly name, for example the full type name
                // by default.
                var menuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                menuItem.SetBinding(VisibilityProperty, EditModeMenuItemBinding);
                menuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Copy.png");
                menuItem.Label = String.Format(Localize.Me("Copy Object {0}"), GetObjectFriendlyName);
                menuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(copyItem_Click);
                mnu.Items.Add(menuItem);

                // Exposes Print as a command so bindings outside this menu can trigger the same
                // dialog.
                PrintCommand = new RelayCommand(Print);
            }

            // Reapplies screen anchoring whenever the ConfigurationProperties object itself is
            // replaced.
            this.PropertyChanged += new PropertyChangedEventHandler(BoardToolboxControl_PropertyChanged);
        }

        /// <summary>
        /// Appends the z-order items and a Remove item to the first menu, creating the context menu
        /// and menu first when none exists. It does nothing in proxy-service mode. Each call
        /// appends a new set of items.
        /// </summary>
        public void AddContextMenuItems()
        {
            if (!BoardContext.Current.IsProxyService)
            {
                if (ContextMenu == null)
                {
                    if (ContextMenu == null)
                        ContextMenu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextMenu();
                    ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu mnu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu();
                    mnu.ItemVariantSize = VariantSize.Small;
                    ContextMenu.Items.Add(mnu);
                }
                // Items[0] is cast to the ribbon Menu, which matches menus built by the
                // constructor or by the branch above.
                if (ContextMenu.Items.Count != 0)
                {
                    ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu mnu = (ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu)ContextMenu.Items[0];
                    AddZIndexFunctions(mnu);

                    var deleteMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                    deleteMenuItem.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
                    deleteMenuItem.Label = Localize.Me("Remove");
                    deleteMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Delete.png");
                    deleteMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(DeleteMenuItem_Click);
                    mnu.Items.Add(deleteMenuItem);
                }
            }
        }

        /// <summary>
        /// Requires ContextMenu to exist and its first item to be a ribbon Menu.
        /// </summary>
        private void AddZIndexFunctions()
        {
            var mnu = (ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu)ContextMenu.Items[0];
            AddZIndexFunctions(mnu);
        }

        private void AddZIndexFunctions(ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu menu)
        {
            var bringToFrontMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
            bringToFrontMenuItem.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
            bringToFrontMenuItem.Label = Localize.Me("Bring to front");
            bringToFrontMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/BringToFront.png");
            bringToFrontMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(BringToFrontMenuItem_Click);
            menu.Items.Add(bringToFrontMenuItem);

            var sendToBackMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
            sendToBackMenuItem.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
            sendToBackMenuItem.Label = Localize.Me("Send to back");
            sendToBackMenuItem.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/SendToBack.png");
            sendToBackMenuItem.Click += new EventHandler<ExecuteRoutedEventArgs>(SendToBackMenuItem_Click);
            menu.Items.Add(sendToBackMenuItem);
        }

        /// <summary>
        /// Asks for confirmation, then routes the Delete command to the page designer, which
        /// performs the removal. Answering No leaves everything unchanged.
        /// </summary>
        private void DeleteMenuItem_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (BoardMessageBox.Show("Do you really want to remove this control from the screen?", "Remove", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                ApplicationCommands.Delete.Execute(null, PageDesigner);
            }
        }

        /// <summary>
        /// Z-order changes are delegated to the parent ink canvas. When no container resolves, the
        /// call does nothing. The list overloads below pass the given elements through.
        /// </summary>
        public void SendToBack()
        {
            if(ParentContainer != null)
                ParentContainer.SendToBack();
        }

        public void BringToFront()
        {
            if(ParentContainer != null)
                ParentContainer.BringToFront();
        }

        public void SendToBack(IEnumerable<UIElement> list)
        {
            if (ParentContainer != null)
                ParentContainer.SendToBack(list);
        }

        public void BringToFront(IEnumerable<UIElement> list)
        {
            if (ParentContainer != null)
                ParentContainer.BringToFront(list);
        }

        private void SendToBackMenuItem_Click(object sender, ExecuteRoutedEventArgs e)
        {
            SendToBack();
        }

        private void BringToFrontMenuItem_Click(object sender, ExecuteRoutedEventArgs e)
        {
            BringToFront();
        }

        /// <summary>
        /// Visitor hook. The base does nothing, so only subclasses that override it take part in a
        /// visit.
        /// </summary>
        public virtual void Accept(IBoardToolboxVisitor visitor)
        {
        }

        /// <summary>
        /// The setter moves the internal PropertyChanged handler from the old properties object to
        /// the new one, so only the current object drives anchoring and background updates. Both
        /// the current value and the new value must be non-null.
        /// </summary>
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
                return base.ConfigurationProperties;
            }
            set
            {
                base.ConfigurationProperties.PropertyChanged -= ToolboxControlConfigurationPropertiesPropertyChanged;
                base.ConfigurationProperties = value;
                base.ConfigurationProperties.PropertyChanged += ToolboxControlConfigurationPropertiesPropertyChanged;
            }
        }

        /// <summary>
        /// Hides the content, shows a WaitControl and calls handler once the content is hidden.
        /// While printing, the handler runs at once, opacity drops to 0, and no WaitControl is
        /// created. On the first non-printing call the handler also runs immediately and opacity
        /// jumps to 0. Later calls animate to 0.3 and call the handler when the animation
        /// completes. Both non-printing paths end with IsWaiting set to true.
        /// </summary>
        protected void HideAndShowWaitControl(EventHandler handler)
        {
            EventHandler localHandler;
            if (m_printing)
            {
                //for printing we don't want animation
                if (handler != null)
                    handler(null, null);
                ContentOpacity = 0;
                return;
            }

            // The immediate handler calls here and in the printing branch pass null for both
            // sender and event args.
            if (m_firstTime)
            {
                //for initial rendering we don't want animation
                if (handler != null)
                    handler(null, null);
                m_firstTime = false;
                ContentOpacity = 0;
            }
            else
            {
                // Example: with ContentOpacity at 1, the content fades from 1 to 0.3 over 100 ms.
                // The handler, if given, runs from Completed, so it sees the faded state.
                var anim = new DoubleAnimation(ContentOpacity, 0.3, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                if (handler != null)
                    anim.Completed += localHandler = (sender, args) => handler(sender, args);
                BeginAnimation(ContentOpacityProperty, anim);
            }
            WaitControl = new WaitControl();
            IsWaiting = true;
        }

        protected virtual void HideAndShowWaitControl()
        {
            HideAndShowWaitControl(null);
        }

        /// <summary>
        /// Restores the content and removes the wait overlay. While printing, opacity jumps to 1
        /// and the method returns without touching IsWaiting or WaitControl. Otherwise it animates
        /// opacity back to 1 over 100 ms unless excludeAnimation is set, in which case
        /// ContentOpacity is left as it is. It then clears IsWaiting and WaitControl.
        /// </summary>
        protected void ShowAndRemoveWaitControl(bool excludeAnimation)
        {
            if (m_printing)
            {
                ContentOpacity = 1;
                return;
            }
            else
            {
                if (!excludeAnimation)
                {
                    var anim = new DoubleAnimation(ContentOpacity, 1, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                    BeginAnimation(ContentOpacityProperty, anim);
                }
            }
            IsWaiting = false;
            WaitControl = null;
        }

        protected virtual void ShowAndRemoveWaitControl()
        {
            ShowAndRemoveWaitControl(false);
        }

        /// <summary>
        /// Removes the wait overlay without animation and unhooks the property-changed and Loaded
        /// handlers. It stops the slide-show timer so no more ticks call into this control. A
        /// disposable image background is disposed and the background cleared. The cached
        /// ParentContainer is dropped before the base dispose runs.
        /// </summary>
        public override void Dispose()
        {
            ShowAndRemoveWaitControl(true);
            this.ConfigurationProperties.PropertyChanged -= ToolboxControlConfigurationPropertiesPropertyChanged;
            // Removing a new delegate instance still detaches the earlier subscription, because
            // delegate removal compares target and method.
            this.PropertyChanged -= new PropertyChangedEventHandler(BoardToolboxControl_PropertyChanged);
            Loaded -= BoardToolboxControl_Loaded;
            StopSlideShow();

            // Only an ImageBrush whose ImageSource implements IDisposable is disposed; any other
            // background is just set to null.
            var brush = ConfigurationProperties.Background as ImageBrush;
            if (brush != null && brush.ImageSource is IDisposable) ((IDisposable)brush.ImageSource).Dispose();
            ConfigurationProperties.Background = null;

            ParentContainer = null;

            base.Dispose();
        }

        /// <summary>
        /// Handles changes on the current properties object. AnchorScreenSize turning true
        /// re-anchors the control; turning false is not acted on here. Background changes go to
        /// SetMainBackground. Every change, including these two, is then passed on to the virtual
        /// ConfigurationPropertiesPropertyChanged.
        /// </summary>
        private void ToolboxControlConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AnchorScreenSize")
            {
                if (ConfigurationProperties.AnchorScreenSize)
                    AnchorScreenSize();
            }
            else if (e.PropertyName == "Background")
            {
                SetMainBackground(ConfigurationProperties.Background);
            }
            ConfigurationPropertiesPropertyChanged(sender, e);
        }

        /// <summary>
        /// Hook for subclasses to react to configuration changes; the base does nothing.
        /// </summary>
        protected virtual void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Subclasses apply the brush to their own visuals. It is called on initialization and on
        /// each Background change.
        /// </summary>
        protected virtual void SetMainBackground(Brush background)
        {
            //background will be set here
        }

        private void BoardToolboxControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ConfigurationProperties" && ConfigurationProperties != null)
            {
                if (ConfigurationProperties.AnchorScreenSize)
                    AnchorScreenSize();
            }
        }

        /// <summary>
        /// Clears all bindings first, so calling it again replaces the three bindings rather than
        /// duplicating them, and also drops any others added earlier. The base constructor calls
        /// it, so an override runs before the subclass constructor body.
        /// </summary>
        public virtual void AttachCommands()
        {
            CommandBindings.Clear();

            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, PasteExecuted));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CopyExecuted));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CutExecuted));
        }

        public virtual void DetachCommands()
        {
            CommandBindings.Clear();
        }

        /// <summary>
        /// Redeclared to hide the collection from designer serialization; it returns the
        /// framework's own collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CommandBindingCollection CommandBindings
        {
            get { return base.CommandBindings; }
        }

        /// <summary>
        /// Reroutes Cut to the page designer, which acts on its own selection, then asks WPF to
        /// requery CanExecute so command states refresh. It does nothing when there is no designer.
        /// </summary>
        protected virtual void CutExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (PageDesigner != null)
            {
                ApplicationCommands.Cut.Execute(null, PageDesigner);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Same routing as Cut, for Copy.
        /// </summary>
        private void CopyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (PageDesigner != null)
            {
                ApplicationCommands.Copy.Execute(null, PageDesigner);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Same routing as Cut, for Paste.
        /// </summary>
        private void PasteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (PageDesigner != null)
            {
                ApplicationCommands.Paste.Execute(null, PageDesigner);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Marks events as initialized and applies the current background. Overrides should call
        /// the base method so the flag that PrepareForPrinting checks gets set.
        /// </summary>
        public virtual void ControlEventsInitialization()
        {
            m_AreEventsInitialized = true;
            SetMainBackground(ConfigurationProperties.Background);
        }

        /// <summary>
        /// Unsubscribes itself first, so this runs only once even if the control is loaded again.
        /// The order is initialization, then anchoring, then the slide show, and only after that is
        /// the control flagged ready for thumbnails.
        /// </summary>
        private void BoardToolboxControl_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= BoardToolboxControl_Loaded;
            ControlEventsInitialization();
            if (ConfigurationProperties.AnchorScreenSize)
                AnchorScreenSize();
            if (this is IBoardSlideShowControl && ConfigurationProperties.EnableSlideShow)
                StartSlideShow();
            IsControlReadyForThumbnail = true;
        }

        /// <summary>
        /// Prepares a clone for the maximize window. A new ID keeps it distinct from the source
        /// control, NaN canvas coordinates clear the copied position, and removing the context menu
        /// leaves the clone without menu actions.
        /// </summary>
        public virtual void SetControlForMaximization()
        {
            ID = Guid.NewGuid();
            SetValue(InkCanvas.TopProperty, Double.NaN);
            SetValue(InkCanvas.LeftProperty, Double.NaN);
            ContextMenu = null;
        }

        /// <summary>
        /// Puts this control in the clipboard as a one-item list and records OwnerScreen as the
        /// designer's CopyFromScreen. It requires a PageDesigner.
        /// </summary>
        private void copyItem_Click(object sender, ExecuteRoutedEventArgs e)
        {
            ArrayList objList = new ArrayList();
            objList.Add(this);
            BoardClientUtils.SaveInClipboard(objList);
            PageDesigner.CopyFromScreen = OwnerScreen;
        }

        private void MaximizeMenuItem_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            MaximizeControl(this);
        }

        /// <summary>
        /// When anchoring is on and a designer exists, it binds Width and Height to the ActualWidth
        /// and ActualHeight of the visual parent named tabItemContentPanel above the designer's
        /// canvas, each through ScrollAreaSizeConverter. It then pins the control at the canvas
        /// origin. If building these bindings throws, or if anchoring is off or there is no
        /// designer, it falls back to CreateBaseBinding.
        /// </summary>
        public void AnchorScreenSize()
        {
            if (ConfigurationProperties.AnchorScreenSize && PageDesigner != null)
            {
                try
                {
                    Binding widthBinding = new Binding("ActualWidth")
                    {
                        Source = BoardClientUtils.FindVisualParent(PageDesigner.TrueCanvas, "tabItemContentPanel"),
                        Converter = new ScrollAreaSizeConverter()
                    };
                    SetBinding(FrameworkElement.WidthProperty, widthBinding);
                    // The height binding reuses the source element found for the width, so both
                    // track the same panel.
                    Binding heightBinding = new Binding("ActualHeight")
                    {
                        Source = widthBinding.Source,
                        Converter = new ScrollAreaSizeConverter()
                    };
                    SetBinding(FrameworkElement.HeightProperty, heightBinding);
                    // Anchored controls always sit at the top-left corner, 0,0.
                    InkCanvas.SetTop(this, 0);
                    InkCanvas.SetLeft(this, 0);
                }
                catch
                {
                    CreateBaseBinding();
                }
            }
            else
            {
                CreateBaseBinding();
            }
        }

        /// <summary>
        /// Shows a copy of the element in a modal MaximizeWindow. Containers, INotMaximizable
        /// controls and the web environment are refused with a message. The element is cloned
        /// through XAML and reset by SetControlForMaximization. For controls with a layout, the
        /// layout is cloned too, its blocks are locked, and the source's result is shared before
        /// the clone lays out. Any failure in cloning or layout shows a message and returns before
        /// a window is created.
        /// </summary>
        protected static void MaximizeControl(FrameworkElement objectToMaximize)
        {
            if (objectToMaximize is BoardBaseContainerControl)
            {
                BoardMessageBox.Show("It is not possible to maximize a container.");
                return;
            }

            if (objectToMaximize is INotMaximizable)
            {
                BoardMessageBox.Show("This control cannot be maximized.");
                return;
            }

            if (BoardContext.Current.IsWebEnvironment)
            {
                BoardMessageBox.Show("In web environment the maximize functionality is not available.");
                return;
            }

            FrameworkElement objectClone;
            try
            {
                //Clone the control
                objectClone = objectToMaximize.XamlClone<FrameworkElement>();
                BoardToolboxControl toolboxControl = objectClone as BoardToolboxControl;
                if(toolboxControl != null)
                    toolboxControl.SetControlForMaximization();
            }
            catch (Exception)
            {
                BoardMessageBox.Show("Unable to maximize the control.");
                return;
            }

            var controlWithLayout = objectClone as BoardToolboxControlWithLayout;
            if (controlWithLayout != null && controlWithLayout.Layout != null)
            {
                //clone the layout - necessary in web
                var origControlWithLayout = (BoardToolboxControlWithLayout)objectToMaximize;
                var layoutClone = origControlWithLayout.Layout.XamlClone<Layout>();
                // Setting AllowChanges to false on every cloned block keeps the maximized view
                // from editing the layout.
                foreach (var coreBlock in layoutClone.CoreLayout.Blocks.Values)
                {
                    coreBlock.AllowChanges = false;
                }
                // The clone shares the source's Result object, so the source computes its result
                // first if it has none yet.
                if (origControlWithLayout.Result == null)
                {
                    origControlWithLayout.ShowResult();
                }
                controlWithLayout.Result = origControlWithLayout.Result;

                controlWithLayout.Layout = layoutClone;
                if (controlWithLayout.Layout != null)
                {
                    try
                    {
                        // BubbleChart3DControl recomputes its full result on the clone; other
                        // layout controls only lay out the shared result again.
                        if (controlWithLayout is BubbleChart3DControl)
                            controlWithLayout.ShowResult();
                        else
                            controlWithLayout.LayoutResult();
                    }
                    catch (Exception)
                    {
                        BoardMessageBox.Show("Unable to maximize the control.");
                        return;
                    }
                }
            }
            else if (objectClone is BoardBaseContainerControl)
            {
                BoardMessageBox.Show("Unable to maximize the control.");
                return;
            }

            var mWin = new MaximizeWindow();

            // Grid controls get explicit size bindings to the window's content grid. Other
            // controls get NaN sizes, so layout sizes them instead of the fixed size copied from
            // the source.
            if (objectClone is DXGridControl)
            {
                //little hack to set the DXGridControl maximized size - otherwise the grid in maximized window does not fit on whole window
                var widthBinding = new System.Windows.Data.Binding("ActualWidth") { Source = mWin.ContentGrid };
                objectClone.SetBinding(FrameworkElement.WidthProperty, widthBinding);
                var heightBinding = new System.Windows.Data.Binding("ActualHeight") { Source = mWin.ContentGrid };
                objectClone.SetBinding(FrameworkElement.HeightProperty, heightBinding);
            }
            else
            {
                objectClone.Height = double.NaN;
                objectClone.Width = double.NaN;
            }

            //Display the window for the user
            mWin.ContentGrid.Children.Add(objectClone);
            var toolBoxControl = objectClone as BoardToolboxControl;
            if(toolBoxControl != null)
                toolBoxControl.IsMaximized = true;
            mWin.SizeToContent = SizeToContent.Manual;

            // Example: on a 1920×1080 screen the window is 1920/1.7 ≈ 1129 wide and 1080/1.5 = 720
            // high, centred on screen.
            var screenSize = BoardClientUtils.GetScreenSizeInRealPixels();
            mWin.Height = screenSize.Height / 1.5;
            mWin.Width = screenSize.Width / 1.7;
            mWin.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            mWin.WindowState = WindowState.Normal;
            // Owned by the main window when an application exists, so it stays on top of that
            // window.
            mWin.Owner = Application.Current == null ? null : Application.Current.MainWindow;
            // ShowDialog blocks until the window closes.
            mWin.ShowDialog();
        }

        private void PrintingMenuItem_Click(object sender, ExecuteRoutedEventArgs e)
        {
            Print();
        }

        /// <summary>
        /// Opens the print dialog for this control and its screen in a modal window titled with the
        /// localized word Print and the friendly name. The dialog's OK and Cancel buttons are
        /// handed to the modal window as its closing buttons.
        /// </summary>
        protected void Print()
        {
            var printDialog = new BoardPrintDialog(this, OwnerScreenObj);
            BoardModalWindow modalWin = new BoardModalWindow(printDialog, printDialog.OKButton, printDialog.CancelButton)
            {
                Title = BoardUtilities.Globalization.Localize.Me("Print") + " - " + GetObjectFriendlyName
            };
            modalWin.ShowDialog();
        }

        /// <summary>
        /// Shows the stored annotation in a 600×450 modal window with a single OK button. That
        /// button is both default and cancel, so Enter and Escape both close the window. This
        /// method writes nothing back to ConfigurationProperties.
        /// </summary>
        private void ShowAnnotations_Click(object sender, ExecuteRoutedEventArgs e)
        {
            var annotationWindow = new AnnotationWindow() { SerializedAnnotation = ConfigurationProperties.Annotation };

            var okBtn = new System.Windows.Controls.Button()
            {
                IsDefault = true, IsCancel = true,
                Content = Localize.Me("OK"),
                Margin = new Thickness(10, 0, 10, 10)
            };
            annotationWindow.GetButtonsPlaceHolder().Children.Add(okBtn);

            BoardModalWindow modalWin = new BoardModalWindow(annotationWindow, okBtn)
            {
                Title = Localize.Me("Annotations")
            };
            modalWin.ShowDialog(600, 450);
        }

        private void FormattingMenuItem_Loaded(object sender, ExecuteRoutedEventArgs e)
        {
            ShowFormattingControls();
        }

        /// <summary>
        /// Stores the result of GetFormattingSettings in the shared context, by default a XAML
        /// clone, so later edits to this control do not change the copied settings.
        /// </summary>
        private void CopySettingsMenuItem_Click(object sender, ExecuteRoutedEventArgs e)
        {
            BoardContext.Current.CopiedFormattingSettings = GetFormattingSettings();
        }

        /// <summary>
        /// After confirmation, builds default settings by calling the parameterless constructor of
        /// the properties object's runtime type. It records a FormattingSettingsApplied entry
        /// holding the current and default settings on the designer's CmdStack, then applies the
        /// formatting-marked properties. GetConstructor returns null when that type has no public
        /// parameterless constructor.
        /// </summary>
        private void ClearSettingsMenuItem_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (BoardMessageBox.Show("Do you really want to reset the default configuration settings?", "Clear Settings", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;
            var defaultSettings = (ControlConfigurationProperties)ConfigurationProperties.GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
            var fsApplied = new FormattingSettingsApplied(PageDesigner.CmdStack, ID, ConfigurationProperties,
                defaultSettings);
            PageDesigner.CmdStack.Enqueue(fsApplied);
            ApplyFormattingSettings(defaultSettings);
        }

        /// <summary>
        /// Does nothing if no settings were copied. The same copied object is applied on each
        /// paste, and a FormattingSettingsApplied entry is recorded on the CmdStack first.
        /// </summary>
        private void PasteSettingsMenuItem_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (BoardContext.Current.CopiedFormattingSettings != null)
            {
                var fsApplied = new FormattingSettingsApplied(PageDesigner.CmdStack, ID, ConfigurationProperties,
                    BoardContext.Current.CopiedFormattingSettings);
                PageDesigner.CmdStack.Enqueue(fsApplied);
                ApplyFormattingSettings(BoardContext.Current.CopiedFormattingSettings);
            }
        }

        /// <summary>
        /// Binds the tooltip, binds size two-way to ConfigurationProperties.Width and Height unless
        /// the control is anchored, and binds InkCanvas Top and Left two-way to Top and Left.
        /// Because the paths go through ConfigurationProperties with this control as source, they
        /// follow a replaced properties object when a change notification for
        /// ConfigurationProperties is raised.
        /// </summary>
        public override void CreateBaseBinding()
        {
            CreateTooltipBinding();

            if (!ConfigurationProperties.AnchorScreenSize)
            {
                var widthBinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath("ConfigurationProperties.Width"),
                    Mode = BindingMode.TwoWay,
                };
                SetBinding(WidthProperty, widthBinding);

                var heightBinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath("ConfigurationProperties.Height"),
                    Mode = BindingMode.TwoWay,
                };
                SetBinding(HeightProperty, heightBinding);
            }
            var topBinding = new Binding()
            {
                Source = this,
                Path = new PropertyPath("Top"),
                Mode = BindingMode.TwoWay
            };
            SetBinding(InkCanvas.TopProperty, topBinding);

            var leftBinding = new Binding()
            {
                Source = this,
                Path = new PropertyPath("Left"),
                Mode = BindingMode.TwoWay
            };
            SetBinding(InkCanvas.LeftProperty, leftBinding);
        }

        /// <summary>
        /// Combines the configured tooltip text with the context's IsDesignMode through
        /// LocalizeCapsuleConverter, so the shown tooltip is recomputed whenever either value
        /// changes.
        /// </summary>
        protected void CreateTooltipBinding()
        {
            var tooltipBinding = new MultiBinding()
            {
                Converter = new LocalizeCapsuleConverter(),
            };
            // Binding to the tooltipt
            var tipBinding = new Binding
            {
                Source = this,
                Path = new PropertyPath("ConfigurationProperties.ToolTip"),
                Mode = BindingMode.OneWay,
            };
            tooltipBinding.Bindings.Add(tipBinding);

            tooltipBinding.Bindings.Add(new Binding("IsDesignMode") { Source = BoardContext.Current });

            SetBinding(ToolTipProperty, tooltipBinding);
        }

        /// <summary>
        /// Adds the default configurator pages shared by toolbox controls: background, border,
        /// effects and dimensions.
        /// </summary>
        protected override void AddDefaultConfigurationControls(BoardConfigurationControlCollection list)
        {
            list.Add(new BackgroundConfigurator());
            list.Add(new BorderBrushConfiguration());
            list.Add(new BitmapEffects());
            list.Add(new Dimensions());
        }

        protected override void AddDefaultWindowsConfigurationControls(BoardConfigurationControlCollection list)
        {
            list.Add(new ControlExtendedToolTip());
            list.Add(new ControlExtendedDescription());
        }

        /// <summary>
        /// Clones the current properties into m_OriginalProperties, then opens the configurator for
        /// this control alone in an 818×645 modal window. The close is observed through
        /// DialogClosedEventManager, which calls ReceiveWeakEvent, so the snapshot must be taken
        /// before the dialog opens.
        /// </summary>
        protected virtual void ShowFormattingControls()
        {
            m_OriginalProperties = ConfigurationProperties.Clone<ControlConfigurationProperties>();
            var controls = new List<BoardBaseControl>();
            controls.Add(this);

            ToolboxControlConfiguratorWindow properties = new ToolboxControlConfiguratorWindow(controls, GetObjectFriendlyName, false);
            BoardModalWindow modalWin = new BoardModalWindow(properties, properties.OkButton, properties.CancelButton);
            DialogClosedEventManager.AddListener(modalWin, this);
            modalWin.Title = Localize.Me("Control Configuration");
            modalWin.ShowDialog(818, 645, true);
        }

        /// <summary>
        /// Forwards to mWin_ConfigurationPropertiesWindowClosed with the same arguments.
        /// </summary>
        protected virtual void mWin_WindowClosed2(object sender, DialogCloseEventArgs args)
        {
            mWin_ConfigurationPropertiesWindowClosed(sender, args);
        }

        /// <summary>
        /// Runs when the configurator closes. For any button except OK, it puts back the snapshot,
        /// which the ConfigurationProperties setter re-hooks. It then reapplies what the restored
        /// values imply: the tooltip binding when not anchored, transparency, drop shadow, and a
        /// relayout for chart controls. The snapshot is cleared afterwards whichever button closed
        /// the dialog.
        /// </summary>
        protected virtual void mWin_ConfigurationPropertiesWindowClosed(object sender, DialogCloseEventArgs args)
        {
            var window = args.DialogContent as ToolboxControlConfiguratorWindow;
            if (window == null)
                return;
            if (args.ClickedClosingButton != window.OkButton)
            {
                // Assigning through the overridden setter moves the internal change handler from
                // the edited object to the restored one.
                ConfigurationProperties = m_OriginalProperties;
                if (!ConfigurationProperties.AnchorScreenSize)
                {
                    CreateTooltipBinding();
                }
                if (ConfigurationProperties.IsTransparent)
                    ActivateTransparencyFX();
                else
                    DeactivateTransparencyFX();
                if (ConfigurationProperties.IsDropShadowVisible)
                    ActivateDropShadow();
                else
                    DeactivateDropShadow();
                if (this is ChartControl)
                    ((ChartControl)this).LayoutResult();
            }
            m_OriginalProperties = null;
        }

        /// <summary>
        /// Handles only DialogClosedEventManager events whose dialog content is the configurator,
        /// and returns false for anything else. The type check runs first, so the cast to
        /// DialogCloseEventArgs happens only for that manager.
        /// </summary>
        public virtual bool ReceiveWeakEvent(Type managerType, object sender, System.EventArgs e)
        {
            if (managerType == typeof(DialogClosedEventManager) && ((DialogCloseEventArgs)e).DialogContent is ToolboxControlConfiguratorWindow)
            {
                mWin_ConfigurationPropertiesWindowClosed(sender, (DialogCloseEventArgs)e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes this control's ID from the screen's print list when the list exists and contains
        /// it.
        /// </summary>
        public virtual void OnDelete()
        {
            //remove this id from printlist
            if (OwnerScreenObj.PrintList != null && OwnerScreenObj.PrintList.Contains(ID))
                OwnerScreenObj.PrintList.Remove(ID);
        }

        public virtual void OnPaste()
        {
        }

        /// <summary>
        /// Default title is empty; subclasses supply their own.
        /// </summary>
        public virtual string Title
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Goes through ToString, which returns GetObjectFriendlyName.
        /// </summary>
        public string DisplayName
        {
            get { return ToString(); }
        }

        /// <summary>
        /// Defaults to the full type name including its namespace. It appears in the menu title,
        /// the Copy Object label and the print window title.
        /// </summary>
        public virtual string GetObjectFriendlyName
        {
            get { return this.GetType().ToString(); }
        }

        public override string ToString()
        {
            return GetObjectFriendlyName;
        }

        /// <summary>
        /// Switches the wait methods into no-animation mode until PrintingCompleted. If the control
        /// was never loaded, it runs initialization so a background is applied for printing.
        /// </summary>
        public virtual void PrepareForPrinting()
        {
            m_printing = true;

            if (!m_AreEventsInitialized)
                ControlEventsInitialization();
        }

        public virtual void PrintingCompleted()
        {
            m_printing = false;
        }

        /// <summary>
        /// Finds the active container holding this control. An active designer is returned
        /// directly; otherwise the designer's children are searched. It returns null when there is
        /// no designer or when any exception occurs.
        /// </summary>
        public virtual IATOContainer GetMyATOContainer()
        {
            try
            {
                var e = PageDesigner;
                if(e != null)
                {
                    if (e.IsActive)
                        return e;
                    return SearchMyATOContainer(e.Children.OfType<FrameworkElement>(), null);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Searches depth first. Each container child's dropped objects are searched with that
        /// child as the current container if it is an active IATOContainer; otherwise the outer
        /// container is kept. Reaching this control returns the current container if it is active,
        /// otherwise null. Example: for designer, then active A, then inactive B, then this
        /// control, the result is A.
        /// </summary>
        private IATOContainer SearchMyATOContainer(IEnumerable<FrameworkElement> children, IATOContainer currentContainer)
        {
            foreach (var child in children)
            {
                if (child is IBoardBaseContainerControl)
                {
                    var innerList = new List<FrameworkElement>();
                    foreach (var control in ((IBoardBaseContainerControl)child).GetControlList())
                        innerList.Add(((IBoardBaseContainerControl)child).GetUserDroppedObject((FrameworkElement)control));
                    var innerContainer = SearchMyATOContainer(innerList, child as IATOContainer != null && ((IATOContainer)child).IsActive ? (IATOContainer)child : currentContainer);
                    if (innerContainer != null)
                        return innerContainer;
                }
                // The check comes after the container recursion, so a control that is itself a
                // container searches its own contents first.
                if (child == this)
                {
                    return currentContainer != null && currentContainer.IsActive ? currentContainer : null;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the member carries the attribute, including attributes inherited from base
        /// members.
        /// </summary>
        protected bool HasAttributeProperty(ICustomAttributeProvider prop, Type attrToCheck)
        {
            object[] attrs = prop.GetCustomAttributes(attrToCheck, true);
            return (attrs != null && attrs.Length > 0);
        }

        #region Formatting Settings

        /// <summary>
        /// Copies only the properties marked with IsStyleSettingAttribute.
        /// </summary>
        public void ApplyStyleSettings(ControlConfigurationProperties styleFormattingSettings)
        {
            ApplySettings(styleFormattingSettings, typeof(IsStyleSettingAttribute));
        }

        /// <summary>
        /// Uses reflection to copy every public, readable and writable instance property of the
        /// settings' runtime type that carries attrToCheck onto ConfigurationProperties.
        /// ConfigurationProperties must be an instance of each copied property's declaring type for
        /// SetValue to succeed.
        /// </summary>
        public void ApplySettings(ControlConfigurationProperties styleFormattingSettings, Type attrToCheck)
        {
            PropertyInfo[] properties = styleFormattingSettings.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo propertyToSet in properties)
            {
                if (propertyToSet.CanRead && propertyToSet.CanWrite && HasAttributeProperty(propertyToSet, attrToCheck))
                {
                    propertyToSet.SetValue(ConfigurationProperties, propertyToSet.GetValue(styleFormattingSettings, null), null);
                }
            }
        }

        /// <summary>
        /// By default returns a XAML clone, so the caller gets an object separate from the live
        /// properties.
        /// </summary>
        public virtual ControlConfigurationProperties GetFormattingSettings()
        {
            return ConfigurationProperties.XamlClone<ControlConfigurationProperties>();
        }

        /// <summary>
        /// Null is ignored. When both objects have the same type, every public read/write property
        /// marked IsFormattingSetting on that type is copied. Otherwise only the marked properties
        /// declared on ControlConfigurationProperties are copied. Example: pasting settings from
        /// one control type into another transfers the marked base-class properties but none
        /// specific to the source type.
        /// </summary>
        public virtual void ApplyFormattingSettings(ControlConfigurationProperties formattingSettings)
        {
            if (formattingSettings == null)
                return;
            if (formattingSettings.GetType() == ConfigurationProperties.GetType())
            {
                PropertyInfo[] properties = formattingSettings.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (PropertyInfo propertyToSet in properties)
                {
                    if (propertyToSet.CanRead && propertyToSet.CanWrite && IsFormattingProperty(propertyToSet))
                    {
                        propertyToSet.SetValue(ConfigurationProperties, propertyToSet.GetValue(formattingSettings, null), null);
                    }
                }
            }
            else
            {
                PropertyInfo[] properties = typeof(ControlConfigurationProperties).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (PropertyInfo propertyToSet in properties)
                {
                    if (propertyToSet.CanRead && propertyToSet.CanWrite && IsFormattingProperty(propertyToSet))
                    {
                        propertyToSet.SetValue(ConfigurationProperties, propertyToSet.GetValue(formattingSettings, null), null);
                    }
                }
            }
        }

        private static bool IsFormattingProperty(ICustomAttributeProvider prop)
        {
            object[] attrs = prop.GetCustomAttributes(typeof(IsFormattingSettingAttribute), true);
            return (attrs != null && attrs.Length > 0);
        }

        #endregion Formatting Settings

        #region Slide show

        /// <summary>
        /// Starts a repeating timer only if the slide show is enabled, the interval is positive and
        /// the type supports slide shows. A running timer is left alone; a stopped one is discarded
        /// and replaced. SlideShowInterval is in seconds, so 5 becomes an interval of 5000 ms.
        /// </summary>
        public void StartSlideShow()
        {
            if (!ConfigurationProperties.EnableSlideShow)
                return;
            if (ConfigurationProperties.SlideShowInterval <= 0)
                return;
            if (!isSlideShowControl)
                return;
            if (_slideshowTimer != null)
            {
                if (_slideshowTimer.Enabled)
                    return;
                StopSlideShow();
            }
            // Captured here, on the UI thread, because Elapsed runs on a pool thread and needs
            // this dispatcher to reach the control.
            _currentUIDispatcher = this.Dispatcher;
            _slideshowTimer = new System.Timers.Timer();
            _slideshowTimer.Interval = ConfigurationProperties.SlideShowInterval * 1000;
            _slideshowTimer.AutoReset = true;
            _slideshowTimer.Elapsed += new ElapsedEventHandler(_slideshowTimer_Elapsed);
            _slideshowTimer.Start();
        }

        /// <summary>
        /// Skips a tick in design mode, when the screen disables autoplay, or when the control is
        /// hidden, without stopping the timer. If the slide show was turned off or the type no
        /// longer qualifies, the timer is stopped. Otherwise the interval is refreshed from the
        /// configuration, so a changed value takes effect from this tick on.
        /// </summary>
        void _slideshowTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (BoardContext.Current.IsDesignMode)
                return;
            if (OwnerScreenObj.DisableAutoPlay)
                return;
            if (!IsVisible)
                return;
            if (!ConfigurationProperties.EnableSlideShow || !isSlideShowControl)
            {
                StopSlideShow();
                return;
            }
            ((System.Timers.Timer)sender).Interval = ConfigurationProperties.SlideShowInterval * 1000;
            // Invoke runs MoveToNext synchronously on the UI thread, so the timer thread waits
            // until the control has moved on.
            _currentUIDispatcher.Invoke(new Action<IBoardSlideShowControl>(MoveToNext), (IBoardSlideShowControl)this);
        }

        private void MoveToNext(IBoardSlideShowControl control)
        {
            control.MoveToNext();
        }

        /// <summary>
        /// Unhooks, stops and discards the timer, and does nothing when no timer exists.
        /// StartSlideShow can then create a new one.
        /// </summary>
        public void StopSlideShow()
        {
            if (_slideshowTimer != null)
            {
                _slideshowTimer.Elapsed -= new ElapsedEventHandler(_slideshowTimer_Elapsed);
                _slideshowTimer.Stop();
                _slideshowTimer = null;
            }
        }

        #endregion

        /// <summary>
        /// The base returns the tooltip when one is set; subclasses add their own texts.
        /// </summary>
        public virtual List<string> GetStringsForTranslation()
        {
            var result = new List<string>();

            if (!string.IsNullOrEmpty(ConfigurationProperties.ToolTip))
                result.Add(ConfigurationProperties.ToolTip);

            return result;
        }

        /// <summary>
        /// Hook called with the new design-mode state; the base does nothing.
        /// </summary>
        public virtual void DesignModeChanged(bool isdesignmode)
        {
        }
    }
}
