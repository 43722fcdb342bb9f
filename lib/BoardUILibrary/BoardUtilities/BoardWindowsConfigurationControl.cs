using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardUtilities
{
    /// <summary>
    /// Base of the pages of the control configuration window. The window hands the controls to
    /// configure over through <see cref="ReferenceObjs"/> and files the page under
    /// <see cref="GroupName"/>; the page reads the settings of those controls again when they change,
    /// by listening to its own "ReferenceObjs" notification.
    /// </summary>
    public class BoardWindowsConfigurationControl : UserControl, IConfigurationControl, INotifyPropertyChanged, IDisposable
    {
        private static readonly ReadOnlyCollection<BoardBaseControl> NoControls =
            new ReadOnlyCollection<BoardBaseControl>(new BoardBaseControl[0]);

        private ReadOnlyCollection<BoardBaseControl> m_ReferenceObjs = NoControls;
        private string m_GroupName = string.Empty;

        /// <summary>
        /// Raised when a property of the page changes; "ReferenceObjs" when the controls change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The controls the page configures; empty, never null, when there are none.
        /// </summary>
        public ReadOnlyCollection<BoardBaseControl> ReferenceObjs
        {
            get { return m_ReferenceObjs; }
            set
            {
                m_ReferenceObjs = value ?? NoControls;
                NotifyPropertyChanged("ReferenceObjs");
            }
        }

        /// <summary>
        /// The title of the group under which the configuration window lists the page.
        /// </summary>
        public string GroupName
        {
            get { return m_GroupName; }
            set
            {
                m_GroupName = value ?? string.Empty;
                NotifyPropertyChanged("GroupName");
            }
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the given property.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Lets go of the configured controls and of the command bindings.
        /// </summary>
        public virtual void Dispose()
        {
            m_ReferenceObjs = NoControls;
            CommandBindings.Clear();
            DataContext = null;
        }
    }
}
