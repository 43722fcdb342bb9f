/*
 * Ribbon configuration panel whose command handlers edit chart title settings on the objects in
 * ReferenceObjs. The background and visibility commands hand off to ConfigurationControlUtilities
 * using the property names "TitleBackground" and "IsTitleVisible", and the default-background
 * command writes a transparent brush through SetCommonValue. The text alignment commands are
 * handled here directly: they are enabled whenever ReferenceObjs is non-null and write
 * TitleTextAlignment on each NewChartControl among the referenced objects, with Center as the
 * default.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for TitleConfigurator.xaml
    /// </summary>
    public partial class TitleConfigurator : BoardRibbonConfigurationControl
    {
        public TitleConfigurator()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Enablement for the background command is decided by the shared utility for the
        /// "TitleBackground" property.
        /// </summary>
        private void TitleBackgroundCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute(
                    "TitleBackground", this, e);
        }
        private void TitleBackgroundCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute(
                    "TitleBackground", this, e);
        }

        /// <summary>
        /// The default-background command uses the same enablement rule as the TitleBackground
        /// command itself.
        /// </summary>
        private void TitleDefaultBackgroundCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute(
                    "TitleBackground", this, e);
        }

        /// <summary>
        /// Resets the title background to Brushes.Transparent as a common value instead of clearing
        /// the property.
        /// </summary>
        private void TitleDefaultBackgroundCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.SetCommonValue("TitleBackground",
                Brushes.Transparent, this);
        }

        private void IsTitleVisibleCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute(
                    "IsTitleVisible", this, e);
        }
        private void IsTitleVisibleCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute(
                    "IsTitleVisible", this, e);
        }

        private void ApplyTitleTextAlignmentCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever any reference objects exist, even if none of them is a
            // NewChartControl, in which case executing changes nothing.
            e.CanExecute = this.ReferenceObjs != null;
        }

        private void ApplyTitleTextAlignmentCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter must be a boxed TextAlignment; a parameter of any other type
            // makes the unboxing cast throw.
            ManageTitleTextAlignment((TextAlignment)e.Parameter);
        }

        private void ApplyDefaultTitleTextAlignmentCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.ReferenceObjs != null;
        }

        private void ApplyDefaultTitleTextAlignmentCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The default alignment is Center.
            ManageTitleTextAlignment(TextAlignment.Center);
        }

        /// <summary>
        /// Writes the alignment straight into each chart's configuration properties instead of
        /// going through ConfigurationControlUtilities.
        /// </summary>
        private void ManageTitleTextAlignment(TextAlignment alignment)
        {
            // OfType keeps only NewChartControl instances, so referenced objects of other kinds
            // are skipped.
            foreach (var newChart in this.ReferenceObjs.OfType<NewChartControl>())
            {
                if (newChart == null)
                { return; }

                newChart.NewChartConfigurationProperties.TitleTextAlignment = alignment;
            }
        }
    }
}
