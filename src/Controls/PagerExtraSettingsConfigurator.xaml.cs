/*
 * Ribbon panel that configures the pager controls held in ReferenceObjs. Most command pairs pass a
 * setting name to ConfigurationControlUtilities, which handles enabling and applying it. Some
 * handlers add pager-specific work: opening the trigger dialog, picking a first element when NoAll
 * is set, refreshing the combo template after a display-mode change, and moving or clearing the
 * selection. Next, previous and clear are enabled from a check that looks at the first
 * PagerControl in the references.
 */
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using BoardUILibrary;
using BoardWindows.BoardProcedures;
using Procedures;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for PagerExtraSettingsConfigurator.xaml
    /// </summary>
    public partial class PagerExtraSettingsConfigurator : BoardRibbonConfigurationControl
    {
        public PagerExtraSettingsConfigurator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The trigger command is always enabled; Execute does nothing itself when no reference
        /// implements IPagerWithTrigger.
        /// </summary>
        public void ConfigureTriggersCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        public void ConfigureTriggersExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the first IPagerWithTrigger among the references is configured, even when
            // several pagers are selected.
            if (ReferenceObjs != null && ReferenceObjs.OfType<IPagerWithTrigger>().Count() > 0)
            {
                IPagerWithTrigger pager = ReferenceObjs.OfType<IPagerWithTrigger>().First();
                PagerTriggerControl pd = new PagerTriggerControl(pager);
                var m = new BoardModalWindow(pd, pd.OKButton, pd.CancelButton) { Title = Localize.Me("Pager Trigger") };
                // The dialog edits a temporary procedure, pd.TempOnSelectProcedure. It is copied
                // to the pager only when the dialog closes through the OK button; any other close
                // leaves OnSelectCoreProcedure unchanged. On AbstractPagerControl that setter also
                // raises a property change.
                m.WindowClosed += delegate(object sender1, DialogCloseEventArgs e1)
                  {
                      if (e1.ClickedClosingButton == pd.OKButton)
                      {
                          pager.OnSelectCoreProcedure = pd.TempOnSelectProcedure;
                      }
                  };
                m.ShowDialog();
            }
        }

        public void NoAllCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("NoAll", this, e);
            if (ReferenceObjs == null || ReferenceObjs.Count == 0) return;
            foreach (var obj in ReferenceObjs)
            {
                if (obj is PagerControl)
                {
                    var pcp = ((PagerControl)obj).PagerConfigurationProperties;
                }
            }
        }
        public void NoAllExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The shared utility applies the NoAll setting first, so pcp.NoAll below reflects the
            // new value.
            ConfigurationControlUtilities.ManageExecute("NoAll", this, e);
            if (ReferenceObjs == null || ReferenceObjs.Count == 0) return;
            foreach (var obj in ReferenceObjs)
            {
                if (obj is PagerControl)
                {
                    var pcp = ((PagerControl)obj).PagerConfigurationProperties;
                    // With NoAll on, a pager that has an entity but no selected element is given
                    // its first element so it does not stay on an empty selection. Example:
                    // Elements with Idx 7 and 9 and an empty SelectedElementsIdx gives [7]. A
                    // pager with no elements is left empty.
                    if (pcp.NoAll)
                    {
                        if (pcp.SelectedEntity != null && pcp.SelectedElementsIdx.Count == 0)
                        {
                            if (pcp.Elements != null && pcp.Elements.Count > 0)
                                pcp.SelectedElementsIdx.Add(pcp.Elements[0].Idx);
                        }
                    }
                    // Raised for every PagerControl, whether or not NoAll changed its selection,
                    // so each one refreshes.
                    pcp.NotifySelectedElementsChanged();
                }
            }
        }
        public void AutocompleteCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("Autocomplete", this, e);
        }
        public void AutocompleteExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("Autocomplete", this, e);
        }
        public void ShowDatabaseCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ShowDbName", this, e);
        }
        public void ShowDatabaseExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowDbName", this, e);
        }
        public void ShowEntityCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ShowEntityName", this, e);
        }
        public void ShowEntityExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowEntityName", this, e);
        }

        public void ShowNavigationCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ShowNavigation", this, e);
        }

        public void ShowNavigationExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowNavigation", this, e);
        }

        public void DisplayModeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("DisplayMode", this, e);
        }
        public void DisplayModeExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The combo item template depends on the display mode, so each PagerControl rebuilds
            // it after the setting is applied.
            ConfigurationControlUtilities.ManageExecute("DisplayMode", this, e);
            if (ReferenceObjs != null && ReferenceObjs.Count > 0)
            {
                foreach (var obj in ReferenceObjs)
                {
                    if (obj is PagerControl)
                        ((PagerControl)obj).RefreshComboItemTemplate();
                }
            }
        }
        public void PeriodOptionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {

            // The period option is enabled only when every reference is a PagerControl whose
            // selected entity is temporal. A single non-pager or non-temporal reference disables
            // it, and so does an empty selection.
            if (ReferenceObjs == null || ReferenceObjs.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            foreach (var obj in ReferenceObjs)
            {
                if (obj is PagerControl == false || ((PagerControl)obj).PagerConfigurationProperties.SelectedEntity == null || ((PagerControl)obj).PagerConfigurationProperties.SelectedEntity.IsTemporal == false)
                {
                    e.CanExecute = false;
                    return;
                }
            }
            e.CanExecute = true;

            // Reached only when all references passed the check above; the shared utility then
            // gets the final say on e.
            ConfigurationControlUtilities.ManageCanExecute("PeriodOption", this, e);
        }
        public void PeriodOptionExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("PeriodOption", this, e);
        }
        public void NextElementCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanMoveToAnotherElement();
        }
        /// <summary>
        /// Moves every PagerControl in the references, although CanExecute looked only at the first
        /// one.
        /// </summary>
        public void NextElementExecute(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var reference in ReferenceObjs)
            {
                if (reference is PagerControl)
                    ((PagerControl)reference).MoveToNextElement();
            }
        }
        public void PreviousElementCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanMoveToAnotherElement();
        }
        public void PreviousElementExecute(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var reference in ReferenceObjs)
            {
                if (reference is PagerControl)
                    ((PagerControl)reference).MoveToPreviousElement();
            }
        }
        /// <summary>
        /// The answer depends on the first PagerControl found. It returns true at once when that
        /// pager has a selected entity and is not MultiElement. Otherwise the loop goes on, and a
        /// second PagerControl returns false, as does reaching the end.
        /// </summary>
        private bool CanMoveToAnotherElement()
        {
            if (ReferenceObjs == null || ReferenceObjs.Count == 0) return false;
            bool alreadyHasResult = false;
            foreach (var obj in ReferenceObjs)
            {
                if (obj is PagerControl)
                {
                    // Reached only when an earlier PagerControl did not qualify, so a second pager
                    // also ends in false.
                    if (alreadyHasResult) return false;
                    alreadyHasResult = true;
                    if (((PagerControlConfigurationProperties)((PagerControl)obj).ConfigurationProperties).SelectedEntity != null && !((PagerControlConfigurationProperties)((PagerControl)obj).ConfigurationProperties).MultiElement)
                        return true;
                }
            }
            return false;
        }
        public void ClearElementCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanClearElement();
        }
        public void ClearElementExecute(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var reference in ReferenceObjs)
            {
                if (reference is PagerControl)
                ((PagerControl)reference).ClearElement();
            }
        }
        /// <summary>
        /// Follows the same first-PagerControl rule as CanMoveToAnotherElement. Clearing is offered
        /// only when NoAll is off, PeriodOption is AllPeriods, and at least one element is
        /// selected.
        /// </summary>
        private bool CanClearElement()
        {
            if (ReferenceObjs == null || ReferenceObjs.Count == 0) return false;
            bool alreadyHasResult = false;
            foreach (var obj in ReferenceObjs)
            {
                if (obj is PagerControl)
                {
                    if (alreadyHasResult) return false;
                    alreadyHasResult = true;
                    if (!((PagerControlConfigurationProperties)((PagerControl)obj).ConfigurationProperties).NoAll && ((PagerControlConfigurationProperties)((PagerControl)obj).ConfigurationProperties).PeriodOption == DynabarPeriodOptionsEnum.AllPeriods &&
                        ((PagerControlConfigurationProperties)((PagerControl)obj).ConfigurationProperties).SelectedElementsIdx != null && ((PagerControlConfigurationProperties)((PagerControl)obj).ConfigurationProperties).SelectedElementsIdx.Count > 0)
                        return true;
                }
            }
            return false;
        }
    }
}
