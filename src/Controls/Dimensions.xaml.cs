using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardBaseClasses;
using BoardUtilities;
using BoardClientLibrary;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for Dimensions.xaml
	/// </summary>
	public partial class Dimensions : BoardRibbonConfigurationControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Dimensions" /> class.
		/// </summary>
		public Dimensions()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Anchor Screen Size
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
		public void AnchorScreenSizeCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// solo su un oggetto possiamo bloccare le dimensioni al current screen size
			e.CanExecute = ReferenceObjs.Count == 1;
			// With zero or several objects selected, the checked state is not set, so the button
			// shows whatever default it has.
			if (!e.CanExecute)
				return;
			// The ribbon button is shown as checked when the single selected object's
			// AnchorScreenSize flag is set.
			if ((e.Parameter != null) && (e.Parameter is ICheckableCommandParameter))
			{
				((ICheckableCommandParameter)e.Parameter).IsChecked = ReferenceObjs[0].ConfigurationProperties.AnchorScreenSize;
				((ICheckableCommandParameter)e.Parameter).Handled = true;
			}

		}

		/// <summary>
		/// Anchor Screen Size
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
		public void AnchorScreenSizeCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// Relies on CanExecute having allowed exactly one selected object, and casts it to
			// BoardToolboxControl.
			BoardToolboxControl btc = (BoardToolboxControl)ReferenceObjs[0];
			// The flag is toggled before AnchorScreenSize() is called, so that method sees the new
			// state.
			btc.ConfigurationProperties.AnchorScreenSize = !btc.ConfigurationProperties.AnchorScreenSize;
			btc.AnchorScreenSize();
		}
		#region Dimensioni del controllo
		/// <summary>
		/// Handles the CanExecute event of the Width command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
		public void WidthCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("Width", this, e);
		}

		/// <summary>
		/// Handles the Execute event of the Width command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
		public void WidthCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageExecute("Width", this, e);
		}

		/// <summary>
		/// Handles the CanExecute event of the Height command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
		public void HeightCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("Height", this, e);

		}

		/// <summary>
		/// Handles the Execute event of the Height command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
		public void HeightCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageExecute("Height", this, e);

		}
		#endregion

		#region Alignments

		/// <summary>
		/// Handles the Align command canExecute
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The command arguments</param>
		public void ObjectsAlignmentsCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Each check guards the next one: CurrentScreen and PageDesigner must not be null
			// before CanAlign is called, and the Execute handlers below rely on this without
			// checking again.
			e.CanExecute = BoardContext.Current.IsConnected
							&& BoardContext.Current.CurrentScreen != null
							&& BoardContext.Current.IsDesignMode
							&& BoardContext.Current.CurrentScreen.PageDesigner != null
							&& BoardContext.Current.CurrentScreen.PageDesigner.CanAlign();
		}

		/// <summary>
		/// The alignment and same-size handlers act on the page designer's own selection, not on
		/// ReferenceObjs.
		/// </summary>
		public void AlignLeftsCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			BoardContext.Current.CurrentScreen.PageDesigner.AlignLefts();
		}

		public void AlignRightsCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			BoardContext.Current.CurrentScreen.PageDesigner.AlignRights();
		}

		public void AlignCentersCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			BoardContext.Current.CurrentScreen.PageDesigner.AlignCenters();
		}

		public void AlignTopsCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			BoardContext.Current.CurrentScreen.PageDesigner.AlignTops();
		}

		public void AlignMiddlesCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			BoardContext.Current.CurrentScreen.PageDesigner.AlignMiddles();
		}

		public void AlignBottomsCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			BoardContext.Current.CurrentScreen.PageDesigner.AlignBottoms();
		}

		public void MakeSameWidthCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			BoardContext.Current.CurrentScreen.PageDesigner.MakeSameWidth();
		}

		public void MakeSameHeightCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			BoardContext.Current.CurrentScreen.PageDesigner.MakeSameHeight();
		}

		public void MakeSameBothCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			BoardContext.Current.CurrentScreen.PageDesigner.MakeSameBoth();
		}
		#endregion
	}
}
