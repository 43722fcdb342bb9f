using System;
using System.Windows.Input;

namespace BoardClientLibrary
{
    /// <summary>
    /// The routed commands that the workspace (the main window of the client) handles. Controls
    /// raise them with <c>Execute(parameter, target)</c>; the workspace binds them.
    /// </summary>
    public static class WorkspaceCommands
    {
        private static readonly RoutedCommand s_RefreshScreen = new RoutedCommand("RefreshScreen", typeof(WorkspaceCommands));
        private static readonly RoutedCommand s_ShowNotification = new RoutedCommand("ShowNotification", typeof(WorkspaceCommands));
        private static readonly RoutedCommand s_DesignMode = new RoutedCommand("DesignMode", typeof(WorkspaceCommands));
        private static readonly RoutedCommand s_GoToScreen = new RoutedCommand("GoToScreen", typeof(WorkspaceCommands));
        private static readonly RoutedCommand s_GoToScreenSelf = new RoutedCommand("GoToScreenSelf", typeof(WorkspaceCommands));
        private static readonly RoutedCommand s_ConfigureSiteMap = new RoutedCommand("ConfigureSiteMap", typeof(WorkspaceCommands));

        /// <summary>
        /// The folder of the workspace icons; the "16/" and "32/" subfolders hold the two sizes.
        /// </summary>
        public static string IconsBaseDir
        {
            get { return "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/"; }
        }

        /// <summary>
        /// Refreshes a screen; the parameter is the screen's ScreenEventArgs.
        /// </summary>
        public static RoutedCommand RefreshScreen
        {
            get { return s_RefreshScreen; }
        }

        /// <summary>
        /// Shows a <see cref="Notification"/> in the workspace.
        /// </summary>
        public static RoutedCommand ShowNotification
        {
            get { return s_ShowNotification; }
        }

        /// <summary>
        /// Switches between design mode and play mode.
        /// </summary>
        public static RoutedCommand DesignMode
        {
            get { return s_DesignMode; }
        }

        /// <summary>
        /// Opens a screen in a new tab.
        /// </summary>
        public static RoutedCommand GoToScreen
        {
            get { return s_GoToScreen; }
        }

        /// <summary>
        /// Opens a screen in the tab of the screen that asks for it.
        /// </summary>
        public static RoutedCommand GoToScreenSelf
        {
            get { return s_GoToScreenSelf; }
        }

        /// <summary>
        /// Opens the site map configuration of the current capsule.
        /// </summary>
        public static RoutedCommand ConfigureSiteMap
        {
            get { return s_ConfigureSiteMap; }
        }
    }
}
