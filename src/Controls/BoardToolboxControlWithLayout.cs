using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;

using BoardBaseClasses;
using BoardClientLibrary;
using BoardLayoutConfigurator;
using BoardServerInterface.ServerActions;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardToolbox.BoardToolboxControls.BoardAnimatedExpander;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;

using GalaSoft.MvvmLight.Command;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Base of the toolbox controls that show the result of a layout. It runs the layout through
    /// the server, keeps the response in <see cref="Result"/>, hands it to
    /// <see cref="DisplayLayoutResult"/> through <see cref="LayoutResult"/>, reports a failure
    /// through <see cref="LayoutFailedReceived"/>, and raises <see cref="BoardLayoutRendered"/> and
    /// <see cref="BoardLayoutRenderedOrFailed"/>, which the page designers wait for. It also offers
    /// the layout window, master selection, drill-down, screen selection and the floating toolbar
    /// actions that every layout control shares.
    /// </summary>
    public abstract class BoardToolboxControlWithLayout : BoardToolboxRunnableControl, IBoardToolboxControlWithLayout, ILayoutListener, IMasterLayout
    {
        /// <summary>
        /// Whether the control drives the other layouts of its screen: a click on one of its rows
        /// becomes the screen's master selection.
        /// </summary>
        public static readonly DependencyProperty IsMasterLayoutProperty =
            DependencyProperty.Register("IsMasterLayout", typeof(bool), typeof(BoardToolboxControlWithLayout),
            new PropertyMetadata(false, OnIsMasterLayoutChanged));

        /// <summary>
        /// <see cref="LayoutResponse.ErrorCode"/> of a layout that ran without errors.
        /// </summary>
        private const int LayoutWithoutErrors = -1;

        private Layout m_Layout;
        [NonSerialized]
        private LayoutResponse m_Result;
        [NonSerialized]
        private bool m_IsLayoutRendered;
        [NonSerialized]
        private bool m_HasLayoutExecutionBeenBlocked;
        [NonSerialized]
        private bool m_IsEditingLayout;
        [NonSerialized]
        private bool m_IsRestrictedMode;
        [NonSerialized]
        private List<AnimatedExpanderButtonViewModel> m_StandardActions;
        [NonSerialized]
        private List<AnimatedExpanderButtonViewModel> m_ContextualActions;
        [NonSerialized]
        private BoardAnimatedExpander m_AnimatedExpander;

        /// <summary>
        /// Set at the start of <see cref="Dispose"/>; a layout response that arrives afterwards is
        /// dropped.
        /// </summary>
        [NonSerialized]
        protected bool m_IsDisposing = false;

        /// <summary>
        /// Raised once the result of the layout has been drawn.
        /// </summary>
        public event LayoutRenderedHandler BoardLayoutRendered;

        /// <summary>
        /// Raised once the result of the layout has been drawn, or once the layout has failed.
        /// </summary>
        public event LayoutRenderedHandler BoardLayoutRenderedOrFailed;

        protected BoardToolboxControlWithLayout()
        {
            DoSelectionCommand = new RelayCommand(ApplyUserSelection);
            ResetSelectionCommand = new RelayCommand(RestoreScreenSelection);
            ManageDrilldownCommand = new RelayCommand(ManageDrilldown);
            DoMasterCommand = new RelayCommand(DoMaster);
            ShowLayoutInDataViewCommand = new RelayCommand(ShowLayoutInDataView, () => Layout != null && Result != null);
            XlsExportCommand = new RelayCommand(XlsExport, () => Layout != null && !BoardContext.Current.DenyExportAndPrint);
            AddToCartCommand = new RelayCommand(AddToCart, () => Layout != null);
            ShowLayoutWindowCommand = new RelayCommand(ShowLayout, () => CanOpenLayout);
        }

        #region Layout and result

        /// <summary>
        /// The layout the control runs. Replacing it does not run it: the caller runs it or shows
        /// a result it already has.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Layout Layout
        {
            get { return m_Layout; }
            set
            {
                m_Layout = value;
                NotifyPropertyChanged("Layout");
                NotifyPropertyChanged("LayoutVisibility");
            }
        }

        /// <summary>
        /// The last response of the server to <see cref="Layout"/>.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LayoutResponse Result
        {
            get { return m_Result; }
            set
            {
                m_Result = value;
                NotifyPropertyChanged("Result");
            }
        }

        /// <summary>
        /// Whether the current result has been drawn. Setting it to true raises
        /// <see cref="BoardLayoutRendered"/> and <see cref="BoardLayoutRenderedOrFailed"/>.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsLayoutRendered
        {
            get { return m_IsLayoutRendered; }
            set
            {
                m_IsLayoutRendered = value;
                NotifyPropertyChanged("IsLayoutRendered");
                if (value)
                {
                    if (IsWaiting)
                        ShowAndRemoveWaitControl();

                    LayoutRenderedHandler rendered = BoardLayoutRendered;
                    if (rendered != null)
                        rendered(this);
                    RaiseLayoutRenderedOrFailed();
                }
            }
        }

        /// <summary>
        /// Set by a container that did not pass an invalidation on to this control, so that the
        /// designers do not wait for a result that will not come. Running the layout clears it.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasLayoutExecutionBeenBlocked
        {
            get { return m_HasLayoutExecutionBeenBlocked; }
            set { m_HasLayoutExecutionBeenBlocked = value; }
        }

        /// <summary>
        /// Set by the designer on a control just dropped on the screen: once loaded, the control
        /// opens its layout window.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEditingLayout
        {
            get { return m_IsEditingLayout; }
            set { m_IsEditingLayout = value; }
        }

        /// <summary>
        /// A copy made to be shown inside another control (a trellis tile, for example): the user
        /// cannot open its layout window.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsRestrictedMode
        {
            get { return m_IsRestrictedMode; }
            set
            {
                m_IsRestrictedMode = value;
                NotifyPropertyChanged("IsRestrictedMode");
                NotifyPropertyChanged("LayoutVisibility");
            }
        }

        /// <summary>
        /// Whether the user may open the layout window of this control.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanOpenLayout
        {
            get { return !IsRestrictedMode && !BoardContext.Current.DenyLayout; }
        }

        /// <summary>
        /// Visibility of the toolbar button that opens the layout window.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Visibility LayoutVisibility
        {
            get { return CanOpenLayout ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Visibility of the toolbar button that adds the control to the cart: shown when the
        /// capsule shows its cart tab.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Visibility AddToCartVisibility
        {
            get
            {
                if (BoardContext.Current.CurrentCapsule == null)
                    return Visibility.Collapsed;
                return BoardContext.Current.CurrentCapsule.SlidingPanelSettings.IsCartTabVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Whether the layout window offers alerts on more than one value.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CanUseMultiValueAlert
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the layout runs without the master selection of the screen.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IgnoreMaster
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the layout runs without the screen as the source of its selection, so that the
        /// server does not apply it to the screen.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DontApplyFiltersToScreen
        {
            get { return false; }
        }

        /// <summary>
        /// The layout shown when the control has none yet, on the default database of the screen.
        /// </summary>
        public abstract Layout GetDefaultLayout();

        /// <summary>
        /// The layout that is sent to the server; by default the core of <see cref="Layout"/>.
        /// </summary>
        public virtual CoreLayout GetLayoutToAddToLayoutProxy()
        {
            return Layout == null ? null : Layout.CoreLayout;
        }

        /// <summary>
        /// The layout that the web client runs for this control.
        /// </summary>
        public virtual CoreLayout GetLayoutForSilverlightLayoutExecution()
        {
            return GetLayoutToAddToLayoutProxy();
        }

        /// <summary>
        /// Whether the layout can be run: the control has one and it is complete.
        /// </summary>
        public bool CanExecute()
        {
            return !m_IsDisposing && Layout != null && Layout.CoreLayout != null && LayoutUtilities.IsExecutable(Layout);
        }

        /// <summary>
        /// Called after the user changed the layout, before it runs again.
        /// </summary>
        public virtual void LayoutModified()
        {
            IsLayoutRendered = false;
            NotifyPropertyChanged("Layout");
        }

        /// <summary>
        /// Draws <see cref="Result"/>. The base has nothing to draw.
        /// </summary>
        protected virtual void DisplayLayoutResult()
        {
        }

        /// <summary>
        /// Draws the current result and marks it rendered; an exception while drawing counts as a
        /// failed layout.
        /// </summary>
        public virtual void LayoutResult()
        {
            MouseManager.SetWait();
            IsRenderFailedMessage = string.Empty;
            IsLayoutRendered = false;
            try
            {
                DisplayLayoutResult();
                IsLayoutRendered = true;
            }
            catch (Exception ex)
            {
                IsRenderFailedMessage = ex.Message;
                LayoutFailedReceived();
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }

        /// <summary>
        /// Called when the layout could not be run or drawn: removes the wait overlay, keeps a
        /// message in <see cref="BoardToolboxControl.IsRenderFailedMessage"/> and raises
        /// <see cref="BoardLayoutRenderedOrFailed"/>.
        /// </summary>
        protected virtual void LayoutFailedReceived()
        {
            if (IsWaiting)
                ShowAndRemoveWaitControl();
            if (string.IsNullOrEmpty(IsRenderFailedMessage))
                IsRenderFailedMessage = Localize.Me("The layout could not be executed.");
            RaiseLayoutRenderedOrFailed();
        }

        /// <summary>
        /// Runs the layout now and draws the new result before returning.
        /// </summary>
        public void ShowResult()
        {
            if (!CanExecute())
                return;

            LayoutRequest request = PrepareLayoutRequest();
            MouseManager.SetWait();
            LayoutResponse response;
            try
            {
                response = ExecuteLayoutRequest(request);
            }
            catch (Exception ex)
            {
                MouseManager.SetToNull();
                OnLayoutExecutionFailed(ex);
                return;
            }
            MouseManager.SetToNull();
            OnLayoutExecuted(response);
        }

        /// <summary>
        /// The analysis of the blocks of the layout (which of them allow data entry, which are
        /// computed) under the given filters and the entities that tuners and master fix.
        /// </summary>
        public Dictionary<Guid, LayoutBlockParams> GetLastLayoutAnalysis(ClientFilters clientFilters)
        {
            if (Layout == null || Layout.CoreLayout == null)
                return new Dictionary<Guid, LayoutBlockParams>();

            DataDictionary dataDictionary = BoardContext.Current.GetDataDictionary(Layout.CoreLayout.DatabaseName);
            return LayoutAnalysis.LayoutAnalysis.GetLayoutAnalysisAll(dataDictionary, Layout.CoreLayout, clientFilters, MergeATOandMasterForSilverlight(), null);
        }

        /// <summary>
        /// The entities whose member is fixed from outside the layout: those of the set tuners of
        /// the ATO container and those of the screen's master selection.
        /// </summary>
        public List<int> MergeATOandMasterForSilverlight()
        {
            var entities = new List<int>();

            IATOContainer container = GetMyATOContainer();
            if (container != null && container.IsActive && container.Tuners != null)
            {
                entities.AddRange(container.Tuners.Where(tuner => tuner.IsSet).Select(tuner => tuner.SelectedEntityIdx));
            }

            MasterSelection master = GetScreenMasterSelection();
            if (master != null)
            {
                entities.AddRange(master.EntitiesByPage.Select(page => page.EntityIdx));
            }

            return entities.Distinct().ToList();
        }

        /// <summary>
        /// Whether data entry is allowed on a block, without telling the user when it is not.
        /// </summary>
        public static bool CanDoDataEntryOnBlock(Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, CoreLayout cLayout, Block b, ColumnTypeEnum columnType)
        {
            return DataViewAbstractControl.CanDoDataEntryOnBlock(lastLayoutAnalysis, cLayout, b, columnType, false);
        }

        #endregion

        #region Layout execution

        /// <summary>
        /// Called before <see cref="LayoutInvalidated"/>: the layout is about to run again, so the
        /// control shows the wait overlay and stops counting as rendered.
        /// </summary>
        public virtual void PreviewLayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            if (!MustRunOnInvalidation(doNotInvalidateThisLayout, invalidateOnlyThisDb))
                return;

            IsLayoutRendered = false;
            if (!IsWaiting)
                HideAndShowWaitControl();
        }

        /// <summary>
        /// The selection of the screen changed: the layout runs again in the background, unless it
        /// is the one that caused the change or it belongs to another database.
        /// </summary>
        public virtual void LayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            if (!MustRunOnInvalidation(doNotInvalidateThisLayout, invalidateOnlyThisDb))
                return;

            ExecuteLayoutInBackground();
        }

        private bool MustRunOnInvalidation(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            if (doNotInvalidateThisLayout != Guid.Empty && doNotInvalidateThisLayout == ID)
                return false;
            if (!CanExecute())
                return false;
            return string.IsNullOrEmpty(invalidateOnlyThisDb)
                || string.Equals(Layout.CoreLayout.DatabaseName, invalidateOnlyThisDb, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs the layout on a background worker and draws the response on the UI thread.
        /// </summary>
        private void ExecuteLayoutInBackground()
        {
            LayoutRequest request = PrepareLayoutRequest();
            if (!IsWaiting)
                HideAndShowWaitControl();

            var worker = new BoardBackgroundWorker<object, LayoutResponse>();
            worker.DoWork += (sender, e) =>
            {
                e.Result = ExecuteLayoutRequest(request);
            };
            worker.RunWorkerCompleted += (sender, e) => OnLayoutExecuted(e.Result);
            worker.RunWorkerFailed += (sender, e) => OnLayoutExecutionFailed(e.Error);

            // Without a WPF application (a test host, for example) there is no dispatcher to come
            // back to, so the layout runs on the calling thread.
            bool synch = Application.Current == null && !BoardContext.Current.IsServer && !BoardContext.Current.IsProxyService;
            if (synch)
                worker.RunWorkerSync();
            else
                worker.RunWorkerAsync();
        }

        /// <summary>
        /// Everything the server call needs, read on the UI thread: the layout with the master
        /// selection and the tuners applied, the filters and the screen.
        /// </summary>
        private LayoutRequest PrepareLayoutRequest()
        {
            HasLayoutExecutionBeenBlocked = false;
            IsLayoutRendered = false;

            Screen screen = OwnerScreenObj;
            ClientFilters filters = CurrentScreenFilters;
            CoreLayout coreLayout = GetLayoutToAddToLayoutProxy();

            MasterSelection master = GetScreenMasterSelection();
            if (master != null)
            {
                coreLayout = CoreLayout.ModifyLayoutForMasterSelection(ID, master, coreLayout, coreLayout.DatabaseName, filters, false);
            }
            coreLayout = CoreLayout.ModifyLayoutForATOTuners(coreLayout, GetMyATOContainer());

            return new LayoutRequest
            {
                CoreLayout = coreLayout,
                ControlId = ID,
                Filters = filters,
                Source = DontApplyFiltersToScreen ? null : new ActionSource(ContextType.Screen, OwnerScreen),
                ScreenName = screen != null ? screen.ScreenName : string.Empty,
                CapsulePath = BoardContext.Current.CurrentCapsule != null ? BoardContext.Current.CurrentCapsule.Path : string.Empty,
                ScreenId = OwnerScreen
            };
        }

        private static LayoutResponse ExecuteLayoutRequest(LayoutRequest request)
        {
            return BoardServerInterface.BoardServerInterface.ExecuteLayoutToSpread(request.CoreLayout, request.ControlId, request.CoreLayout.DatabaseName,
                request.Filters, request.Source, request.ScreenName, request.CapsulePath, request.ScreenId);
        }

        private void OnLayoutExecuted(LayoutResponse response)
        {
            if (m_IsDisposing)
                return;

            if (response == null || (int)response.ErrorCode != LayoutWithoutErrors)
            {
                IsRenderFailedMessage = Localize.Me("The layout could not be executed.");
                LayoutFailedReceived();
                return;
            }

            Result = response;
            if (IsWaiting)
                ShowAndRemoveWaitControl();
            LayoutResult();
        }

        private void OnLayoutExecutionFailed(Exception error)
        {
            if (m_IsDisposing)
                return;

            IsRenderFailedMessage = error != null ? error.Message : Localize.Me("The layout could not be executed.");
            LayoutFailedReceived();
        }

        private void RaiseLayoutRenderedOrFailed()
        {
            LayoutRenderedHandler renderedOrFailed = BoardLayoutRenderedOrFailed;
            if (renderedOrFailed != null)
                renderedOrFailed(this);
        }

        /// <summary>
        /// The parameters of one server call, taken on the UI thread.
        /// </summary>
        private sealed class LayoutRequest
        {
            public CoreLayout CoreLayout;
            public Guid ControlId;
            public ClientFilters Filters;
            public ActionSource Source;
            public string ScreenName;
            public string CapsulePath;
            public Guid ScreenId;
        }

        #endregion

        #region Layout window

        /// <summary>
        /// Opens the layout window on the control's layout (or on its default one); a closing
        /// button other than Cancel applies the edited layout and runs it.
        /// </summary>
        protected void ShowLayout()
        {
            if (!CanOpenLayout)
                return;

            var layoutWindow = new LayoutWindow(Layout ?? GetDefaultLayout(), IsOfficeAddin, GetObjectFriendlyName, null, CanUseMultiValueAlert)
            {
                IsOfficeAddIn = IsOfficeAddin
            };
            SetUpLayoutWindow(layoutWindow);

            var mWin = new BoardModalWindow(layoutWindow, new[] { layoutWindow.OkButton, layoutWindow.CancelButton, layoutWindow.ApplyButton });
            mWin.Title = Localize.Me("Layout");
            mWin.WindowClosed += LayoutWindowClosed;
            mWin.ShowDialog(850, 700, true);

            // The dialog is modal: LayoutWindowClosed has already taken the edited layout.
            mWin.WindowClosed -= LayoutWindowClosed;
            layoutWindow.Dispose();
            mWin.Dispose();
        }

        /// <summary>
        /// Lets a control add its own page to the layout window before it opens.
        /// </summary>
        protected virtual void SetUpLayoutWindow(LayoutWindow lw)
        {
        }

        private void LayoutWindowClosed(object sender, DialogCloseEventArgs e)
        {
            var layoutWindow = e.DialogContent as LayoutWindow;
            if (layoutWindow == null || e.ClickedClosingButton == layoutWindow.CancelButton)
                return;

            Layout = layoutWindow.PersistentUserLayout;
            LayoutModified();
            if (CanExecute())
                ExecuteLayoutInBackground();
        }

        #endregion

        #region Master

        /// <summary>
        /// Whether the control is the master of its screen.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsMasterLayout
        {
            get { return (bool)GetValue(IsMasterLayoutProperty); }
            set { SetValue(IsMasterLayoutProperty, value); }
        }

        private static void OnIsMasterLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (BoardToolboxControlWithLayout)d;

            // The setting can arrive while the screen is read, before the control is loaded: the
            // toolbar is given its actions first, so the master button can follow the setting.
            if (control.m_AnimatedExpander == null)
                control.AttachAnimatedExpander();

            Visibility visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
            if (control.m_AnimatedExpander != null)
                control.m_AnimatedExpander.ForceStandardActionVisibility(control.MasterButton, visibility);
            else if (control.m_StandardActions != null)
                control.MasterButton.Visibility = visibility;

            control.NotifyPropertyChanged("IsMasterLayout");
        }

        /// <summary>
        /// The master selection of the screen when this control made it, otherwise null. Setting
        /// it replaces the master selection of the screen.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MasterSelection MasterSelection
        {
            get
            {
                Screen screen = OwnerScreenObj;
                if (screen == null || screen.CurrentMasterSelection == null || screen.CurrentMasterSelection.MasterControlID != ID)
                    return null;
                return screen.CurrentMasterSelection;
            }
            set
            {
                Screen screen = OwnerScreenObj;
                if (screen != null)
                    screen.CurrentMasterSelection = value;
                NotifyPropertyChanged("MasterSelection");
            }
        }

        /// <summary>
        /// The master selection of the screen that applies to this layout: made by another
        /// control, on the same database, and not ignored by this one.
        /// </summary>
        private MasterSelection GetScreenMasterSelection()
        {
            Screen screen = OwnerScreenObj;
            if (IgnoreMaster || screen == null || Layout == null || Layout.CoreLayout == null)
                return null;

            MasterSelection master = screen.CurrentMasterSelection;
            if (master == null || master.MasterControlID == ID || master.EntitiesByPage == null
                || !string.Equals(master.Database, Layout.CoreLayout.DatabaseName, StringComparison.OrdinalIgnoreCase))
                return null;
            return master;
        }

        /// <summary>
        /// Makes the members of a row the master selection of the screen and runs the other
        /// layouts again.
        /// </summary>
        protected void ApplyMaster(SpreadRowAttribute selectedRow)
        {
            if (Layout == null || Result == null || selectedRow == null)
                return;

            List<LayoutEntityByPage> entities = LayoutUtilities.CreateListDrillDownFrom(Layout.CoreLayout, Result, selectedRow, IsMasterLayout);
            MasterSelection = new MasterSelection(entities, Layout.CoreLayout.DatabaseName, ID);
            BoardContext.Current.InvalidateLayouts(OwnerScreen, ID);
        }

        /// <summary>
        /// The master action: the first selected value becomes the master selection.
        /// </summary>
        protected virtual void DoMaster()
        {
            BoardDataViewValue value = GetFirstSelectedValue();
            if (value == null)
                return;
            ApplyMaster(value.RowAttribute);
        }

        #endregion

        #region Drill-down

        /// <summary>
        /// Whether a drill-down action may run now; tells the user why not while maximized.
        /// </summary>
        protected bool CanDrillDown(AbstractDrillDownAction action)
        {
            if (action == null || Layout == null || Result == null)
                return false;
            if (ConfigurationProperties.DisableDrillDown)
                return false;
            if (IsMaximized && !(action is ContinueDrillDownAction))
            {
                BoardMessageBox.Show("This operation cannot be performed while the object is maximized");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs a drill-down action on the members of a row.
        /// </summary>
        protected virtual void OpenDrillDownWindow(AbstractDrillDownAction action, SpreadRowAttribute selectedRow)
        {
            if (Layout == null || Result == null || selectedRow == null)
                return;

            OpenDrillDownWindow(action, LayoutUtilities.CreateListDrillDownFrom(Layout.CoreLayout, Result, selectedRow, IsMasterLayout));
        }

        /// <summary>
        /// Runs a drill-down action on the given members: another layout in a window, another
        /// screen, a procedure or the detail records. Any other action is kept as the first level
        /// of the layout.
        /// </summary>
        protected virtual void OpenDrillDownWindow(AbstractDrillDownAction action, List<LayoutEntityByPage> entities)
        {
            if (!CanDrillDown(action))
                return;

            if (action is ContinueDrillDownAction)
            {
                DrillDownHelper.ExecuteDrillDown(Layout, Layout.DrillDownActions, Result,
                    (ContinueDrillDownAction)action, entities, new DataViewConfigurationProperties(), 0, null, OwnerScreenObj,
                    IsMaximized, false, null, GetMyATOContainer(), IsMasterLayout);
            }
            else if (action is GotoScreenDrillDownAction)
            {
                DrillDownHelper.ExecuteGotoScreen(Layout.DrillDownActions, 0, (GotoScreenDrillDownAction)action,
                    BoardContext.Current.CurrentCapsule.Path, Layout.CoreLayout.DatabaseName, CurrentScreenFilters,
                    null, entities, Result, IsMasterLayout);
            }
            else if (action is ProcedureDrillDownAction && ((ProcedureDrillDownAction)action).Procedures.Count > 0)
            {
                DrillDownHelper.ExecuteProcedure(Layout.DrillDownActions, 0, (ProcedureDrillDownAction)action,
                    ((ProcedureDrillDownAction)action).Procedures[0], CurrentScreenFilters, Layout.CoreLayout.DatabaseName,
                    null, entities, Result, IsMasterLayout);
            }
            else if (action is DrillThroughDrillDownAction)
            {
                DrillDownHelper.ExecuteDrillThrough(Layout.DrillDownActions, 0, (DrillThroughDrillDownAction)action,
                    Layout.CoreLayout, CurrentScreenFilters, Layout.CoreLayout.DatabaseName, null,
                    entities, Result, IsMasterLayout);
            }
            else
            {
                Layout.DrillDownActions.AddOrReplace(0, action);
            }
        }

        /// <summary>
        /// Opens the drill-down configuration for a row; the action chosen runs at once, and no
        /// action removes the first level.
        /// </summary>
        protected void ConfigureDrillDown(SpreadRowAttribute selectedRow)
        {
            ConfigureDrillDown(action => OpenDrillDownWindow(action, selectedRow));
        }

        /// <summary>
        /// Opens the drill-down configuration for the given members.
        /// </summary>
        protected void ConfigureDrillDown(List<LayoutEntityByPage> entities)
        {
            ConfigureDrillDown(action => OpenDrillDownWindow(action, entities));
        }

        private void ConfigureDrillDown(Action<AbstractDrillDownAction> openAction)
        {
            if (Layout == null || ConfigurationProperties.DisableDrillDown)
                return;

            var drilldownWindow = Layout.DrillDownActions.ContainsKey(0)
                ? new DrillDownWindow(Layout, Layout.DrillDownActions[0], true)
                : new DrillDownWindow(Layout, true);
            drilldownWindow.IsSimpleMode = IsMaximized || !BoardContext.Current.IsDesignMode;

            var modal = new BoardModalWindow(drilldownWindow, drilldownWindow.OkButton, drilldownWindow.CancelButton);
            modal.Title = Localize.Me("Drill Down Configuration");
            modal.WindowClosed += (sender, args) =>
            {
                if (args.ClickedClosingButton != drilldownWindow.OkButton)
                    return;
                if (drilldownWindow.TrueAction != null)
                    openAction(drilldownWindow.TrueAction);
                else if (Layout.DrillDownActions.ContainsKey(0))
                    Layout.DrillDownActions.Remove(0);
            };
            modal.ShowDialog();
        }

        /// <summary>
        /// The drill-down action of the toolbar: runs the first level on the first selected value,
        /// or opens the configuration when there is none or Ctrl is held.
        /// </summary>
        protected void ManageDrilldown()
        {
            BoardDataViewValue value = GetFirstSelectedValue();
            if (value == null)
                return;

            bool configure = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            if (!configure && Layout.DrillDownActions.ContainsKey(0))
                OpenDrillDownWindow(Layout.DrillDownActions[0], value.RowAttribute);
            else
                ConfigureDrillDown(value.RowAttribute);

            ShowResetOrCollapse();
        }

        #endregion

        #region Selection and toolbar

        /// <summary>
        /// Gives the values the user has selected in the control; the toolbar actions work on
        /// them.
        /// </summary>
        protected Func<IEnumerable<BoardDataViewValue>> SelectedValuesFunc { get; set; }

        private BoardDataViewValue GetFirstSelectedValue()
        {
            if (Layout == null || Result == null || SelectedValuesFunc == null)
                return null;
            IEnumerable<BoardDataViewValue> values = SelectedValuesFunc();
            return values == null ? null : values.FirstOrDefault(v => v != null && v.RowAttribute != null);
        }

        /// <summary>
        /// The select action: the selected values become the user's selection on the screen.
        /// </summary>
        private void ApplyUserSelection()
        {
            var selectingControl = this as ISelectingControl;
            if (selectingControl == null || Layout == null || Result == null || SelectedValuesFunc == null)
                return;

            IEnumerable<BoardDataViewValue> selected = SelectedValuesFunc();
            List<BoardDataViewValue> values = selected == null ? new List<BoardDataViewValue>() : selected.Where(v => v != null).ToList();
            if (values.Count == 0)
                return;

            selectingControl.ApplySelection(this, values);
            PartiallyExpandAndResetVisible();
        }

        /// <summary>
        /// The restore action: the selection the user made through this control is taken off the
        /// screen.
        /// </summary>
        private void RestoreScreenSelection()
        {
            var selectingControl = this as ISelectingControl;
            if (selectingControl == null || Layout == null || OwnerScreenObj == null)
                return;

            string database = Layout.CoreLayout.DatabaseName;
            selectingControl.ResetSelection(database, BoardClientUtils.GetEntitiesList(database, selectingControl.CurrentUserSelections), OwnerScreenObj);
            ResetSelectedItemsAndCollapseExpander();
        }

        /// <summary>
        /// Shows the layout and its result in a data view window.
        /// </summary>
        private void ShowLayoutInDataView()
        {
            if (Layout == null || Result == null)
                return;

            var layout = new DataViewLayout { CoreLayout = Cloner.Clone(Layout.CoreLayout) };
            ServiceLocator.DialogService.ShowLayoutInDrill(OwnerScreen, layout, Result);
        }

        /// <summary>
        /// Writes the layout to an Excel workbook.
        /// </summary>
        private void XlsExport()
        {
            if (Layout == null || BoardContext.Current.DenyExportAndPrint)
                return;

            ReportingUtilities.GenerateExcelWorkbook(OwnerScreenObj, new List<Layout> { Layout }, new List<LayoutResponse> { null },
                new List<ControlConfigurationProperties> { ConfigurationProperties }, false, false);
        }

        /// <summary>
        /// Asks for the name of a new cart item made from this control and its selection.
        /// </summary>
        private void AddToCart()
        {
            if (Layout == null)
                return;

            string name = Layout.CoreLayout != null && !string.IsNullOrEmpty(Layout.CoreLayout.Title)
                ? Layout.CoreLayout.Title
                : GetObjectFriendlyName;
            ServiceLocator.DialogService.ShowNewCompositeContainerDialog(this, CurrentScreenFilters, name);
        }

        /// <summary>
        /// Select action of the floating toolbar.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand DoSelectionCommand { get; private set; }

        /// <summary>
        /// Restore-selection action of the floating toolbar.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand ResetSelectionCommand { get; private set; }

        /// <summary>
        /// Drill-down action of the floating toolbar.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand ManageDrilldownCommand { get; private set; }

        /// <summary>
        /// Master action of the floating toolbar.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand DoMasterCommand { get; private set; }

        /// <summary>
        /// Show-data-view action of the floating toolbar.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand ShowLayoutInDataViewCommand { get; private set; }

        /// <summary>
        /// Excel export action of the floating toolbar.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand XlsExportCommand { get; private set; }

        /// <summary>
        /// Add-to-cart action of the floating toolbar.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand AddToCartCommand { get; private set; }

        /// <summary>
        /// Layout-window action of the floating toolbar.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand ShowLayoutWindowCommand { get; private set; }

        /// <summary>
        /// The standard actions of the floating toolbar: master, data view, export, cart, layout
        /// and print. The list is made once, so the buttons keep their state.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<AnimatedExpanderButtonViewModel> StandardActions
        {
            get { return m_StandardActions ?? (m_StandardActions = BoardAnimatedExpanderHelper.GetStandardActions(this)); }
        }

        /// <summary>
        /// The actions of the floating toolbar that depend on what is selected: select, restore
        /// selection and drill-down.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<AnimatedExpanderButtonViewModel> ContextualActions
        {
            get { return m_ContextualActions ?? (m_ContextualActions = BoardAnimatedExpanderHelper.GetContextualActions(this)); }
        }

        /// <summary>
        /// The master button of the floating toolbar.
        /// </summary>
        protected AnimatedExpanderToggleButtonViewModel MasterButton
        {
            get { return (AnimatedExpanderToggleButtonViewModel)StandardActions.First(a => a.Type == AnimatedExpanderButtonType.Master); }
        }

        /// <summary>
        /// The select button of the floating toolbar.
        /// </summary>
        protected AnimatedExpanderButtonViewModel SelectionButton
        {
            get { return ContextualActions.First(a => a.Type == AnimatedExpanderButtonType.Selection); }
        }

        /// <summary>
        /// The restore-selection button of the floating toolbar.
        /// </summary>
        protected AnimatedExpanderButtonViewModel ResetSelectionButton
        {
            get { return ContextualActions.First(a => a.Type == AnimatedExpanderButtonType.ResetSelection); }
        }

        /// <summary>
        /// The drill-down button of the floating toolbar.
        /// </summary>
        protected AnimatedExpanderButtonViewModel DrilldownButton
        {
            get { return ContextualActions.First(a => a.Type == AnimatedExpanderButtonType.Drilldown); }
        }

        /// <summary>
        /// After a selection was applied: the toolbar stays half open with the restore button.
        /// </summary>
        protected virtual void PartiallyExpandAndResetVisible()
        {
            if (m_AnimatedExpander == null)
                return;
            m_AnimatedExpander.PartiallyExpand();
            ResetSelectionButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// After the selection was restored: the toolbar closes.
        /// </summary>
        protected virtual void ResetSelectedItemsAndCollapseExpander()
        {
            if (m_AnimatedExpander == null)
                return;
            m_AnimatedExpander.Collapse();
        }

        /// <summary>
        /// After a drill-down: the toolbar closes, or stays half open with the restore button
        /// while the user has a selection on the screen.
        /// </summary>
        protected virtual void ShowResetOrCollapse()
        {
            if (m_AnimatedExpander == null)
                return;
            m_AnimatedExpander.Collapse();
            var selectingControl = this as ISelectingControl;
            if (selectingControl == null || selectingControl.CurrentUserSelections == null || selectingControl.CurrentUserSelections.Count <= 0)
                return;
            m_AnimatedExpander.PartiallyExpand();
            ResetSelectionButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Gives the floating toolbar found in the control's content its actions.
        /// </summary>
        private void AttachAnimatedExpander()
        {
            m_AnimatedExpander = FindAnimatedExpander(this);
            if (m_AnimatedExpander == null)
                return;
            m_AnimatedExpander.ContextualActions = ContextualActions;
            m_AnimatedExpander.StandardActions = StandardActions;
        }

        private static BoardAnimatedExpander FindAnimatedExpander(DependencyObject parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                var expander = child as BoardAnimatedExpander;
                if (expander != null)
                    return expander;
                // The toolbar of a control placed inside this one belongs to that control.
                if (child is BoardToolboxControl || !(child is DependencyObject))
                    continue;
                expander = FindAnimatedExpander((DependencyObject)child);
                if (expander != null)
                    return expander;
            }
            return null;
        }

        #endregion

        #region Pinboard

        /// <summary>
        /// The control is about to be shown on the pinboard: its slideshow stops and it has no
        /// context menu there.
        /// </summary>
        public virtual void PrepareForPinboard()
        {
            StopSlideShow();
            ContextMenu = null;
        }

        /// <summary>
        /// The control was taken back from the pinboard: its slideshow starts again.
        /// </summary>
        public virtual void AfterPinboard()
        {
            if (ConfigurationProperties.EnableSlideShow)
                StartSlideShow();
        }

        #endregion

        /// <summary>
        /// Wires the control's events and its expander; a control just dropped on the screen then
        /// opens its layout window.
        /// </summary>
        public override void ControlEventsInitialization()
        {
            base.ControlEventsInitialization();
            AttachAnimatedExpander();

            // A control just dropped on the screen opens its layout window once it is loaded.
            if (IsEditingLayout && !IsPrinting)
            {
                IsEditingLayout = false;
                Dispatcher.BeginInvoke(new Action(ShowLayout), DispatcherPriority.ApplicationIdle);
            }
        }

        /// <summary>
        /// Marks the control as going away and lets go of its expander.
        /// </summary>
        public override void Dispose()
        {
            m_IsDisposing = true;
            m_AnimatedExpander = null;
            base.Dispose();
        }
    }
}
