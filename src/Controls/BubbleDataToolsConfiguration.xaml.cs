/*
 * Ribbon command handlers for clustering, keep and selection on bubble charts, each applied to
 * every BubbleChart3DControl in ReferenceObjs. The two cluster commands are checkable. Their
 * CanExecute handlers work out the checked state from all controls and write it into the ribbon's
 * command parameter. Their execute handlers write the inverse of that parameter's IsChecked into
 * each control, then ask WPF to re-run CanExecute so the buttons show the new state. Keep and
 * Selection are plain actions enabled through CanAlwaysExecute.
 */
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public partial class BubbleDataToolsConfiguration : BoardRibbonConfigurationControl
    {
        public BubbleDataToolsConfiguration()
        {
            InitializeComponent();

            InitializeCommandBindings();
        }

        #region Helper Methods 

        private void InitializeCommandBindings()
        {
            // Dropping existing bindings first leaves exactly the four below on this control.
            CommandBindings.Clear();

            CommandBindings.Add(new CommandBinding(BubbleControlCommands.BubbleHideClusters, BubbleHideClustersCommandExecute, BubbleHideClustersCanExecute));
            CommandBindings.Add(new CommandBinding(BubbleControlCommands.BubbleToggleClusterMode, BubbleToggleClusterModeCommandExecute, BubbleToggleClusterModeCanExecute));
            CommandBindings.Add(new CommandBinding(BubbleControlCommands.BubbleKeep, BubbleKeepCommandExecute, CanAlwaysExecute));
            CommandBindings.Add(new CommandBinding(BubbleControlCommands.BubbleSelection, BubbleSelectionCommandExecute, CanAlwaysExecute));
    
        }

        #endregion


        #region bubble Commands

        /// <summary>
        /// Enables the button and checks it only when every control is clusterized and showing
        /// clusters. The scan stops at the first control that is unclusterized, which also disables
        /// the button, or at the first one hiding clusters. With an empty ReferenceObjs the button
        /// stays enabled and checked.
        /// </summary>
        public void BubbleHideClustersCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ReferenceObjs == null)
            {
                e.CanExecute = false;
                return;
            }

            var isChecked = true;
            var parameter = e.Parameter as ICheckableCommandParameter;

            // If the parameter is not checkable, the state scan is skipped and the command is
            // simply enabled.
            if (parameter != null)
            {
                foreach (BubbleChart3DControl control in ReferenceObjs)
                {
                    if (!control.Control.IsClusterized)
                    {
                        parameter.IsChecked = false;
                        parameter.Handled = true;
                        e.CanExecute = false;
                        return;
                    }

                    if (!control.Control.IsShowingClusters)
                    {
                        isChecked = false;
                        break;
                    }
                }

                parameter.IsChecked = isChecked;
                parameter.Handled = true;
            }

            e.CanExecute = true;
        }

        public void BubbleHideClustersCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
                return;

            var parameter = e.Parameter as CheckableCommandParameter;


            foreach (BubbleChart3DControl control in ReferenceObjs)
            {
                // A checked parameter turns clusters off and an unchecked one turns them on; for
                // example, IsChecked true gives IsShowingClusters false on every control.
                control.Control.IsShowingClusters = !(parameter.IsChecked.Value);
            }
            // Forces WPF to requery CanExecute, which recomputes the ribbon button's checked state
            // after the change.
            CommandManager.InvalidateRequerySuggested();

        }

        public void BubbleToggleClusterModeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ReferenceObjs == null)
            {
                e.CanExecute = false;
                return;
            }

            var parameter = e.Parameter as ICheckableCommandParameter;

            if (parameter != null)
            {
                // Unlike the hide-clusters scan, this one visits every control and never disables
                // the button; one unclusterized control among three leaves it unchecked.
                var isChecked = true;
                foreach (BubbleChart3DControl control in ReferenceObjs)
                {
                    if (!control.Control.IsClusterized)
                    {
                        isChecked = false;
                    }
                }
                parameter.IsChecked = isChecked;
                parameter.Handled = true;

            }

            e.CanExecute = true;
        }

        public void BubbleToggleClusterModeCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
                return;

            var parameter = e.Parameter as CheckableCommandParameter;


            foreach (BubbleChart3DControl control in ReferenceObjs)
            {
                control.Control.IsClusterized = !(parameter.IsChecked.Value);
            }

            CommandManager.InvalidateRequerySuggested();
        }

        public void BubbleKeepCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {

            foreach (BubbleChart3DControl control in ReferenceObjs)
            {
                control.Control.Keep();
            }
        }

        public void BubbleSelectionCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (BubbleChart3DControl control in ReferenceObjs)
            {
                control.Control.Selection();
            }
        }

        #endregion
    }

}
