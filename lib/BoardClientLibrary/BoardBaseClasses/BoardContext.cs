using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using BoardServer;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using GalaSoft.MvvmLight.Messaging;
using ViewModelUtils;

namespace BoardBaseClasses
{
    /// <summary>
    /// The state of the running client that every control reads: design or play mode, the
    /// capsule and screen in use, the databases of the server and their dictionaries, the
    /// permissions of the user, and the main window. The program sets what it knows; the server
    /// parts are asked to the server.
    /// </summary>
    public class BoardContext : INotifyPropertyChanged, IBoardContext
    {
        private static readonly BoardContext s_Current = new BoardContext();

        private Capsule m_CurrentCapsule;
        private Screen m_CurrentScreen;
        private int m_RunningDataEntries;
        private Window m_MainWindow;
        private Dispatcher m_UIDispatcher;
        private readonly Dictionary<Guid, Screen> m_Screens = new Dictionary<Guid, Screen>();
        private readonly Dictionary<string, Tuple<int, DataDictionary>> m_Dictionaries = new Dictionary<string, Tuple<int, DataDictionary>>(StringComparer.OrdinalIgnoreCase);

        private BoardContext()
        {
            IsConnected = true;
        }

        /// <summary>
        /// Raised when a property of the context changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the context of this client.
        /// </summary>
        public static BoardContext Current
        {
            get { return s_Current; }
        }

        /// <summary>
        /// Lets the dispatcher of the calling thread process what is queued (layout, rendering,
        /// input) before going on.
        /// </summary>
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Gets or sets whether the client is in design mode (screens are edited) rather than in
        /// play mode. A change is notified and sent as an <see cref="IsDesignModeMessage"/>. The
        /// flag itself is <see cref="EditModeState.Current"/>, which the editing commands follow.
        /// </summary>
        public bool IsDesignMode
        {
            get { return EditModeState.Current.IsDesignMode; }
            set
            {
                if (EditModeState.Current.IsDesignMode == value)
                {
                    return;
                }
                EditModeState.Current.IsDesignMode = value;
                LocalizationManager.IsDesignMode = value;
                NotifyPropertyChanged("IsDesignMode");
                Messenger.Default.Send(new IsDesignModeMessage());
            }
        }

        /// <summary>
        /// Gets or sets the capsule open in the client (null when none). A change is notified
        /// and sent as a <see cref="CurrentCapsuleMessage"/>.
        /// </summary>
        public Capsule CurrentCapsule
        {
            get { return m_CurrentCapsule; }
            set
            {
                if (ReferenceEquals(m_CurrentCapsule, value))
                {
                    return;
                }
                m_CurrentCapsule = value;
                m_Screens.Clear();
                if (m_CurrentScreen != null)
                {
                    m_Screens[m_CurrentScreen.Guid] = m_CurrentScreen;
                }
                NotifyPropertyChanged("CurrentCapsule");
                Messenger.Default.Send(new CurrentCapsuleMessage());
            }
        }

        /// <summary>
        /// Gets or sets the screen shown in the client. A screen set here stays known (to
        /// <see cref="GetScreen"/>) until the capsule changes.
        /// </summary>
        public Screen CurrentScreen
        {
            get { return m_CurrentScreen; }
            set
            {
                if (ReferenceEquals(m_CurrentScreen, value))
                {
                    return;
                }
                m_CurrentScreen = value;
                if (value != null)
                {
                    m_Screens[value.Guid] = value;
                }
                NotifyPropertyChanged("CurrentScreen");
            }
        }

        /// <summary>
        /// Gets the names of the databases of the server.
        /// </summary>
        public List<string> AvailableDatabases
        {
            get { return InProcessServer.Current.DatabaseNames; }
        }

        /// <summary>
        /// Gets or sets the number of data entries being saved. A change is notified and sent,
        /// for the current screen, as a <see cref="DataEntryMessage"/>.
        /// </summary>
        public int RunningDataEntries
        {
            get { return m_RunningDataEntries; }
            set
            {
                m_RunningDataEntries = value;
                NotifyPropertyChanged("RunningDataEntries");
                Messenger.Default.Send(new DataEntryMessage(m_CurrentScreen == null ? Guid.Empty : m_CurrentScreen.Guid, value));
            }
        }

        /// <summary>
        /// Gets or sets the main window of the client (by default the application's).
        /// </summary>
        public Window MainWindow
        {
            get { return m_MainWindow ?? (Application.Current == null ? null : Application.Current.MainWindow); }
            set { m_MainWindow = value; }
        }

        /// <summary>
        /// Gets or sets the dispatcher of the user interface thread (by default the
        /// application's, or the one of the thread that first asks).
        /// </summary>
        public Dispatcher UIDispatcher
        {
            get
            {
                if (m_UIDispatcher != null)
                {
                    return m_UIDispatcher;
                }
                return Application.Current != null ? Application.Current.Dispatcher : (m_UIDispatcher = Dispatcher.CurrentDispatcher);
            }
            set { m_UIDispatcher = value; }
        }

        /// <summary>
        /// Gets or sets whether this client runs as the proxy service (no user interface).
        /// </summary>
        public bool IsProxyService { get; set; }

        /// <summary>
        /// Gets or sets whether this client runs inside the server.
        /// </summary>
        public bool IsServer { get; set; }

        /// <summary>
        /// Gets or sets whether this client runs for the web.
        /// </summary>
        public bool IsWebEnvironment { get; set; }

        /// <summary>
        /// Gets or sets whether the client is connected to the server.
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Gets or sets whether the point-and-click write-back (Nexel) is enabled.
        /// </summary>
        public bool NexelEnabled { get; set; }

        /// <summary>
        /// Gets or sets whether the user's profile forbids changing layouts.
        /// </summary>
        public bool DenyLayout { get; set; }

        /// <summary>
        /// Gets or sets whether the user's profile forbids exporting and printing.
        /// </summary>
        public bool DenyExportAndPrint { get; set; }

        /// <summary>
        /// Gets or sets whether layouts are checked for performance problems.
        /// </summary>
        public bool CheckChanges { get; set; }

        /// <summary>
        /// Gets or sets the formatting copied from a control, to paste on another.
        /// </summary>
        public ControlConfigurationProperties CopiedFormattingSettings { get; set; }

        /// <summary>
        /// Gets or sets the server host the client is connected to.
        /// </summary>
        public HostDescription SelectedHost { get; set; }

        /// <summary>
        /// Gets or sets the id of the layout open in the point-and-click designer, if any.
        /// </summary>
        public Guid? CurrentLayoutOnNexelDesigner { get; set; }

        /// <summary>
        /// Gets or sets the customized toolbox (serialized), or null for the default toolbox.
        /// </summary>
        public string ToolboxCustomization { get; set; }

        /// <summary>
        /// Returns whether a screen with the given id is known (it was shown since the capsule was
        /// opened).
        /// </summary>
        public bool DoesTheScreenExist(Guid screenId)
        {
            return m_Screens.ContainsKey(screenId);
        }

        /// <summary>
        /// Returns the screen with the given id, or null when it is not known.
        /// </summary>
        public Screen GetScreen(Guid screenId)
        {
            Screen screen;
            return m_Screens.TryGetValue(screenId, out screen) ? screen : null;
        }

        /// <summary>
        /// Makes the layouts of a screen run again, except the one of the given control, and only
        /// those of the given database when one is named.
        /// </summary>
        public void InvalidateLayouts(Guid screenId, Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb = null)
        {
            InvalidateLayouts(GetScreen(screenId), doNotInvalidateThisLayout, invalidateOnlyThisDb);
        }

        /// <summary>
        /// Makes the layouts of a screen run again, except the one of the given control, and only
        /// those of the given database when one is named.
        /// </summary>
        public void InvalidateLayouts(Screen screen, Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            if (screen == null || screen.PageDesigner == null)
            {
                return;
            }
            screen.PageDesigner.PreviewLayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb);
            screen.PageDesigner.LayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb);
        }

        /// <summary>
        /// Returns the data dictionary (entities and cubes) of a database of the server, or null
        /// when the server has no such database. The copy is kept until the server's dictionary
        /// changes.
        /// </summary>
        /// <param name="databaseName">The name of the database.</param>
        public DataDictionary GetDataDictionary(string databaseName)
        {
            if (string.IsNullOrEmpty(databaseName) || !AvailableDatabases.Contains(databaseName, StringComparer.OrdinalIgnoreCase))
            {
                return null;
            }
            lock (m_Dictionaries)
            {
                Tuple<int, DataDictionary> cached;
                var version = InProcessServer.Current.Execute(databaseName, db => db.Version);
                if (!m_Dictionaries.TryGetValue(databaseName, out cached) || cached.Item1 != version)
                {
                    cached = InProcessServer.Current.Execute(databaseName, db => Tuple.Create(db.Version, BoardServerInterface.ServerTranslation.ToDataDictionary(db)));
                    m_Dictionaries[databaseName] = cached;
                }
                return cached.Item2;
            }
        }

        /// <summary>
        /// Returns what the user may do on a database: read only when the server's database
        /// refuses writes, read and write otherwise; nothing when the server has no such
        /// database.
        /// </summary>
        public DbSecuritySettings GetDbSecuritySettings(string databaseName)
        {
            if (string.IsNullOrEmpty(databaseName) || !AvailableDatabases.Contains(databaseName, StringComparer.OrdinalIgnoreCase))
            {
                return new DbSecuritySettings(BoardSharedStructures.Security.DatabaseAccessMode.None);
            }
            var readOnly = InProcessServer.Current.Execute(databaseName, db => db.ReadOnly);
            return new DbSecuritySettings(readOnly ? BoardSharedStructures.Security.DatabaseAccessMode.ReadOnly : BoardSharedStructures.Security.DatabaseAccessMode.ReadWrite);
        }

        /// <summary>
        /// Returns the server host the client is connected to.
        /// </summary>
        public HostDescription GetCurrentHostDescription()
        {
            return SelectedHost;
        }

        /// <summary>
        /// Returns the top-left corner of the main window on the screen.
        /// </summary>
        public Point GetMainWindowPosition()
        {
            var window = MainWindow;
            if (window == null || window.WindowState == WindowState.Maximized)
            {
                return new Point(0, 0);
            }
            return new Point(window.Left, window.Top);
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
