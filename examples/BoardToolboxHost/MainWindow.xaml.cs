using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardToolbox;
using BoardToolbox.Controls;
using BoardToolbox.Controls.DXGrid;
using DravaBex.Controls;
using GalaSoft.MvvmLight.Messaging;
using ViewModelUtils;

namespace BoardToolboxHost
{
    /// <summary>
    /// The workspace: the screen designer with its palette, commands and ribbon panels, the
    /// blackboard, the entity members to drag onto them, the compile results, the tile of the
    /// current screen, and the handlers of the workspace commands.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The control each tool of the toolbox creates.
        /// </summary>
        private static readonly Dictionary<string, Type> s_ControlsByTool = new Dictionary<string, Type>
        {
            { "Label", typeof(LabelControl) },
            { "Button", typeof(ButtonControl) },
            { "Selector", typeof(SelectorControl) },
            { "Pager", typeof(PagerControl) },
            { "DataView", typeof(DXDataViewControl) },
            { "Chart", typeof(NewChartControl) },
            { "BubbleChart", typeof(BubbleChart3DControl) },
            { "Cockpit", typeof(CockpitControl) },
            { "Heatmap", typeof(HeatmapControl) },
            { "Treemap", typeof(TreemapControl) },
            { "Map", typeof(MapControl) },
            { "Timebar", typeof(TimeBarControl) },
            { "Calendar", typeof(CalendarControl) },
            { "Navigation", typeof(NavigationControl) },
            { "DynaWrite", typeof(RtfControl) },
            { "Viewer", typeof(WebViewerControl) },
            { "TextAnalyticsSelector", typeof(CutIronControl) },
            { "Panel", typeof(BoardCoordinatesContainerControl) },
            { "Folder", typeof(BoardTabControl) },
            { "Matrix", typeof(BoardUniformPanel) },
            { "Book", typeof(BoardBookControl) },
            { "Carousel", typeof(CarouselControl) },
            { "Expander", typeof(BoardExpanderContainer) },
            { "TileView", typeof(TileViewContainer) },
            { "Transition", typeof(TransitionContainerControl) },
            { "Trellis", typeof(TrellisControl) },
            { "Preview", typeof(BoardPreviewPanel) },
        };

        /// <summary>
        /// Creates the window, its palette, the list of entity members and the buttons that call the
        /// designer.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            IToolBoxUtils toolbox = new ToolBoxUtils();
            foreach (var group in toolbox.LoadToolbox().Groups)
            {
                foreach (var tool in toolbox.GetToolboxTools(group.Name))
                {
                    Type type;
                    if (s_ControlsByTool.TryGetValue(tool.ToolName, out type))
                    {
                        DragOut(AddButton(palette, tool.ToolName, () => InsertControl(type)), () => ToolData(type));
                    }
                }
            }
            AddButton(designerButtons, "Align lefts", designer.AlignLefts);
            AddButton(designerButtons, "Align centers", designer.AlignCenters);
            AddButton(designerButtons, "Align rights", designer.AlignRights);
            AddButton(designerButtons, "Align tops", designer.AlignTops);
            AddButton(designerButtons, "Align middles", designer.AlignMiddles);
            AddButton(designerButtons, "Align bottoms", designer.AlignBottoms);
            AddButton(designerButtons, "Same width", designer.MakeSameWidth);
            AddButton(designerButtons, "Same height", designer.MakeSameHeight);
            AddButton(designerButtons, "Same size", designer.MakeSameBoth);
            AddButton(designerButtons, "Bring to front", designer.BringToFront);
            AddButton(designerButtons, "Send to back", designer.SendToBack);
            AddButton(designerButtons, "Apply the mask", ApplyMask);
            designer.SelectionChanged += Designer_SelectionChanged;
            // A control dropped from the palette takes the size a click gives (the designer's
            // AddObject) before the designer keeps it for undo; its two-way size binding writes it
            // to its settings. A size it already has, as an entity member's grid, is kept.
            designer.ObjectInserted += (sender, element) =>
            {
                if (double.IsNaN(element.Width))
                {
                    element.Width = 300;
                }
                if (double.IsNaN(element.Height))
                {
                    element.Height = 200;
                }
            };
            // A drop of a control on the page or into a container; the designer refreshes the
            // screen itself after an entity member's drop.
            designer.AddHandler(DropEvent, new DragEventHandler(Designer_Drop), true);
            // The board asks its screen to refresh after an entity member's drop.
            Messenger.Default.Register<BoardUtilities.ScreenRefreshingMessage>(this, m =>
                WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(m.ScreenId, m.DoNotInvalidateThisId), this));

            // The members of the default database's entities, each dropped as the report
            // configurator drops an entity member.
            var database = BoardContext.Current.CurrentScreen.DefaultDatabase;
            members.ItemsSource = BoardContext.Current.GetDataDictionary(database).Entities.Where(entity => !entity.IsTemporal)
                .SelectMany(entity => new EntityElementsList(entity, database, null).Elements.Select(element => new EntityMemberReportConfiguratorItem
                {
                    Name = entity.Name + " " + element.Description, DbName = database, EntityIdx = entity.Idx, MemberIdx = element.Idx,
                }))
                .ToList();
            DragOut(members, () => members.SelectedItem == null ? null : new DataObject(typeof(ReportConfiguratorDDContainer), new ReportConfiguratorDDContainer((ReportConfiguratorItem)members.SelectedItem)));
        }

        private static Button AddButton(Panel panel, string text, Action action)
        {
            var button = new Button { Content = text };
            button.Click += (sender, e) => action();
            panel.Children.Add(button);
            return button;
        }

        /// <summary>
        /// Starts a drag of the element's data once the mouse, pressed on the element, leaves it,
        /// as a toolbox does.
        /// </summary>
        private static void DragOut(FrameworkElement element, Func<DataObject> data)
        {
            element.PreviewMouseMove += (sender, e) =>
            {
                var dragged = e.LeftButton == MouseButtonState.Pressed && !new Rect(element.RenderSize).Contains(e.GetPosition(element)) ? data() : null;
                if (dragged != null)
                {
                    DragDrop.DoDragDrop(element, dragged, DragDropEffects.Copy);
                }
            };
        }

        /// <summary>
        /// A new control of the tool, as XAML data.
        /// </summary>
        private static DataObject ToolData(Type type)
        {
            var xaml = string.Format("<{0} xmlns=\"clr-namespace:{1};assembly={2}\" />", type.Name, type.Namespace, type.Assembly.GetName().Name);
            return new DataObject(DataFormats.Xaml, xaml);
        }

        /// <summary>
        /// Inserts a new control of the tool at the page's top left, then refreshes the screen.
        /// </summary>
        private void InsertControl(Type type)
        {
            designer.AddObject(ToolData(type));
            WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(designer.OwnerScreen.Guid), this);
        }

        /// <summary>
        /// The first refresh of a control dropped from the palette, as the screen's at load.
        /// </summary>
        private void Designer_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Xaml))
            {
                WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(designer.OwnerScreen.Guid), this);
            }
        }

        private void ApplyMask()
        {
            designer.OwnerScreen.ScreenTemplate = BoardContext.Current.CurrentCapsule.Templates.Keys.First();
            designer.ApplyScreenTemplate();
        }

        /// <summary>
        /// Shows the ribbon panels of the first selected control, set to configure every selected
        /// control.
        /// </summary>
        private void Designer_SelectionChanged(object sender, EventArgs e)
        {
            ribbon.Children.Clear();
            var selected = designer.GetSelectedElements().OfType<BoardBaseControl>().ToList();
            if (selected.Count == 0)
            {
                return;
            }
            foreach (var panel in selected[0].RibbonConfigurationControls)
            {
                panel.ReferenceObjs = selected.AsReadOnly();
                ribbon.Children.Add((UIElement)panel);
            }
        }

        private void CompileForWeb(object sender, RoutedEventArgs e)
        {
            webErrors.ItemsSource = WebCompiler.CompileScreen(BoardContext.Current.CurrentCapsule, BoardContext.Current.CurrentScreen);
        }

        private void Tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource == tabs)
            {
                var screen = tabs.SelectedItem == boardTab ? blackBoard.OwnerScreen : designer.OwnerScreen;
                BoardContext.Current.CurrentScreen = screen;
                Messenger.Default.Send(new UpdateTileConfiguratorMessage(screen.Guid, screen.ScreenName, screen.DefaultDatabase));
            }
        }

        /// <summary>
        /// The first refresh of the screen, then the wait for its layouts to be drawn.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            RefreshAndAwaitRendering(designer.OwnerScreen);
        }

        /// <summary>
        /// Refreshes the screen, then waits for the layouts of its designer to be drawn.
        /// </summary>
        private void RefreshAndAwaitRendering(Screen screen)
        {
            WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(screen.Guid), this);
            if (screen.PageDesigner == blackBoard)
            {
                blackBoard.InitializeChildrenForDesignerRenderedNotification();
            }
            else
            {
                designer.InitializeChildrenForDesignerRenderedNotification();
            }
        }

        /// <summary>
        /// Runs the selection of the screen, keeps the counts of active members it answers, hands
        /// the answer to the selectors, calendars and time bars, then runs the layouts again (but the one of the control that asked, if any).
        /// </summary>
        private void RefreshScreen(object sender, ExecutedRoutedEventArgs e)
        {
            var args = e.Parameter as ScreenEventArgs ?? new ScreenEventArgs(BoardContext.Current.CurrentScreen.Guid);
            var screen = BoardContext.Current.GetScreen(args.ScreenID) ?? BoardContext.Current.CurrentScreen;
            var database = string.IsNullOrEmpty(args.DatabaseName) ? screen.DefaultDatabase : args.DatabaseName;
            var response = BoardServerInterface.BoardServerInterface.ExecuteSelection(screen.GetFilters(database), database);
            screen.Filters.ActiveCountSelection = response.ClientFilters.ActiveCountSelection;
            screen.Filters.ActiveCountPages = response.ClientFilters.ActiveCountPages;
            foreach (var selector in screen.ScreenObjects.OfType<SelectorControl>())
            {
                selector.Refresh(response.ClientFilters, response.ServerFilters);
            }
            foreach (var calendar in screen.ScreenObjects.OfType<CalendarControl>())
            {
                calendar.Refresh(response.ClientFilters, response.ServerFilters);
            }
            foreach (var timeBar in screen.ScreenObjects.OfType<TimeBarControl>())
            {
                timeBar.Refresh(response.ClientFilters, response.ServerFilters);
            }
            BoardContext.Current.InvalidateLayouts(screen, args.ControlID, args.DatabaseName);
        }

        /// <summary>
        /// Shows the screen asked for, with the selections and pages it is handed, in its designer.
        /// </summary>
        private void GoToScreen(object sender, ExecutedRoutedEventArgs e)
        {
            var parameter = (GotoScreenParameter)e.Parameter;
            var screen = BoardContext.Current.CurrentCapsule.Screens[parameter.Screen];
            if (parameter.PropagateSelect)
            {
                screen.Filters.Selections = parameter.Selections;
            }
            if (parameter.PropagatePagers)
            {
                screen.Filters.Pages = parameter.Pagers;
            }
            tabs.SelectedItem = screen.PageDesigner == blackBoard ? boardTab : designTab;
            RefreshAndAwaitRendering(screen);
        }

        private void ShowNotification(object sender, ExecutedRoutedEventArgs e)
        {
            notification.Text = ((Notification)e.Parameter).Message;
        }

        private void ConfigureSiteMap(object sender, ExecutedRoutedEventArgs e)
        {
            Program.FillSiteMap(BoardContext.Current.CurrentCapsule);
        }

        private void DesignMode(object sender, ExecutedRoutedEventArgs e)
        {
            BoardContext.Current.IsDesignMode = !BoardContext.Current.IsDesignMode;
        }
    }
}
