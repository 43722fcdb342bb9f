using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Hands out the services of the client. The program registers its own implementations by
    /// setting the properties; the server, message box and background worker services have a
    /// default of this library when none is registered.
    /// </summary>
    public static class ServiceLocator
    {
        private static IBoardServerService s_BoardServerService;
        private static IMessageBoxService s_MessageBoxService;
        private static IBackgroundWorkerService s_BackgroundWorkerService;

        /// <summary>
        /// Gets or sets the service that talks to the BI server.
        /// </summary>
        public static IBoardServerService BoardServerService
        {
            get { return s_BoardServerService ?? (s_BoardServerService = new BoardServerService()); }
            set { s_BoardServerService = value; }
        }

        /// <summary>
        /// Gets or sets the service that shows message boxes.
        /// </summary>
        public static IMessageBoxService MessageBoxService
        {
            get { return s_MessageBoxService ?? (s_MessageBoxService = new MessageBoxService()); }
            set { s_MessageBoxService = value; }
        }

        /// <summary>
        /// Gets or sets the service that opens the client dialogs. The program registers it; it is
        /// null until then.
        /// </summary>
        public static IDialogService DialogService { get; set; }

        /// <summary>
        /// Gets or sets the service that runs work in the background.
        /// </summary>
        public static IBackgroundWorkerService BackgroundWorkerService
        {
            get { return s_BackgroundWorkerService ?? (s_BackgroundWorkerService = new BackgroundWorkerService()); }
            set { s_BackgroundWorkerService = value; }
        }
    }
}
