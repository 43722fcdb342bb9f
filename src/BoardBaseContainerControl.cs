/*
 * Base container for toolbox controls that hosts child controls in a list which derived classes
 * supply by overriding GetControlList. Children arrive from clipboard XAML, drag-and-drop or
 * AddControl, and all three go through ManageControlAddition. That method rejects incompatible
 * controls, swaps pagers and tuners depending on ATO activity, copies the owner screen, clears the
 * size and appends the child. Paste and drop then queue an undo command on PageDesigner.CmdStack.
 * Layout invalidation and data entry save or undo reach the children only while every tuner is
 * set; otherwise the direct children are flagged as blocked. Setting ID or OwnerScreen cascades
 * recursively through nested containers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xml;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardServerInterface;
using BoardToolbox.Controls;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using MoreLinq;

namespace BoardToolbox
{
    /// <summary>
    /// Base control for all toolbox controls and other controls that need to have a collection of child controls under its responsability.
    /// </summary>
    public class BoardBaseContainerControl : BoardToolboxControl
        , ILayoutListener, IATOContainer, IBoardBaseContainerControl, INotMaximizable, BoardSilverlightSharedStructures.IVisitableItem
    {
        /// <summary>
        /// Backing field for IsActive. While it is false, Tuners returns an empty list, so
        /// EnablesRefresh is true.
        /// </summary>
        private bool m_IsActive;
        /// <summary>
        /// Starts as an empty table, so the getter returns an instance until the setter replaces
        /// it.
        /// </summary>
        private ATOEntityConfigurationHashtable _ATOEntityConfiguration = new ATOEntityConfigurationHashtable();

        public override Guid OwnerScreen
        {
            get
            {
                return base.OwnerScreen;
            }
            set
            {
                base.OwnerScreen = value;
                // Pushes the new owner screen to every user-dropped child and, through nested
                // containers, to the whole subtree.
                this.RegenerateControlsOwnerScreen();
            }
        }

        /// <summary>
        /// The body is empty, so visiting this container does nothing at this level.
        /// </summary>
        public override void Accept(IBoardToolboxVisitor visitor)
        {
        }

        public override Guid ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
                // Gives every user-dropped child a fresh Guid, recursing into nested containers,
                // so no child keeps an ID from before the change.
                this.RegenerateControlsGUID();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ATOEntityConfigurationHashtable ATOEntityConfiguration
        {
            get
            {
                return this._ATOEntityConfiguration;
            }
            set
            {
                this._ATOEntityConfiguration = value;
                // Raises the change notification so bindings see the replaced table, for example
                // after the configuration dialog closes with OK.
                NotifyPropertyChanged("ATOEntityConfiguration");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Visibility PlaceholderVisibility
        {
            get
            {
                // Computed from the live control list on every read: visible with zero children,
                // collapsed otherwise. It has no setter, so SetPlaceHolderVisibility raises its
                // notification by hand.
                return (this.GetControlList().Count == 0) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        protected void SetPlaceHolderVisibility(FrameworkElement placeHolder)
        {
            // The placeholder is made visible first so the following Arrange lays it out at this
            // container's current ActualWidth by ActualHeight before its real visibility is
            // applied.
            placeHolder.Visibility = Visibility.Visible;

            placeHolder.Arrange(new Rect(new Size(ActualWidth, ActualHeight)));

            placeHolder.Visibility = this.PlaceholderVisibility;
            // Needed because PlaceholderVisibility is computed and would not otherwise notify
            // bindings.
            this.NotifyPropertyChanged("PlaceholderVisibility");
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Drop handling is wired before the proxy-service check, so drag-and-drop is set up
            // even where the context menu below is skipped.
            this.AllowDrop = true;
            this.Drop += OnDrop;

            if (BoardContext.Current.IsProxyService)
                return;

            if (this.ContextMenu == null)
                this.ContextMenu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextMenu();

            // Expects the first context menu item to be a Ribbon Menu. The paste button, a
            // separator and the ATO popup are appended to it in that order.
            var menu = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu)this.ContextMenu.Items[0]);

            const string constPasteLabel = "Paste Controls";

            var pasteControls = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
            // Visibility follows the base class's edit-mode binding, the same as the other items
            // added here.
            pasteControls.SetBinding(VisibilityProperty, base.EditModeMenuItemBinding);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)pasteControls).Label = Localize.Me(constPasteLabel);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)pasteControls).ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Paste.png");
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)pasteControls).Click += pasteControls_Click;

            menu.Items.Add(pasteControls);

            var pasteSeparator = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator();
            pasteSeparator.SetBinding(VisibilityProperty, base.EditModeMenuItemBinding);
            menu.Items.Add(pasteSeparator);

            var popupButton = new ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton();
            menu.Items.Add(popupButton);

            var popupMenu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu();

            popupButton.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);

            const string constAtoManagementLabel = "ATO Management";
            popupButton.Label = Localize.Me(constAtoManagementLabel);
            popupButton.PopupContent = popupMenu;

            const string constEnableATOLabel = "ATO Enabled";
            var enableATO = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
            enableATO.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
            // One binding to this container's IsActive drives both the check state of the enable
            // button and the IsEnabled of the configuration button, so configuration is disabled
            // while ATO is off.
            var bindingATOenabled = new Binding("IsActive") { Source = this };
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)enableATO).SetBinding(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase.IsCheckedProperty, bindingATOenabled);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)enableATO).Label = Localize.Me(constEnableATOLabel);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)enableATO).ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/DatasheetView.png");
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)enableATO).Click += EnableATOMenuItem_Click;
            popupMenu.Items.Add(enableATO);

            const string constATOconfigLabel = "ATO Configuration";
            var atoConfigurationButton = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
            atoConfigurationButton.SetBinding(IsEnabledProperty, bindingATOenabled);
            atoConfigurationButton.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)atoConfigurationButton).Label = Localize.Me(constATOconfigLabel);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)atoConfigurationButton).ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Config.png");
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)atoConfigurationButton).Click += atoConfigurationClick;

            popupMenu.Items.Add(atoConfigurationButton);
        }




        private void EnableATOMenuItem_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // The toggle is delegated to BoardClientUtils.SwitchIsActive, with the enclosing ATO
            // container and this container as the only base child.
            BoardClientUtils.SwitchIsActive(this, this.GetMyATOContainer(), new List<UIElement>() { this });
        }



        public override void AdjustInternalRatio(double widthRatio, double heightRatio)
        {
            // Only direct user-dropped BoardBaseControls are scaled, and each one then recurses
            // with the same ratios. Example: ratios 0.5 and 2 turn a 200 x 100 child into 100 x
            // 200.
            foreach (BoardBaseControl item in this.GetUserDroppedControlList<BoardBaseControl>())
            {
                item.ConfigurationProperties.Width = item.ConfigurationProperties.Width * widthRatio;
                item.ConfigurationProperties.Height = item.ConfigurationProperties.Height * heightRatio;
                item.AdjustInternalRatio(widthRatio, heightRatio);
                // Fonts scale by the height ratio only, and controls marked INotAdjustAspectRatio
                // keep their font.
                if (!(item is INotAdjustAspectRatio))
                    BoardClientUtils.AdjustFont(heightRatio, item);
            }
        }

        public override void OnPaste()
        {
            // If either dimension is NaN (auto size), both are replaced with 300 x 200 before the
            // base paste handling runs.
            if (Double.IsNaN(Width) || Double.IsNaN(Height))
            {
                Height = 200;
                Width = 300;
            }
            base.OnPaste();

            // A container pasted under an active ATO container is switched off itself.
            var atoContainer = GetMyATOContainer();
            if (atoContainer != null && atoContainer.IsActive)
                IsActive = false;
        }

        private void atoConfigurationClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // The dialog gets the current tuners, which is an empty sequence while this container
            // is inactive, and the current configuration table.
            var atoConfigCtrl = new BoardUILibrary.ATOEntityConfiguration(Tuners, ATOEntityConfiguration, null);
            var win = new BoardModalWindow(atoConfigCtrl, atoConfigCtrl.GetButtons());
            // The handler detaches itself in win_WindowClosed, so each dialog notifies once.
            win.WindowClosed += win_WindowClosed;
            win.ShowDialog(800, 600);
        }

        private void win_WindowClosed(object sender, BoardUILibrary.DialogCloseEventArgs e)
        {
            var win = (BoardModalWindow)sender;
            win.WindowClosed -= win_WindowClosed;

            var atoConfigCtrl = (BoardUILibrary.ATOEntityConfiguration)e.DialogContent;
            // The configuration is replaced only when the dialog closes through its OK button; any
            // other closing button keeps the existing table.
            if (e.ClickedClosingButton == atoConfigCtrl.ButtonOK)
            {
                ATOEntityConfiguration = atoConfigCtrl.Configuration;
            }

        }

        private void pasteControls_Click(object sender, RoutedEventArgs e)
        {
            PasteCtrl();
        }

        private static object LoadXaml(string xaml)
        {
            // Prohibits DTD processing and clears the resolver, so XAML from the clipboard or a
            // drag cannot load DTDs or external resources while it is parsed.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(new StringReader(xaml), settings))
                return XamlReader.Load(reader);
        }

        protected void PasteCtrl()
        {
            // Reads the XAML string from the clipboard. A null or empty payload makes the paste do
            // nothing.
            var xaml = (string)Clipboard.GetData(DataFormats.Xaml);
            if (!String.IsNullOrEmpty(xaml))
            {
                // The payload must deserialize to an ArrayList; any other root type is ignored.
                var obj = LoadXaml(xaml) as ArrayList;

                if (obj != null)
                {
                    var items = new System.Collections.ObjectModel.Collection<UIElement>();
                    // Consumes the list from the head until it is empty. Each element gets its ID
                    // reset and OnPaste called, is added at (50, 50), and then the IDs of all
                    // user-dropped children are regenerated.
                    while (obj.Count > 0)
                    {
                        var element = obj[0] as FrameworkElement;
                        if (element is BoardBaseControl)
                            ((BoardBaseControl)element).ID = new Guid();
                        if (element is BoardToolboxControl)
                            (element as BoardToolboxControl).OnPaste();

                        items.Add(element);
                        ManageControlAddition(element, new Point(50, 50));
                        this.RegenerateControlsGUID();
                        obj.Remove(element);
                    }
                    if (items.Count > 0)
                    {
                        // A single undo command covers every element pasted in this call.
                        var xCommand = new StrokesAddedOrRemovedContainer(PageDesigner.CmdStack, items, this);

                        PageDesigner.CmdStack.Enqueue(xCommand);
                    }
                }
            }

        }

        #region Methods
        /// <summary>
        /// Extension point for derived classes, called after an element has been added to the
        /// control list.
        /// </summary>
        public virtual void ControlDropped(FrameworkElement element)
        {

        }

        protected void OnDrop(object sender, DragEventArgs e)
        {
            // Accepts only XAML payloads dropped with the Move or Copy effect.
            if (e.Data.GetDataPresent(DataFormats.Xaml) && (e.Effects == DragDropEffects.Move || e.Effects == DragDropEffects.Copy))
            {
                var xaml = (string)e.Data.GetData(DataFormats.Xaml);
                if (!String.IsNullOrEmpty(xaml))
                {
                    var obj = LoadXaml(xaml) as FrameworkElement;
                    // An accepted element gets an undo command. A rejected one is disposed if it
                    // is IDisposable, so it is not left alive outside the tree.
                    if(ManageControlAddition(obj, e.GetPosition(this)))
                    {
                        var xCommand = new StrokesAddedOrRemovedContainer(PageDesigner.CmdStack, new System.Collections.ObjectModel.Collection<UIElement>() { obj }, this);
                        PageDesigner.CmdStack.Enqueue(xCommand);
                    }
                    else if(obj is IDisposable)
                    {
                        ((IDisposable)obj).Dispose();
                    }
                   
                    // Marked handled whenever non-empty XAML was processed, whether or not it was
                    // added.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// This method adds a UIElement to the collection of controls hosted within this container.
        /// </summary>
        /// <param name="ctrl">The UIElement to be added.</param>
        public virtual void AddControl(FrameworkElement ctrl)
        {
            // Uses the same fixed (50, 50) position as paste.
            ManageControlAddition(ctrl, new Point(50, 50));
        }

        /// <summary>
        /// Manage the control addition.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="dropPosition"></param>
        private bool ManageControlAddition(FrameworkElement element, Point dropPosition)
        {
            // A rejection shows a message and returns false without touching the control list.
            if (element is INotCompatibleWithContainsers)
            {
                BoardMessageBox.Show("This control cannot be added to a container");
                return false;
            }
            else
            {
                // May replace the element through ref, for example a pager becoming a tuner. The
                // steps below then apply to the replacement.
                SwitchToTunerIfNecessary(this, ref element, this.GetMyATOContainer(), new List<UIElement>() { this });
                if (element is BoardBaseControl)
                    ((BoardBaseControl)element).OwnerScreen = this.OwnerScreen;
                // Order: size reset, then append, then the ControlDropped hook, so derived hooks
                // see the element already in the list.
                this.ResizeDroppedControl(element);
                this.AddElementToControlList(element, dropPosition);
                this.ControlDropped(element);
                return true;             
            }
        }

        protected virtual void ResizeDroppedControl(FrameworkElement element)
        {
            if (element is BoardToolboxControl)
            {
                var configurableElement = element as BoardToolboxControl;

                // NaN means auto size. Toolbox controls get it on their ConfigurationProperties
                // rather than directly on the element.
                configurableElement.ConfigurationProperties.Height = Double.NaN;
                configurableElement.ConfigurationProperties.Width = Double.NaN;
            }
            else
            {
                element.Height = Double.NaN;
                element.Width = Double.NaN;
            }
        }

        public virtual FrameworkElement GetUserDroppedObject(FrameworkElement element)
        {
            // TileViewElement wrappers are unwrapped to their Content; any other element is
            // returned as it is.
            if (element is TileViewElement)
                return (FrameworkElement)((TileViewElement)element).Content;
            else
                return element;
        }

        protected virtual void AddElementToControlList(FrameworkElement element, Point dropPosition)
        {
            // The default appends and ignores dropPosition; derived containers can override this
            // to place the element.
            GetControlList().Add(element);
        }

        /// <summary>
        /// Regenerate and set a new GUID to each of the so-called controls described on the UserDroppedObjects collection
        /// </summary>
        public virtual void RegenerateControlsGUID()
        {
            // Every user-dropped child must be a BoardBaseControl, otherwise
            // CheckIsBoardBaseControl throws. Nested containers recurse.
            foreach (FrameworkElement element in this.GetUserDroppedControlList<FrameworkElement>())
            {
                CheckIsBoardBaseControl(element);
                ((BoardBaseControl)element).ID = Guid.NewGuid();
                if (element is BoardBaseContainerControl)
                    ((BoardBaseContainerControl)element).RegenerateControlsGUID();
            }
        }

        public virtual void RegenerateControlsOwnerScreen()
        {
            // Same walk as RegenerateControlsGUID, but it copies this container's OwnerScreen
            // down.
            foreach (FrameworkElement element in this.GetUserDroppedControlList<FrameworkElement>())
            {
                CheckIsBoardBaseControl(element);
                ((BoardBaseControl)element).OwnerScreen = this.OwnerScreen;
                if (element is BoardBaseContainerControl)
                    ((BoardBaseContainerControl)element).RegenerateControlsOwnerScreen();
            }
        }

        /// <summary>
        /// Empty override, so the base background handling is not applied to containers.
        /// </summary>
        protected override void SetMainBackground(System.Windows.Media.Brush background)
        {
           
        }

        #endregion 


        public virtual IList GetControlList()
        {
            // Derived classes must override this. On the base class every member that touches the
            // control list throws here, including PlaceholderVisibility and all additions.
            throw new Exception(Localize.Me("Please override this method"));
        }

        protected List<T> GetUserDroppedControlList<T>()
        {
            // Each list item is cast to FrameworkElement, unwrapped by GetUserDroppedObject, then
            // filtered to T. A list item that is not a FrameworkElement makes Cast throw.
            return GetControlList().Cast<FrameworkElement>().Select(e => GetUserDroppedObject(e)).OfType<T>().ToList();
        }

        protected List<T> GetUserDroppedControlListAllChildren<T>()
        {
            // Covers all descendants found by Utils.GetAllChildren, not only direct children.
            return AllChildren.OfType<T>().ToList();
        }

        private void NotifyLayoutExecutionBlocked()
        {
            // Used when refresh is disabled: direct children that have a layout are flagged as
            // blocked instead of being refreshed.
            ExecuteActionToUserDroppedControlList<IBoardToolboxControlWithLayout>(it => it.HasLayoutExecutionBeenBlocked = true);
        }

        #region ILayoutListener Members

        public virtual void PreviewLayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            ExecuteIfEnablesRefreshOrNotify<ILayoutListener>(it => it.PreviewLayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb));
        }

        public virtual void LayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            ExecuteIfEnablesRefreshOrNotify<ILayoutListener>(it => it.LayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb));
        }

        public void SaveDataEntry(bool disableRefresh)
        {
            // Clears the blocked flag before saving and reaches every descendant data entry
            // control, not only direct children.
            ExecuteIfEnablesRefreshOrNotify<IDataEntryControl>(it =>
                                                                    {
                                                                        it.HasLayoutExecutionBeenBlocked = false;
                                                                        it.SaveDataEntry(disableRefresh);
                                                                    }, allChildren: true);
        }

        public void UndoDataEntry()
        {
            ExecuteIfEnablesRefreshOrNotify<IDataEntryControl>(it =>
                                                                    {
                                                                        it.HasLayoutExecutionBeenBlocked = false;
                                                                        it.UndoDataEntry();
                                                                    }, allChildren: true);
        }

        private void ExecuteIfEnablesRefreshOrNotify<T>(Action<T> itemAction, bool allChildren=false)
        {
            // When EnablesRefresh is false the action is skipped and only direct layout children
            // are flagged, even when allChildren was requested.
            if (EnablesRefresh)
                if (!allChildren)
                    ExecuteActionToUserDroppedControlList(itemAction);
                else
                    ExecuteActionToUserDroppedControlListAllChildren(itemAction);
            else
                NotifyLayoutExecutionBlocked();
        }

        protected void ExecuteActionToUserDroppedControlList<T>(Action<T> itemAction)
        {
            foreach (T item in GetUserDroppedControlList<T>())
                itemAction(item);
        }

        protected void ExecuteActionToUserDroppedControlListAllChildren<T>(Action<T> itemAction)
        {
            foreach (T item in GetUserDroppedControlListAllChildren<T>())
                itemAction(item);
        }

        public void ResetContainer(bool refresh)
        {
            // Without refresh, every descendant data entry control is reset from the ATO
            // container. With refresh, both invalidations run with an empty Guid and a null
            // database, still subject to EnablesRefresh.
            if (!refresh)
                ExecuteActionToUserDroppedControlListAllChildren<IDataEntryControl>(it => it.ResetDataEntryFromATOContainer());
            else
            {
                PreviewLayoutInvalidated(Guid.Empty, null);
                LayoutInvalidated(Guid.Empty, null);
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnablesRefresh
        {
            get
            {
                // All on an empty sequence is true, so an inactive container or one without tuners
                // always enables refresh. With two tuners, one unset makes it false.
                return Tuners.All(control => control.IsSet);
            }
        }
        #endregion

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsActive
        {
            get
            {
                return m_IsActive;
            }
            set
            {
                m_IsActive = value;
                // Notifies on every assignment, including one that leaves the value unchanged.
                NotifyPropertyChanged("IsActive");
            }
        }

        public void NotifyDataEntryStatus()
        {
            // Delegated to BoardClientUtils, which receives this container.
            BoardClientUtils.BlockUnBlockTuners(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<ITunerState> Tuners
        {
            get
            {
                // Collected as ITunerControl and returned as IEnumerable<ITunerState> through
                // interface covariance. The list is rebuilt on each read.
                var list = new List<ITunerControl>();
                if (IsActive)
                {
                    var children = AllChildren;
                    list.AddRange(children.OfType<ITunerControl>());
                }

                return list;
            }
        }

        /// <summary>
        /// Converts only pagers and tuners; other elements pass through unchanged. A pager becomes
        /// a tuner when either container is active, and a tuner becomes a pager when neither is
        /// active.
        /// </summary>
        public static void SwitchToTunerIfNecessary(IATOContainer cont, ref FrameworkElement element, IATOContainer myContainer, IEnumerable myBaseChildren)
        {
            if (element is PagerControl)
            {
                if ((cont != null && cont.IsActive)
                    || (myContainer != null && myContainer.IsActive))
                {
                    // When both are active, cont takes precedence over myContainer.
                    var tunerContainer = (cont != null && cont.IsActive) ? cont : myContainer;
                    var pager = (PagerControl)element;
                    var tuner = new TunerControl();
                    tuner.TunerConfigurationProperties.SelectedDatabase = pager.PagerConfigurationProperties.SelectedDatabase;
                    // The entity index is copied only if no tuner in that container already uses
                    // it. Example: a container already holding a tuner on index 3 leaves a
                    // converted pager on index 3 with the new tuner's default index.
                    if (tunerContainer.Tuners.Count(x => x.SelectedEntityIdx == pager.PagerConfigurationProperties.SelectedEntityIdx) == 0)
                        tuner.TunerConfigurationProperties.SelectedEntityIdx = pager.PagerConfigurationProperties.SelectedEntityIdx;
                    // The old control is disposed, and the caller's reference is swapped through
                    // ref.
                    pager.Dispose();
                    element = tuner;
                }
            }
            else if (element is TunerControl)
            {
                if ((cont == null || !cont.IsActive) && (myContainer == null || !myContainer.IsActive))
                {
                    var tuner = (TunerControl)element;
                    var pager = new PagerControl();
                    pager.PagerConfigurationProperties.SelectedDatabase = tuner.TunerConfigurationProperties.SelectedDatabase;
                    pager.PagerConfigurationProperties.SelectedEntityIdx = tuner.TunerConfigurationProperties.SelectedEntityIdx;
                    // Only the newly made pager gets OnPaste; the newly made tuner does not.
                    pager.OnPaste();

                    tuner.Dispose();

                    element = pager;
                }
            }

        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UIElement> AllChildren
        {
            get
            {
                // Rebuilt from this container on every read, so repeated reads in a loop repeat
                // the tree walk.
                return Utils.GetAllChildren(new List<UIElement>() { this });
            }
        }

        #region IVisitableItem Members

        public IEnumerable GetChildren()
        {
            // Visitors see direct user-dropped children, already unwrapped from tile wrappers.
            return GetUserDroppedControlList<FrameworkElement>();
        }

        #endregion

        protected void RemoveElementWithMessage(FrameworkElement elementToRemove)
        {
            // Removal happens only after the user answers Yes.
            if (BoardMessageBox.Show("Do you really want to remove the current item?", "Remove Item", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                RemoveElement(elementToRemove);
        }

        protected void RemoveElement(FrameworkElement elementToRemove)
        {
            FrameworkElement frameworkElement = null;
            // Finds the list entry whose unwrapped object equals the button's Tag; the last match
            // wins. The undo command is queued before the entry leaves the list.
            foreach (var existingElement in GetControlList())
            {
                if (GetUserDroppedObject(existingElement as FrameworkElement) == elementToRemove.Tag)
                    frameworkElement = (FrameworkElement)existingElement;
            }
            var xCommand = new StrokesAddedOrRemovedContainer(PageDesigner.CmdStack, null, this, new System.Collections.ObjectModel.Collection<UIElement>() { frameworkElement });
            PageDesigner.CmdStack.Enqueue(xCommand);
            GetControlList().Remove(frameworkElement);
        }

        protected void AddRemoveFromContainerButton(FrameworkElement iteratedElement)
        {
            // In proxy-service mode no remove button is added.
            if (BoardContext.Current.IsProxyService)
                return;

            var element = GetUserDroppedObject(iteratedElement);
            if (element != null)
            {
                CheckIsBoardBaseControl(element);

                // A newly created context menu has no items, so the check below adds no remove
                // button to it.
                if (element.ContextMenu == null)
                    element.ContextMenu = new System.Windows.Controls.ContextMenu();
                else
                {
                    var separator = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator();
                    separator.SetBinding(VisibilityProperty, base.EditModeMenuItemBinding);
                }

                const string constRemoveLabel = "Remove from container";
                var removeAlreadyExists = false;

                if (element.ContextMenu != null && element.ContextMenu.Items.Count > 0)
                {
                    var elements = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu)element.ContextMenu.Items[0]).Items.OfType<ActiproSoftware.Windows.Controls.Ribbon.Controls.Button>();

                    // The label check keeps repeated calls from adding a second remove button.
                    if (elements.Any(el => el.Label == constRemoveLabel))
                        removeAlreadyExists = true;

                    if (!removeAlreadyExists)
                    {
                        var removeElement = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                        removeElement.SetBinding(VisibilityProperty, base.EditModeMenuItemBinding);
                        
                        ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase) removeElement).Label =
                            constRemoveLabel;
                        
                        ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase) removeElement).ImageSourceSmall =
                            BoardClientUtils.GetImageFromPath(
                                "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Delete.png");

                        ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase) removeElement).Click +=
                            delete_Click;
                        
                        ((FrameworkElement) removeElement).Tag = element;

                        ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu) element.ContextMenu.Items[0]).Items.Add(removeElement);
                    }
                }
            }
        }

        private static void CheckIsBoardBaseControl(FrameworkElement element)
        {
            // Guards the casts in the regenerate methods: a container whose unwrapped children are
            // not BoardBaseControls must override GetUserDroppedObject.
            if (!(element is BoardBaseControl))
                throw new Exception(Localize.Me("Please override the method GetUserDroppedObject to return the object that the user dropped instead of returning the container"));
        }


        void delete_Click(object sender, RoutedEventArgs e)
        {
            // The sender is the remove button, whose Tag holds the element to remove.
            RemoveElementWithMessage(((FrameworkElement)sender));
        }
    }
}
