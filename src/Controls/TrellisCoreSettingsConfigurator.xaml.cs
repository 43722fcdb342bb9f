/*
 * Backs the ribbon panel that edits the data source and grid size of the selected trellis
 * controls, which are held in ReferenceObjs. Database and entity values are read through
 * ConfigurationControlUtilities as the common value across those controls. The database is written
 * through SetCommonValue. The entity is written one control at a time, with a
 * ConfigSettingChangedCI enqueued on each control's page designer CmdStack. Changing the database
 * clears the entity, and the combo box handler and ReferenceObjsIsChanged raise notifications so
 * that bindings re-read Entities and SelectedEntity.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardToolbox.Controls
{
    public partial class TrellisCoreSettingsConfigurator : BoardRibbonConfigurationControl
    {
        #region Helper Properties


        public bool IsDbEnabled
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0)
                {
                    return false;
                }
                // Only the first reference object's owner screen is checked. A synchronized screen
                // disables database choice, which matches the properties getter that forces the
                // screen default on such screens.
                return !(BoardContext.Current.GetScreen(ReferenceObjs[0].OwnerScreen).IsSynchronized);
            }
        }

        public string SelectedDb
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0)
                {
                    return null;
                }
                // If the common value is not a string, the as cast turns it into null.
                object selectedDatabase = ConfigurationControlUtilities.GetCommonValue(
                    "SelectedDatabase", this);
                return selectedDatabase as string;
            }
            set
            {
                ConfigurationControlUtilities.SetCommonValue("SelectedDatabase", value, this);
                // The old entity is tied to the old database, so this goes through the
                // SelectedEntity setter, which resets every changed trellis control to index -1.
                SelectedEntity = null;
                NotifyPropertyChanged("SelectedDb");
            }
        }

        public ReadOnlyCollection<Entity> Entities
        {
            get
            {
                // Returning null leaves the list empty when no database or an unknown one is
                // selected. The list offered is Entities_Normal__UserView, not the full Entities
                // dictionary.
                if (string.IsNullOrEmpty(SelectedDb) ||
                    BoardContext.Current.AvailableDatabases.Contains(SelectedDb) == false)
                {
                    return null;
                }
                return BoardContext.Current.GetDataDictionary(SelectedDb).Entities_Normal__UserView;
            }
        }

        public bool IsEntityEnabled
        {
            get
            {
                // Always true, so entity choice is never disabled, unlike IsDbEnabled.
                return true;
            }
        }

        public Entity SelectedEntity
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0)
                {
                    return null;
                }
                // A common value that is not an Entity becomes null through the as cast, the same
                // as having no common value.
                Entity entity = ConfigurationControlUtilities.GetCommonValue(
                    "SelectedEntity", this) as Entity;
                if (entity == null)
                {
                    return null;
                }
                else
                {
                    return entity;
                }
            }
            set
            {
                // if selected new Entity
                if (ReferenceObjs == null || ReferenceObjs.Count == 0)
                {
                    return;
                }
                // A control that already shows the chosen entity is skipped, and the loop goes on
                // to the next control.
                foreach (TrellisControl trellisControl in ReferenceObjs.OfType<TrellisControl>())
                {
                    int entityIdx = trellisControl.TrellisConfigurationProperties.SelectedEntityIdx;
                    if (value == null && entityIdx == -1)
                    {
                        continue;
                    }
                    if (value != null && value.Idx == entityIdx)
                    {
                        continue;
                    }
                    // A non-cached rollup entity is refused with a message box and the setter
                    // returns at once. Controls already handled earlier in the loop keep their new
                    // index, and later controls are left unchanged.
                    if (value != null && value.Caching == false)
                    {
                        if (value.CoreEntity.IsRollupEntity)
                        {
                            BoardMessageBox.Show("You cannot set a trellis control on a non-cached rollup entity.");
                            return;
                        }
                    }
                    trellisControl.TrellisConfigurationProperties.SelectedEntityIdx = 
                        value == null ? -1 : value.Idx;
                    // PageDesigner is read by reflection on the control's runtime type. One
                    // command is enqueued for each control that changed, and each command carries
                    // the whole ReferenceObjs list and the new value.
                    IBoardPageDesigner boardPageDesigner = (IBoardPageDesigner)
                        trellisControl.GetType().GetProperty("PageDesigner").GetValue(trellisControl, null);
                    if (boardPageDesigner != null)
                        boardPageDesigner.CmdStack.Enqueue
                            (new ConfigSettingChangedCI
                                 (boardPageDesigner.CmdStack, ReferenceObjs, "SelectedEntity", value));
                }
            }
        }

        #endregion

        #region Constructors and Destructors

        public TrellisCoreSettingsConfigurator()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        private void ComboBoxDb_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The entity list depends on the chosen database, so both bindings re-read after the
            // combo box changes.
            NotifyPropertyChanged("Entities");
            NotifyPropertyChanged("SelectedEntity");
        }

        #endregion

        #region Base Class Method Implementation

        public override void ReferenceObjsIsChanged()
        {
            // Every helper property below depends on ReferenceObjs, so all five are refreshed once
            // the base class has handled the change.
            base.ReferenceObjsIsChanged();
            NotifyPropertyChanged("IsDbEnabled");
            NotifyPropertyChanged("SelectedDb");
            NotifyPropertyChanged("IsEntityEnabled");
            NotifyPropertyChanged("Entities");
            NotifyPropertyChanged("SelectedEntity");
        }
       
        #endregion Base Class Method Implementation

        #region Command Handlers

        private void ItemsPerRowCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The key names the ItemsPerRow property of TrellisControlConfigurationProperties,
            // whose setter clamps values below 1 to 1.
            ConfigurationControlUtilities.ManageCanExecute("ItemsPerRow", this, e);
        }

        private void ItemsPerRowExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ItemsPerRow", this, e);
        }


        private void ItemsPerColCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Forwards the same way as the row handlers, under the key "ItemsPerCol".
            ConfigurationControlUtilities.ManageCanExecute("ItemsPerCol", this, e);
        }

        private void ItemsPerColExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ItemsPerCol", this, e);
        }

        #endregion
    }
}
