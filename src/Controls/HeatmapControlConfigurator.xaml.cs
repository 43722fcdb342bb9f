/*
 * Ribbon configuration control for the heatmap that hands can-execute and execute handling of the
 * "RotateGroupsLabels" command to ConfigurationControlUtilities, passing the command name, this
 * control and the routed arguments.
 */
namespace BoardToolbox.Controls
{
    using BoardClientLibrary;

    using BoardUtilities;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Heatmap control configurator.
    /// </summary>
    public partial class HeatmapControlConfigurator : BoardRibbonConfigurationControl
    {
        public HeatmapControlConfigurator()
        {
            this.InitializeComponent();
        }

        #region ChartCommands
        /// <summary>
        /// The name passed here matches the one given to HeatmapControlCommands.RotateGroupsLabels.
        /// </summary>
        public void RotateGroupsLabelsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute(
                "RotateGroupsLabels", this, e);
        }
        public void RotateGroupsLabelsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute(
                "RotateGroupsLabels", this, e);
        }
        #endregion

    }
}
