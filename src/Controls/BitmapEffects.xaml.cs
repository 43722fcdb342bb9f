using System.Reflection;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;
using BoardSharedStructures;


namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for BitmapEffects.xaml
	/// </summary>
	public partial class BitmapEffects : BoardRibbonConfigurationControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BitmapEffects" /> class.
		/// </summary>
		public BitmapEffects()
		{
			InitializeComponent();
			InitializeCommandBindings();
			// The group offers a single variant, Normal size at priority 60, so the ribbon never
			// shrinks it to another layout.
			Variants.Clear();
			Variants.Add(new GroupVariant(60, VariantSize.Normal));

		}

		/// <summary>
		/// Inizializza i bindings a seconda del tipo di controllo 
		/// </summary>
		private void InitializeCommandBindings()
		{
			CommandBindings.Clear();
			//Attiva/disattiva lo shadow sul generico controllo
			CommandBindings.Add(
				new CommandBinding(
				SharedControlCommands.DropShadow,
				 new ExecutedRoutedEventHandler(this.DropShadowCommandExecute),
				 new CanExecuteRoutedEventHandler(this.DropShadowCanExecute))
			   );
			CommandBindings.Add(
				new CommandBinding(
				SharedControlCommands.Transparency,
				 new ExecutedRoutedEventHandler(this.TransparencyCommandExecute),
				 new CanExecuteRoutedEventHandler(this.TransparencyCanExecute))
			   );
			CommandBindings.Add(
				new CommandBinding(
				SharedControlCommands.TransparencyAlpha,
				 new ExecutedRoutedEventHandler(this.TransparencyAlphaCommandExecute),
				 new CanExecuteRoutedEventHandler(this.TransparencyAlphaCanExecute))
			   );
		}

		/// <summary>
		/// Handles the CanExecute event for the Transparency command
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		public void TransparencyCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("IsTransparent", this, e);
		}
		public void TransparencyAlphaCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// When the selected objects do not share one IsTransparent value, the common value is
			// null and CanExecute is left as it was.
			if (ConfigurationControlUtilities.GetCommonValue("IsTransparent", this) != null)
			{
				ConfigurationControlUtilities.ManageCanExecute("TransparencyAlpha", this, e);
				// The alpha slider is enabled only when every selected object is transparent, and
				// this overrides whatever ManageCanExecute set just above.
				if (((bool)ConfigurationControlUtilities.GetCommonValue("IsTransparent", this)) == true)
				{
					e.CanExecute = true;
				}
				else
				{
					e.CanExecute = false;
				}

			}
		}
		/// <summary>
		/// Handles the Execute event for the Transparency command
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		public void TransparencyCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// ManageExecute gives back the new common value; null means no single value was set,
			// and then no effect is switched on or off.
			bool? isAlphaActivated = (bool?)ConfigurationControlUtilities.ManageExecute("IsTransparent", this, e);
			ManageTransparency(isAlphaActivated);
		}

		/// <summary>
		/// Handles the Execute event for the TransparencyAlpha command
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		public void TransparencyAlphaCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageExecute("TransparencyAlpha", this, e);
		}
		private void ManageTransparency(bool? currentValue)
		{
			foreach (BoardBaseControl reference in ReferenceObjs)
			{
				// The effect is switched only on objects whose configuration type declares an
				// IsTransparent property; the others are skipped.
				PropertyInfo p = reference.ConfigurationProperties.GetType().GetProperty("IsTransparent");

				if (p != null && currentValue.HasValue)
				{
					if ((bool)currentValue)
					{
						reference.ActivateTransparencyFX();
					}
					else
					{
						reference.DeactivateTransparencyFX();
					}
				}

			}
		}
		/// <summary>
		/// Reads the rotation of the first selected object, or 0 when nothing is selected; setting
		/// it rotates every selected object by the same angle.
		/// </summary>
		public double RotationAngle
		{
			get
			{
				foreach (BoardBaseControl reference in ReferenceObjs)
				{
					return reference.GetActiveRotation();
				}
				return 0;
			}
			set
			{
				foreach (BoardBaseControl reference in ReferenceObjs)
				{
					reference.ActivateRotation(value);
				}
				NotifyPropertyChanged("RotationAngle");
			}
		}
		/// <summary>
		/// Esegue gli aggiornamenti dei controlli
		/// </summary>
		public override void ReferenceObjsIsChanged()
		{
			base.ReferenceObjsIsChanged();
			// The rotation getter depends on the selection, so bindings to it must be refreshed
			// whenever the selection changes.
			NotifyPropertyChanged("RotationAngle");
		}
		/// <summary>
		/// Handles the CanExecute event for the DropShadow command
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		public void DropShadowCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("IsDropShadowVisible", this, e);
		}

		public void DropShadowCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			bool? isDropShadowActivated = (bool?)ConfigurationControlUtilities.ManageExecute("IsDropShadowVisible", this, e);
			foreach (BoardBaseControl reference in ReferenceObjs)
			{
				// As with transparency, objects whose configuration has no IsDropShadowVisible
				// property are left alone.
				PropertyInfo p = reference.ConfigurationProperties.GetType().GetProperty("IsDropShadowVisible");

				if (p != null && isDropShadowActivated != null)
				{
					if ((bool)isDropShadowActivated == true)
					{
						reference.ActivateDropShadow();
					}
					else
					{
						reference.DeactivateDropShadow();
					}
				}

			}

		}
	}
}
