using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardToolbox;
using BoardToolbox.Controls;
using BoardToolbox.Controls.DXGrid;
using DravaBex.Controls;

namespace BoardToolboxHost
{
    /// <summary>
    /// The workspace: the screen designer with its palette, commands and ribbon panels, the
    /// blackboard, the compile results, and the handlers of the workspace commands.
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
        /// Creates the window, its palette and the buttons that call the designer.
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
                        AddButton(palette, tool.ToolName, () => InsertControl(type));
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
        }

        private static void AddButton(Panel panel, string text, Action action)
        {
            var button = new Button { Content = text };
            button.Click += (sender, e) => action();
            panel.Children.Add(button);
        }

        /// <summary>
        /// Inserts a new control as a drop from the palette does: as XAML data.
        /// </summary>
        private void InsertControl(Type type)
        {
            var xaml = string.Format("<{0} xmlns=\"clr-namespace:{1};assembly={2}\" />", type.Name, type.Namespace, type.Assembly.GetName().Name);
            designer.AddObject(new DataObject(DataFormats.Xaml, xaml));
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
                BoardContext.Current.CurrentScreen = tabs.SelectedItem == boardTab ? blackBoard.OwnerScreen : designer.OwnerScreen;
            }
        }

        /// <summary>
        /// The first refresh of the screen, then the wait for its layouts to be drawn.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(designer.OwnerScreen.Guid), this);
            designer.InitializeChildrenForDesignerRenderedNotification();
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
            WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(screen.Guid), this);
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
