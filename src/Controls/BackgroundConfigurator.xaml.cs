using System.Windows.Input;
using BoardSharedStructures.BoardBaseClasses;
using BoardUILibrary;
using BoardUtilities;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for BackgroundConfigurator.xaml
	/// Questo oggetto gestisce le proprietà della toolbox relative allo sfondo di un/piu' oggetti Board.
	/// </summary>
	public partial class BackgroundConfigurator : BoardRibbonConfigurationControl
	{

		/// <summary>
		/// Holds the open custom background dialog between ShowDialog and its WindowClosed handler,
		/// and is set back to null once the dialog has been disposed.
		/// </summary>
		BoardModalWindow mWin= null;

		/// <summary>
		/// Initializes a new instance of the <see cref="BackgroundConfigurator" /> class.
		/// </summary>
		public BackgroundConfigurator()
		{
			InitializeComponent();
			InitializeCommandBindings();
		}

		/// <summary>
		/// Inizializza i bindings a seconda del tipo di controllo 
		/// </summary>
		private void InitializeCommandBindings()
		{
			// Clearing first means a second call never leaves duplicate bindings for the same
			// command.
			CommandBindings.Clear();
			CommandBindings.Add(
			  new CommandBinding(
				SharedControlCommands.ApplyBackground,
				new ExecutedRoutedEventHandler(ApplyBackgroundCommandExecute),
				new CanExecuteRoutedEventHandler(ApplyBackgroundCanExecute))
			  );
			CommandBindings.Add(
			  new CommandBinding(
				SharedControlCommands.ApplyDefaultBackground,
				new ExecutedRoutedEventHandler(ApplyDefaultBackgroundCommandExecute),
				new CanExecuteRoutedEventHandler(ApplyDefaultBackgroundCanExecute))
			  );
			CommandBindings.Add(
			  new CommandBinding(
				SharedControlCommands.ApplyImageBackground,
				new ExecutedRoutedEventHandler(ApplyImageBackgroundCommandExecute),
				new CanExecuteRoutedEventHandler(ApplyImageBackgroundCanExecute))
			  );

		}

		/// <summary>
		/// Handles the CanExecute event of the ApplyBackground command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
		public void ApplyBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("Background", this, e);
		}

		/// <summary>
		/// Handles the Execute event of the ApplyBackground command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
		public void ApplyBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// Only chart controls get their ChartElement background rebound to the "Background"
			// path before the common value is written; other controls take the value through
			// ManageExecute alone.
			foreach (BoardBaseControl bbc in ReferenceObjs)
			{
				if (bbc is ChartControl)
				{
					Binding b = new Binding("Background");
					b.NotifyOnSourceUpdated = true;
					// The old binding is cleared before the new one is set, so a background set
					// locally or bound elsewhere on the chart element does not stay in place over
					// the new one.
					BindingOperations.ClearBinding(((ChartControl)bbc).ChartElement, Control.BackgroundProperty);
					BindingOperations.SetBinding(((ChartControl)bbc).ChartElement, Control.BackgroundProperty, b);
				}
			}
			ConfigurationControlUtilities.ManageExecute("Background", this, e);
		}

		/// <summary>
		/// Handles the CanExecute event of the ApplyDefaultBackground command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
		public void ApplyDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Unlike the other handlers, this one never asks ManageCanExecute; it only needs a
			// selection list and design mode.
			if (ReferenceObjs == null || !BoardContext.Current.IsDesignMode)
				e.CanExecute = false;
			else
				e.CanExecute = true;
		}
		/// <summary>
		/// Applica lo sfondo di default
		/// Handles the Execute event of the ApplyDefaultBackground command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
		public void ApplyDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			foreach (BoardBaseControl bbc in ReferenceObjs)
			{
				if (bbc is ChartControl)
				{
					Binding b = new Binding("Background");
					b.NotifyOnSourceUpdated = true;
					BindingOperations.ClearBinding(((ChartControl)bbc).ChartElement, Control.BackgroundProperty);
					BindingOperations.SetBinding(((ChartControl)bbc).ChartElement, Control.BackgroundProperty, b);
				}
			}
			// Writing null as the common Background value is what the default background means
			// here; each chart is rebound first so it follows that value.
			ConfigurationControlUtilities.SetCommonValue("Background", null, this);
		}

		/// <summary>
		/// Handles the CanExecute event of the ApplyImageBackground command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
		public void ApplyImageBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("Background", this, e);
		}
		/// <summary>
		/// Handles the Execute event of the ApplyImageBackground command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
		public void ApplyImageBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// Outside design mode the command does nothing, even though its CanExecute goes
			// through ManageCanExecute.
			if (BoardContext.Current.IsDesignMode == false) return;
			// The dialog opens with the background of the first selected object only, even when
			// several objects are selected.
			CustomBackgroundConfigurationWindow w = new CustomBackgroundConfigurationWindow(ReferenceObjs[0].ConfigurationProperties.Background, BackgroundTabs.CustomBg);
			mWin = new BoardModalWindow(w, w.OkButton, w.CancelButton);
			mWin.Title = BoardUtilities.Globalization.Localize.Me("Custom Background");
			mWin.WindowClosed += new DialogClosing(mWin_WindowClosed);
			mWin.ShowDialog();

		}

		/// <summary>
		/// Handles the WindowClosed event of the mWin control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="DialogCloseEventArgs" /> instance containing the event data.</param>
		protected virtual void mWin_WindowClosed(object sender, DialogCloseEventArgs args)
		{
			// The brush is applied only when the dialog was closed with its OK button; Cancel or
			// any other close just releases the window.
			if ((args.DialogContent is CustomBackgroundConfigurationWindow) && (args.ClickedClosingButton == ((CustomBackgroundConfigurationWindow)(args.DialogContent)).OkButton))
			{
				BrushValueCommandParameter b = new BrushValueCommandParameter();
				b.Value = ((CustomBackgroundConfigurationWindow)(args.DialogContent)).TempProperties as Brush;
				// The chosen brush goes back through the ApplyBackground command, so the chart
				// rebinding and the common-value logic run just as for a direct pick.
				SharedControlCommands.ApplyBackground.Execute(b, this);
			}
			if (mWin != null)
			{
				// The handler is detached before Dispose so that the disposed window keeps no
				// reference to this control.
				mWin.WindowClosed -= new DialogClosing(mWin_WindowClosed);
				mWin.Dispose();
				mWin = null;
			}
		}
	}
}
