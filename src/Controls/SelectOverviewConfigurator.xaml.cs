/*
 * Edits the database and entity chosen by the SelectOverviewControls in ReferenceObjs. The
 * database is read and written as a value common to the selection through
 * ConfigurationControlUtilities, and choosing one clears the entity. The entity list comes from
 * that database's data dictionary. Setting an entity writes its index into each control, refreshes
 * the control and queues a ConfigSettingChangedCI on its page designer's command stack.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for SelectOverviewConfigurator.xaml
    /// </summary>
    public partial class SelectOverviewConfigurator
    {
        public bool IsDbEnabled
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0) return false;
                // Only the first reference object's screen is looked up. The database can be
                // chosen only when that screen is not synchronized.
                var screenInformation = BoardContext.Current.GetScreen(ReferenceObjs[0].OwnerScreen);
                return (screenInformation.IsSynchronized == false);
            }
        }

        public string SelectedDb
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0) return null;
                return ConfigurationControlUtilities.GetCommonValue("SelectedDatabase", this) as string;
            }
            set
            {
                ConfigurationControlUtilities.SetCommonValue("SelectedDatabase", value, this);
                if (ReferenceObjs != null && ReferenceObjs.Count != 0)
                {
                    foreach (SelectOverviewControl selectOverviewControl in ReferenceObjs.OfType<SelectOverviewControl>())
                        if (selectOverviewControl.SelectOverviewConfigurationProperties.SelectedDatabase != value)
                            selectOverviewControl.SelectOverviewConfigurationProperties.SelectedEntity = null;
                }
                // Going through the SelectedEntity setter writes -1 into each control and queues
                // the change, so a new database never keeps an entity from the old one.
                SelectedEntity = null;
                NotifyPropertyChanged("SelectedDb");
            }
        }

        public ReadOnlyCollection<BoardSharedStructures.Entity> Entities
        {
            get
            {
                // Returns null when no database is chosen or the name is not among the available
                // databases, so GetDataDictionary only receives a listed name.
                if (string.IsNullOrEmpty(SelectedDb) || !BoardContext.Current.AvailableDatabases.Contains(SelectedDb))
                    return null;
                return BoardContext.Current.GetDataDictionary(SelectedDb).Entities_Normal__UserView;
            }
        }

        public bool IsEntityEnabled
        {
            get
            {
                // An entity can be picked only when exactly one object is selected.
                return ReferenceObjs != null && ReferenceObjs.Count == 1;
            }
        }

        public BoardSharedStructures.Entity SelectedEntity
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0)
                    return null;
                return ConfigurationControlUtilities.GetCommonValue("SelectedEntity", this) as BoardSharedStructures.Entity;
            }
            set
            {
                if (ReferenceObjs != null && ReferenceObjs.Count != 0)
                {
                    foreach (SelectOverviewControl selectOverviewControl in ReferenceObjs.OfType<SelectOverviewControl>())
                    {
                        int index = selectOverviewControl.SelectOverviewConfigurationProperties.SelectedEntityIdx;
                        // An index of -1 means no entity. When the control already holds the
                        // requested entity, or holds none and null is set, the setter returns at
                        // once without refreshing or queuing anything.
                        if (value == null && index == -1)
                            return;
                        if (value != null && value.Idx == index)
                            return;
                        selectOverviewControl.SelectOverviewConfigurationProperties.SelectedEntityIdx = value == null ? -1 : value.Idx;

                        selectOverviewControl.NotifyPropertyChanged("MemberListControl");
                        selectOverviewControl.NotifyPropertyChanged("IsEntityResetButtonEnabled");

                        // PageDesigner is looked up by reflection on the control's runtime type.
                        // Nothing is queued when no designer is attached.
                        var pageDesigner = (IBoardPageDesigner)selectOverviewControl.GetType().GetProperty("PageDesigner").GetValue(selectOverviewControl, null);
                        if (pageDesigner != null)
                        {
                            // The queued item carries the whole ReferenceObjs collection and the
                            // new entity, and it is enqueued once for each control in the loop.
                            pageDesigner.CmdStack.Enqueue(
                                new ConfigSettingChangedCI(
                                    pageDesigner.CmdStack,
                                    ReferenceObjs,
                                    "SelectedEntity",
                                    value
                                )
                            );
                        }
                    }
                }
            }
        }

        public SelectOverviewConfigurator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A new database changes the entity list, so both the list and the selected entity are
        /// read again.
        /// </summary>
        private void ComboBoxDb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NotifyPropertyChanged("Entities");
            NotifyPropertyChanged("SelectedEntity");
        }

        /// <summary>
        /// Re-announces every property after the base class has handled the new selection, so the
        /// bindings read from the new objects.
        /// </summary>
        public override void ReferenceObjsIsChanged()
        {
            base.ReferenceObjsIsChanged();

            NotifyPropertyChanged("IsDbEnabled");
            NotifyPropertyChanged("SelectedDb");
            NotifyPropertyChanged("IsEntityEnabled");
            NotifyPropertyChanged("Entities");
            NotifyPropertyChanged("SelectedEntity");
        }
    }
}
