using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using BoardSharedStructures;

namespace BoardUILibrary
{
    /// <summary>
    /// One entry of a navigation menu, made from an entry of the capsule's site map: a folder,
    /// which holds other entries, or a node, which opens a screen or a capsule. Running
    /// <see cref="Command"/> hands the identifier of the entry to the executer given for its kind.
    /// An entry made without a site map entry groups other entries under a name.
    /// </summary>
    public class SimpleMenuItem : INotifyPropertyChanged, IDisposable
    {
        private readonly ObservableCollection<SimpleMenuItem> m_Children = new ObservableCollection<SimpleMenuItem>();
        private SiteMapContainer m_Model;
        private IActionExecuter m_Executer;
        private string m_Name;
        private Brush m_Icon;
        private MenuItemConfigurations m_ItemConfigurations;
        private bool m_IsSelected;
        private ICommand m_Command;

        /// <summary>
        /// Raised when a property of the entry changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates an entry that groups other entries.
        /// </summary>
        public SimpleMenuItem()
        {
        }

        /// <summary>
        /// Creates the entry of a site map entry.
        /// </summary>
        /// <param name="model">The site map entry.</param>
        /// <param name="containerConf">How the entry looks when it is a folder.</param>
        /// <param name="childConf">How the entry looks when it is a node.</param>
        public SimpleMenuItem(SiteMapContainer model, MenuItemConfigurations containerConf, MenuItemConfigurations childConf)
            : this(model, containerConf, childConf, null, null)
        {
        }

        /// <summary>
        /// Creates the entry of a site map entry.
        /// </summary>
        /// <param name="model">The site map entry.</param>
        /// <param name="containerConf">How the entry looks when it is a folder.</param>
        /// <param name="childConf">How the entry looks when it is a node.</param>
        /// <param name="executer">What a node does when it is clicked.</param>
        /// <param name="containerExecuter">What a folder does when it is clicked; null for nothing.</param>
        public SimpleMenuItem(SiteMapContainer model, MenuItemConfigurations containerConf, MenuItemConfigurations childConf,
            IActionExecuter executer, IActionExecuter containerExecuter)
        {
            m_Model = model;
            bool isFolder = model is SiteMapFolder;
            m_ItemConfigurations = isFolder ? containerConf : childConf;
            m_Executer = isFolder ? containerExecuter : executer;
            if (model != null)
            {
                m_Name = model.Name;
                m_Icon = model.Icon;
            }
        }

        /// <summary>
        /// The entries under this one.
        /// </summary>
        public Collection<SimpleMenuItem> Children
        {
            get { return m_Children; }
        }

        /// <summary>
        /// The site map entry; null for a grouping entry.
        /// </summary>
        public SiteMapContainer Model
        {
            get { return m_Model; }
        }

        /// <summary>
        /// The identifier of the site map entry (a screen identifier, a capsule path, a folder key);
        /// null for a grouping entry.
        /// </summary>
        public string Id
        {
            get { return m_Model == null ? null : m_Model.ID; }
        }

        /// <summary>
        /// What kind of entry this is: a folder (container), a node (FIRSTLEVEL, which a menu may
        /// gather under a group), or a grouping entry (Folder).
        /// </summary>
        public NavigationType NavigationType
        {
            get
            {
                if (m_Model is SiteMapFolder)
                    return NavigationType.container;
                if (m_Model == null)
                    return NavigationType.Folder;
                return NavigationType.FIRSTLEVEL;
            }
        }

        /// <summary>
        /// The name shown.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The icon shown; null for none.
        /// </summary>
        public Brush Icon
        {
            get { return m_Icon; }
            set
            {
                m_Icon = value;
                NotifyPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// How the entry looks (font, colours, icon size).
        /// </summary>
        public MenuItemConfigurations ItemConfigurations
        {
            get { return m_ItemConfigurations; }
            set
            {
                m_ItemConfigurations = value;
                NotifyPropertyChanged("ItemConfigurations");
            }
        }

        /// <summary>
        /// Whether the entry is the one open now.
        /// </summary>
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                m_IsSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Runs the entry: hands its identifier to its executer. It cannot run without an
        /// executer.
        /// </summary>
        public ICommand Command
        {
            get { return m_Command ?? (m_Command = new ExecuteCommand(this)); }
        }

        /// <summary>
        /// Lets go of the entries under this one, of the site map entry and of the executer.
        /// </summary>
        public void Dispose()
        {
            foreach (var child in m_Children)
                child.Dispose();
            m_Children.Clear();
            m_Model = null;
            m_Executer = null;
            PropertyChanged = null;
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The command that runs an entry.
        /// </summary>
        private class ExecuteCommand : ICommand
        {
            private readonly SimpleMenuItem m_Item;

            public ExecuteCommand(SimpleMenuItem item)
            {
                m_Item = item;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter)
            {
                return m_Item.m_Executer != null && m_Item.Id != null;
            }

            public void Execute(object parameter)
            {
                if (CanExecute(parameter))
                    m_Item.m_Executer.Execute(m_Item.Id);
            }
        }
    }
}
