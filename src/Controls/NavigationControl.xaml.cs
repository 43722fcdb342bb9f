/*
 * Hosts a navigation tree for the open capsule's site map and turns node clicks into navigation:
 * screen nodes call Run with the screen's Guid, and capsule nodes are opened as documents through
 * the Open command. The configuration properties object is created lazily and its Del is always
 * pointed back at Run. Initialization subscribes to site map changes to refresh the screen list,
 * and Dispose removes that subscription. The first Loaded event adds a site map configuration
 * entry to the context menu. GotoScreenAction and GotoCapsuleAction run the same two navigations
 * from an action id string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.DocumentManagement;
using BoardClientLibrary;
using BoardProcedures;
using BoardServerInterface;
using BoardSharedStructures;
using BoardToolbox;
using BoardUILibrary;
using BoardUtilities;


using BoardUtilities.Globalization;
using System.Windows.Input;
using BoardBaseClasses;
using SiteMapNode = BoardSharedStructures.SiteMapNode;

namespace BoardToolbox.Controls
{
    ///<summary>
    ///The NavigationControl represents any kind of tree control that can be used over a Board Capsule 
    ///to define a path in which navigate between different contents (Folders and Screens) defined in the capsule by mean of the Board
    ///navigation methods
    ///</summary>    
    public partial class NavigationControl : BoardToolboxRunnableControl, INotPrintable, INotMaximizable, IBoardToolboxControlWithTheme, ISilverlightControlProvider
    {

        #region NavigationConfigurationProperties 
        /// <summary>
        /// Built once on first read and then cached: it copies the base collection, appends the
        /// font and navigation selection configurators, and swaps the border brush configurator for
        /// the navigation-specific one.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardUtilities.BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection(base.RibbonConfigurationControls);
                    _ribbonConfigurationControls.Add(new FontConfiguration());
                    _ribbonConfigurationControls.Add(new NavigationSelectConfiguration());
                    AddSpecificBorderConfigurator(_ribbonConfigurationControls);


                }
                return _ribbonConfigurationControls;
            }
        }




        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<FormattingObject> FormattingObject
        {
            // Rebuilt on every read: the list is cleared and refilled with the three fixed
            // entries, so a list assigned through the setter has its contents replaced on the next
            // get.
            get
            {
                if (_formattingObject == null)
                {
                    _formattingObject = new List<FormattingObject>();
                }
                _formattingObject.Clear();

                _formattingObject.Add(new FormattingObject("RootGroups"));
                _formattingObject.Add(new FormattingObject("Subgroups"));
                _formattingObject.Add(new FormattingObject("Items"));

                return _formattingObject;

            }
            set
            {
                _formattingObject = value;
            }
        }

        /// <summary>
        /// Same construction as the ribbon collection, but cached in its own field, so the two
        /// collections are separate instances.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardUtilities.BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls == null)
                {
                    _windowConfigurationControls = new BoardConfigurationControlCollection(base.WindowConfigurationControls);
                    _windowConfigurationControls.Add(new FontConfiguration());
                    _windowConfigurationControls.Add(new NavigationSelectConfiguration());
                    AddSpecificBorderConfigurator(_windowConfigurationControls);

                }
                return _windowConfigurationControls;
            }
        }



        /// <summary>
        /// Replaces the first BorderBrushConfiguration in place, so ordering is kept. For example,
        /// one found at index 3 is removed and the navigation border configurator is inserted at
        /// index 3. If none is present, the collection is left unchanged.
        /// </summary>
        private static void AddSpecificBorderConfigurator(BoardConfigurationControlCollection controls)
        {
              var borderConfig = controls.FirstOrDefault(e => e is BorderBrushConfiguration);
              if (borderConfig != null)
              {
                  var idx = controls.IndexOf(borderConfig);
                  controls.Remove(borderConfig);
                  controls.Insert(idx,new NavigationBorderConfiguration());
              }
        }

        /// <summary>
        /// Typed view over ConfigurationProperties; the getter's cast holds because that property
        /// only stores NavigationControlConfigurationProperties.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NavigationControlConfigurationProperties NavigationConfigurationProperties
        {
            get { return (NavigationControlConfigurationProperties)ConfigurationProperties; }
            set
            {
                ConfigurationProperties = value;
                NotifyPropertyChanged("NavigationConfigurationProperties");
            }
        }

        

        /// <summary>
        /// Backing field for ConfigurationProperties; it stays null until the getter first runs.
        /// </summary>
        NavigationControlConfigurationProperties _configurationProperties;
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;
        private List<FormattingObject> _formattingObject;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
                // Lazy creation; Del is wired to Run so the properties object can start navigation
                // through this control.
                if (_configurationProperties == null)
                {
                    _configurationProperties = new NavigationControlConfigurationProperties();
                    _configurationProperties.Del = Run;


                   
                }
                return _configurationProperties;
            }
            // The value must be a non-null NavigationControlConfigurationProperties: another type
            // fails the cast, and null fails when Del is assigned. Del is re-wired so a replaced
            // properties object still calls this control's Run.
            set
            {
                _configurationProperties = (NavigationControlConfigurationProperties)value;
                _configurationProperties.Del = Run;
                NotifyPropertyChanged("ConfigurationProperties");
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }
        #endregion
        public NavigationControl()
        {
            InitializeComponent();
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // SetParents runs on the site map before any handler is attached; the PropertyChanged
            // subscription is removed again in Dispose.
            if(BoardContext.Current.CurrentCapsule != null)
            {
                BoardContext.Current.CurrentCapsule.SiteMapDefinition.SetParents();
                (BoardContext.Current.CurrentCapsule.SiteMapDefinition).PropertyChanged += SiteMapDefinition_PropertyChanged;
            }
            
            Loaded += NavigationControl_Loaded;
           
        }

        /// <summary>
        /// Any property change on the site map definition, whatever its name, makes the
        /// configuration properties recompute their screens.
        /// </summary>
        void SiteMapDefinition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
                NavigationConfigurationProperties.UpdateScreens();
            
        }

        void NavigationControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself first, so the context menu entries are added only
            // once even if Loaded fires again.
            Loaded -= NavigationControl_Loaded;
            MoveContextMenu();



        }

       

        #region Disposable Class members
        public override void Dispose()
        {

            // Detaches from the site map of whichever capsule is current at dispose time, then
            // disposes the view model if one exists before the base cleanup.
            if (BoardContext.Current.CurrentCapsule != null)
            {
                (BoardContext.Current.CurrentCapsule.SiteMapDefinition).PropertyChanged -= SiteMapDefinition_PropertyChanged;
            }

            Loaded -= NavigationControl_Loaded;
            if(NavigationConfigurationProperties != null && NavigationConfigurationProperties.Vm != null)
            {
                NavigationConfigurationProperties.Vm.Dispose();
            }
            
            base.Dispose();
        }
        #endregion

        #region methods


        /// <summary>
        /// Expects the first context menu item to be a Menu. It appends a separator and inserts the
        /// configure button at position 1, and both follow the edit-mode visibility binding.
        /// </summary>
        private void MoveContextMenu()
        {
            if (ContextMenu == null)
            {
                return;
            }
            Menu item0 =(Menu) ContextMenu.Items[0];
            Separator sep = new Separator();
            sep.SetBinding(UIElement.VisibilityProperty, base.EditModeMenuItemBinding);
            item0.Items.Add(sep);

            Button menuSiteMapConfigure = new Button();
            menuSiteMapConfigure.SetBinding(UIElement.VisibilityProperty, base.EditModeMenuItemBinding);
            menuSiteMapConfigure.Label = BoardUtilities.Globalization.Localize.Me("Configure capsule siteMap");
            menuSiteMapConfigure.ImageSourceSmall = BoardClientLibrary.BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/16/ConfiguratoreMenu.png");


            menuSiteMapConfigure.Click += ConfigureSiteMapExecute;
            item0.Items.Insert(1, menuSiteMapConfigure);

            
            
            // Each link of the chain is checked before Folders.Count is read; the prompt appears
            // only in design mode when the site map root has no folders.
            if( BoardContext.Current.CurrentCapsule != null && BoardContext.Current.CurrentCapsule.SiteMapDefinition != null && BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root != null && BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root.Folders.Count == 0 && BoardContext.Current.IsDesignMode)
            {
                if (ServiceLocator.MessageBoxService.Show(@"To propertly use this object you need to define a Capsule SiteMap: do you want to do this now?", "SiteMap",MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
                {
                    // Null sender and args are fine because ConfigureSiteMapExecute ignores both.
                    ConfigureSiteMapExecute(null, null);
                }
            }
           
        }




        /// <summary>
        /// Null event args are ignored; otherwise the node is handed to ExecuteClick.
        /// </summary>
        private void ElementClicked(object sender, SiteMapNodeEventArgs e)
        {
           
            if(e == null)
            {
                return;
            }
            ExecuteClick(e.SiteMapNode);

           



        }

        /// <summary>
        /// Chooses the action by node type. A screen's ID must parse as a Guid, or Guid.Parse
        /// throws FormatException. A capsule's ID is resolved as a capsule path against the current
        /// host. Any other node type, such as a folder, does nothing.
        /// </summary>
        protected void ExecuteClick(SiteMapNode clickedNode)
        {
            if(clickedNode.NodeType == NodeType.SiteMapScreen)
            {
                // Uses the same argument layout as GotoScreenAction, but the data-selection and
                // same-tab arguments are fixed to true. A tree click therefore behaves like a
                // GotoScreenAction built with sameTab true and applyDataSelection true.
                Run(false, true, null, null, new BoardList<string>(), Guid.Parse(((SiteMapContainer)clickedNode).ID), true, true, true, false, false, false, null, false, string.Empty);
                
            }
            else if(clickedNode.NodeType == NodeType.SiteMapCapsule)
            {
                DocumentReference docReference;

                docReference = BoardClientUtils.GetDocumentReferenceFromCapsulePath(BoardContext.Current.GetCurrentHostDescription(), ((SiteMapContainer)clickedNode).ID);

                // An unresolved path yields null and the click is silently dropped.
                if (docReference != null)
                {
                    
                    RoutedCommand cmd = System.Windows.Input.ApplicationCommands.Open;
                    // With a null target, the routed command is raised from the element that has
                    // keyboard focus.
                    cmd.Execute(docReference, null);
                }
            }
        }

        public void ConfigureSiteMapExecute(object sender, RoutedEventArgs e)
        {

            // Both parameters are ignored; the site map configuration command is executed against
            // the main window.
            WorkspaceCommands.ConfigureSiteMap.Execute(null, BoardContext.Current.MainWindow);
            
        }
        #endregion
         
         #region IBoardToolboxControl members




        public override string GetObjectFriendlyName
        {
            // Localized display name for this control.
            get { return Localize.Me("Menu"); }
        }
        #endregion 
        #region ISilverlightControlProvider Members

        public BoardRibbonConfigurationControl GetStyleRibbonConfigurationControl()
        {
            // Theme configurator keyed by this control's type name, with this instance as its only
            // reference object.
            return new BoardTheme(GetType().Name,true) {ReferenceObjs = new List<BoardBaseControl>{this}.AsReadOnly()}  ;
        }

        
        #endregion

        /// <summary>
        /// Icon size is scaled along with the control: for example, an IconsHeight of 16 with
        /// hratio 1.5 becomes 24, and the width is scaled by wratio. The base adjustment runs
        /// afterwards.
        /// </summary>
        public override void AdjustInternalRatio(double wratio, double hratio)
        {
            NavigationConfigurationProperties.IconsHeight = NavigationConfigurationProperties.IconsHeight * hratio;
            NavigationConfigurationProperties.IconsWidth = NavigationConfigurationProperties.IconsWidth * wratio;
            base.AdjustInternalRatio(wratio, hratio);
        }

        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen scr)
        {

            // For a Partial menu target, the start folder is re-applied from its current id so the
            // transit object is built from an up-to-date subtree.
            if (this.NavigationConfigurationProperties.MenuTarget == MenuTarget.Partial)
            {
                this.NavigationConfigurationProperties.UpdateStartFolder(this.NavigationConfigurationProperties.StartFolderId); ;
            }
           
            TransitNavigation result = new TransitNavigation(this, masterObjectGuid);
            // The transit object is laid out and added to targetList through the shared helper,
            // and the same instance is returned to the caller.
            ExecuteLayoutAndAddSilverlightControl(result, targetList, layoutResults, ExecuteLayoutCallback);
            return result;

        }
    }


    /// <summary>
    /// Navigates to a screen identified by an action id string, using a stored Run delegate and two
    /// flags fixed at construction.
    /// </summary>
    public class GotoScreenAction : IActionExecuter
    {
        public RunDelegate RunDelegate;
        public bool SameTab;
        public bool ApplyDataSelection;

        public GotoScreenAction(RunDelegate del, bool sameTab, bool applyDataSelection)
        {
            RunDelegate = del;
            SameTab = sameTab;
            ApplyDataSelection = applyDataSelection;
        }
        

        /// <summary>
        /// Does nothing when no delegate is set. Otherwise actionId must parse as a Guid. A screen
        /// missing from the capsule's list produces a message instead of navigation.
        /// </summary>
        public void Execute(string actionId)
        {
            if(RunDelegate != null)
            {

                if(BoardContext.Current.CurrentCapsule.ScreenList[Guid.Parse(actionId)] == null)
                {
                    ServiceLocator.MessageBoxService.Show("The screen does not exist", true);
                    return;
                }
                
                // ApplyDataSelection fills two adjacent argument positions and SameTab fills the
                // next, matching the positions that ExecuteClick fixes to true.
                RunDelegate(false, true, null, null, new BoardList<string>(), Guid.Parse(actionId),ApplyDataSelection,ApplyDataSelection,SameTab, false, false, false, null, false, string.Empty);
            }

        }
    }

    /// <summary>
    /// Opens another capsule from a capsule path given as the action id, the same way the capsule
    /// branch of ExecuteClick does.
    /// </summary>
    public class GotoCapsuleAction : IActionExecuter
    {
        public void Execute(string actionId)
        {
            DocumentReference docReference;

            docReference = BoardClientUtils.GetDocumentReferenceFromCapsulePath(BoardContext.Current.GetCurrentHostDescription(), actionId);

            // Nothing happens when the path does not resolve to a document reference.
            if (docReference != null)
            {
                
                RoutedCommand cmd = System.Windows.Input.ApplicationCommands.Open;
                cmd.Execute(docReference, null); 
             }
        }
    }
}
