using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardUtilities
{
    /// <summary>
    /// Base of the ribbon panels and of the configuration window's pages that change the settings
    /// of toolbox controls: it holds the controls to configure, handed over through
    /// <see cref="ReferenceObjs"/>, and tells the bindings when they or another property change.
    /// </summary>
    public abstract class ConfigurationControlBase : UserControl, IConfigurationControl, INotifyPropertyChanged, IDisposable
    {
        private static readonly ReadOnlyCollection<BoardBaseControl> NoControls =
            new ReadOnlyCollection<BoardBaseControl>(new BoardBaseControl[0]);

        private ReadOnlyCollection<BoardBaseControl> m_ReferenceObjs = NoControls;

        /// <summary>
        /// Raised when a property changes; "ReferenceObjs" when the configured controls change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The controls to configure; empty, never null, when there are none. Setting it raises
        /// "ReferenceObjs", then calls <see cref="OnReferenceObjsChanged"/>.
        /// </summary>
        public ReadOnlyCollection<BoardBaseControl> ReferenceObjs
        {
            get { return m_ReferenceObjs; }
            set
            {
                m_ReferenceObjs = value ?? NoControls;
                NotifyPropertyChanged("ReferenceObjs");
                OnReferenceObjsChanged();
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

        /// <summary>
        /// Called after the configured controls have been set; the base does nothing more.
        /// </summary>
        protected virtual void OnReferenceObjsChanged()
        {
        }
    }
}
