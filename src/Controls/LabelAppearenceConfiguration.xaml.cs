using System.Windows;
using System.Windows.Input;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for LabelAppearenceConfiguration.xaml
    /// </summary>
    public partial class LabelAppearenceConfiguration : BoardRibbonConfigurationControl
    {
        #region costruttori

        /// <summary>
        /// Costruttore
        /// </summary>
        public LabelAppearenceConfiguration()
        {
            InitializeComponent();
        }        

        #endregion costruttori

        #region eventi di caption e tooltip

        /// <summary>
        /// Gestisce la possibilità di editare il comando, modificando il caption
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void LabelCaptionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The property name string must match the label property the utility reads and writes.
            ConfigurationControlUtilities.ManageCanExecute("Caption", this, e);
        }

        /// <summary>
        /// Gestisce l'azione sul comando, modificando il caption
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void LabelCaptionCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("Caption", this, e);
        }

        /// <summary>
        /// Gestisce la possibilità di editare il comando, modificando il tooltip
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void LabelToolTipCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same handling as the caption, targeting the "ToolTip" property.
            ConfigurationControlUtilities.ManageCanExecute("ToolTip", this, e);
        }

        /// <summary>
        /// Gestisce l'azione sul comando, modificando il tooltip
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void LabelToolTipCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ToolTip", this, e);
        }

        #endregion eventi di caption e tooltip


        #region eventi di allineamento

        /// <summary>
        /// Gestisce la possibilità di editare il comando di allineamento left
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void AlignLeftsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled, with no check of the current selection.
            e.CanExecute = true;
        }

        /// <summary>
        /// Gestisce la possibilità di editare il comando di allineamento right
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void AlignRightsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Gestisce la possibilità di editare il comando di allineamento center
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void AlignCentersCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Gestisce la possibilità di editare il comando di allineamento bottom
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void AlignBottomsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Gestisce la possibilità di editare il comando di allineamento top
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void AlignTopssCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Gestisce la possibilità di editare il comando di allineamento middle
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        public void AlignMiddlesCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion eventi di allineamento
    }
}
