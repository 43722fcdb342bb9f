using System.Collections.ObjectModel;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace BoardUtilities
{
    /// <summary>
    /// Base of the panels that the ribbon shows, one group each, to change the settings of the
    /// selected toolbox controls. The ribbon hands the selection over through
    /// <see cref="ReferenceObjs"/>; the panel reads the settings of those controls again whenever the
    /// selection changes.
    /// </summary>
    public class BoardRibbonConfigurationControl : ConfigurationControlBase
    {
        private readonly Collection<GroupVariant> m_Variants = new Collection<GroupVariant>();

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
        /// Tells <see cref="ReferenceObjsIsChanged"/> that the selection has changed.
        /// </summary>
        protected override void OnReferenceObjsChanged()
        {
            ReferenceObjsIsChanged();
        }
    }
}
