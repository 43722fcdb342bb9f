using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardToolbox;
using BoardToolbox.Controls;
using BoardUILibrary;
using BoardUtilities;

namespace BoardToolboxHost
{
    /// <summary>
    /// Does the client program's part: registers the services, opens a capsule of two screens and
    /// a mask, gives each screen its designer and shows the main window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // App.config names the data file by a path relative to the program's folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var application = new Application();
            ServiceLocator.DialogService = new DefaultDialogService();

            var sales = new Screen { ScreenName = "Sales", DefaultDatabase = "Sales" };
            var board = new Screen { ScreenName = "Board", DefaultDatabase = "Sales" };
            var mask = new Screen { ScreenName = "Mask", DefaultDatabase = "Sales", ScreenType = ScreenType.Template };
            // A mobile capsule, so that the mobile compiler compiles its screens.
            var capsule = new Capsule { Name = "Example", IsMobile = true };
            foreach (var screen in new[] { sales, board })
            {
                capsule.ScreenList[screen.Guid] = screen.ScreenName;
                capsule.Screens[screen.Guid] = screen;
            }
            capsule.ScreenTemplateList[mask.Guid] = mask.ScreenName;
            capsule.Templates[mask.Guid] = mask;
            FillSiteMap(capsule);

            BoardContext.Current.CurrentCapsule = capsule;
            BoardContext.Current.CurrentScreen = sales;
            BoardContext.Current.IsDesignMode = true;
            // A designing client checks layouts for performance problems.
            BoardContext.Current.CheckChanges = true;

            // The mask holds the menu of the capsule, shown on the screens that use the mask.
            var maskDesigner = new CoordinatesPageDesigner { OwnerScreen = mask };
            var menu = new NavigationControl();
            InkCanvas.SetLeft(menu, 0);
            InkCanvas.SetTop(menu, 0);
            maskDesigner.Children.Add(menu);
            mask.PageDesigner = maskDesigner;

            var window = new MainWindow();
            BoardContext.Current.MainWindow = window;
            sales.PageDesigner = window.designer;
            window.designer.OwnerScreen = sales;
            board.PageDesigner = window.blackBoard;
            window.blackBoard.OwnerScreen = board;
            application.Run(window);
        }

        /// <summary>
        /// Makes the site map of the capsule: one folder with a node for each screen.
        /// </summary>
        internal static void FillSiteMap(Capsule capsule)
        {
            var root = new SiteMapFolder(capsule.Name) { ID = capsule.Name };
            foreach (var screen in capsule.Screens.Values)
            {
                root.AddContainer(new SiteMapNode(screen.ScreenName) { ID = screen.Guid.ToString(), NodeType = NodeType.SiteMapScreen });
            }
            capsule.SiteMapDefinition.Root = root;
        }
    }
}
