using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardUtilities
{
    /// <summary>
    /// Base of the panels that the ribbon shows, one group each, to change the settings of the
    /// selected toolbox controls. The ribbon hands the selection over through
    /// <see cref="ReferenceObjs"/>; the panel reads the settings of those controls again whenever the
    /// selection changes.
    /// </summary>
    public class BoardRibbonConfigurationControl : UserControl, IConfigurationControl, INotifyPropertyChanged, IDisposable
    {
        private static readonly ReadOnlyCollection<BoardBaseControl> NoControls =
            new ReadOnlyCollection<BoardBaseControl>(new BoardBaseControl[0]);

        private ReadOnlyCollection<BoardBaseControl> m_ReferenceObjs = NoControls;
        private readonly Collection<GroupVariant> m_Variants = new Collection<GroupVariant>();

        /// <summary>
        /// Raised when a property of the panel changes; "ReferenceObjs" when the selection changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The controls the panel configures; empty, never null, when nothing is selected.
        /// Setting it tells the bindings and <see cref="ReferenceObjsIsChanged"/> that the settings
        /// must be read again.
        /// </summary>
        public ReadOnlyCollection<BoardBaseControl> ReferenceObjs
        {
            get { return m_ReferenceObjs; }
            set
            {
                m_ReferenceObjs = value ?? NoControls;
                NotifyPropertyChanged("ReferenceObjs");
                ReferenceObjsIsChanged();
            }
        }

        /// <summary>
        /// The layouts the ribbon may give the group that holds this panel when space runs short.
        /// </summary>
        public Collection<GroupVariant> Variants
        {
            get { return m_Variants; }
        }

        /// <summary>
        /// Called after the selection has changed. The base asks the commands to query their
        /// state again, so the ribbon shows the values of the new selection.
        /// </summary>
        public virtual void ReferenceObjsIsChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// A can-execute handler for commands that are always available.
        /// </summary>
        protected void CanAlwaysExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// An execute handler for commands whose work is done by the ribbon control itself (a
        /// popup that opens, for example), so that running them does nothing more.
        /// </summary>
        protected void DoNothing(object sender, ExecutedRoutedEventArgs e)
        {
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
