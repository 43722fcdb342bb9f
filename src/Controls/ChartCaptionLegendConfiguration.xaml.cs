/*
 * Holds the ribbon command handlers for a chart's legend and caption settings, plus a bindable
 * legend position. Each CanExecute and Execute pair passes the same property name to
 * ConfigurationControlUtilities.ManageCanExecute and to the inherited ChartManageExecute, so both
 * act on this control's ReferenceObjs. SelectedLegendPosition reads and writes "LegendPosition"
 * through the common-value helpers, and ReferenceObjsIsChanged raises its change notification when
 * the reference objects change.
 */
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
{
	#region Interaction logic for ChartCaptionLegendConfiguration.xaml

	/// <summary>
	/// Interaction logic for ChartCaptionLegendConfiguration.xaml
	/// </summary>
	public partial class ChartCaptionLegendConfiguration : ChartConfigurationControl
	{
		#region Initialization

		public ChartCaptionLegendConfiguration()
		{
			InitializeComponent();
		}

		#endregion

		#region Runtime member access

		#region Chart Legend

		/// <summary>
		/// Toggle Legend Visibility
		/// </summary>
		public void ChartToggleLegendCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("IsLegendVisible", this, e);
		}

		/// <summary>
		/// Toggle Legend Visibility
		/// </summary>
		public void ChartToggleLegendCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("IsLegendVisible", this, e);
		}

		#endregion

		#region Chart Caption

		/// <summary>
		/// Show/Hide Caption
		/// </summary>
		public void IsCaptionVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("IsCaptionVisible", this, e);
		}

		/// <summary>
		/// Show/Hide Caption
		/// </summary>
		public void IsCaptionVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("IsCaptionVisible", this, e);
		}

		#endregion

		#region Legend properties

		/// <summary>
		/// Get or set selected legend position
		/// </summary>
		public ChartLegendPosition SelectedLegendPosition
		{
			get
			{
				// With no reference objects, the getter returns Right without querying the helper.
				if ((ReferenceObjs == null) || (ReferenceObjs.Count == 0))
				{
					return ChartLegendPosition.Right;
				}

				var val = ConfigurationControlUtilities.GetCommonValue("LegendPosition", this);
				// A null common value also falls back to Right. A non-null value is unboxed, so it
				// must be a ChartLegendPosition or the cast throws.
				if (val != null)
				{
					return (ChartLegendPosition)val;
				}

				return ChartLegendPosition.Right;
			}

			set
			{
				ConfigurationControlUtilities.SetCommonValue("LegendPosition", (object)value, this);
			}
		}

		/// <summary>
		/// Reference objs changed
		/// </summary>
		public override void ReferenceObjsIsChanged()
		{
			base.ReferenceObjsIsChanged();

			// This runs after the base update, so bindings re-read the getter against the new
			// ReferenceObjs.
			NotifyPropertyChanged("SelectedLegendPosition");
		}
		#endregion // Legend properties

		#endregion
	}

	#endregion
}
