using System.Windows;
using System.Windows.Input;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for LabelAlignConfiguration.xaml
	/// </summary>
	public partial class LabelAlignConfiguration : BoardRibbonConfigurationControl
	{
		#region costruttori

		/// <summary>
		/// Costruttore
		/// </summary>
		public LabelAlignConfiguration()
		{
			this.InitializeComponent();
		}

		#endregion costruttori

		#region eventi dei comandi

		/// <summary>
		/// Gestisce la possibilità di lanciare il comando
		/// </summary>
		/// <param name="sender">Standard</param>
		/// <param name="e">Standard</param>
		public void AlignmentsCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Shared by all six alignment bindings; alignment is always available.
			e.CanExecute = true;
		}

		/// <summary>
		/// Gestisce l'allineamento a sinistra
		/// </summary>
		/// <param name="sender">Standard</param>
		/// <param name="e">Standard</param>
		public void AlignLeftsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// Horizontal commands write "HAlignment" and vertical ones "VAlignment"; the names
			// must match the label's properties.
			ConfigurationControlUtilities.SetCommonValue("HAlignment", HorizontalAlignment.Left, this);
		}

		/// <summary>
		/// Gestisce l'allineamento a destra
		/// </summary>
		/// <param name="sender">Standard</param>
		/// <param name="e">Standard</param>
		public void AlignRightsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.SetCommonValue("HAlignment", HorizontalAlignment.Right, this);
		}

		/// <summary>
		/// Gestisce l'allineamento a centro
		/// </summary>
		/// <param name="sender">Standard</param>
		/// <param name="e">Standard</param>
		public void AlignCentersExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.SetCommonValue("HAlignment", HorizontalAlignment.Center, this);
		}

		/// <summary>
		/// Gestisce l'allineamento a sotto
		/// </summary>
		/// <param name="sender">Standard</param>
		/// <param name="e">Standard</param>
		public void AlignBottomsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.SetCommonValue("VAlignment", VerticalAlignment.Bottom, this);
		}

		/// <summary>
		/// Gestisce l'allineamento sopra
		/// </summary>
		/// <param name="sender">Standard</param>
		/// <param name="e">Standard</param>
		public void AlignTopsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.SetCommonValue("VAlignment", VerticalAlignment.Top, this);
		}

		/// <summary>
		/// Gestisce l'allineamento a centro
		/// </summary>
		/// <param name="sender">Standard</param>
		/// <param name="e">Standard</param>
		public void AlignMiddlesExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// Middle maps to VerticalAlignment.Center, as Center does on the horizontal axis.
			ConfigurationControlUtilities.SetCommonValue("VAlignment", VerticalAlignment.Center, this);
		}

		#endregion eventi dei comandi
	}
}
