/*
 * Code-behind for a ribbon control that edits legend settings (background, default background,
 * visibility and hover mode). Each routed command's CanExecute and Executed handlers forward to
 * ConfigurationControlUtilities, passing a setting-name string and this control.
 * LegendControlCommands supplies the matching RibbonCommand objects as lazily created statics,
 * each with a label run through Localize.Me.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
    {
        /// <summary>
        /// Interaction logic for LegendConfigurator.xaml
        /// </summary>
        public partial class LegendConfigurator : BoardRibbonConfigurationControl
        {
            public LegendConfigurator()
            {
                InitializeComponent();
            }

            private void LegendBackgroundCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
                // The same "LegendBackground" key is passed to ManageCanExecute here and to
                // ManageExecute below, so enabling and applying the command concern one setting.
                ConfigurationControlUtilities.ManageCanExecute("LegendBackground", this, e);
            }

            private void LegendBackgroundCommandExecuted(object sender, ExecutedRoutedEventArgs e)
            {
                ConfigurationControlUtilities.ManageExecute("LegendBackground", this, e);
            }

            private void LegendDefaultBackgroundCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
                // This reuses the "LegendBackground" key, because the default-background command
                // writes that same setting and so shares its enabling rule.
                ConfigurationControlUtilities.ManageCanExecute("LegendBackground", this, e);
            }

            private void LegendDefaultBackgroundCommandExecuted(object sender, ExecutedRoutedEventArgs e)
            {
                // Unlike the other Executed handlers, this one takes no value from the event args.
                // It writes Brushes.Transparent through SetCommonValue as the reset value.
                ConfigurationControlUtilities.SetCommonValue("LegendBackground", Brushes.Transparent, this);
            }

            private void IsLegendVisibleCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
                ConfigurationControlUtilities.ManageCanExecute("IsLegendVisible", this, e);
            }

            private void IsLegendVisibleCommandExecuted(object sender, ExecutedRoutedEventArgs e)
            {
                // The key string must match the one in the CanExecute handler above, or the two
                // would refer to different settings.
                ConfigurationControlUtilities.ManageExecute("IsLegendVisible", this, e);
            }

            private void LegendHoverModeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
                ConfigurationControlUtilities.ManageCanExecute("LegendHoverMode", this, e);
            }

            private void LegendHoverModeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
            {
                ConfigurationControlUtilities.ManageExecute("LegendHoverMode", this, e);
            }
        }
	
	
	#region LegendControlCommands

	/// <summary>
	/// Exposes each legend command as a static property, so every reference to a command gets the
	/// same instance.
	/// </summary>
	public class LegendControlCommands
	{
		private static RibbonCommand _legendBackgroundCommand;

		public static RibbonCommand LegendBackgroundCommand
		{
			get
			{
				// On first read the command is created and stored in the backing field, and later
				// reads return that cached object. Its owner type is the Ribbon class.
				return _legendBackgroundCommand ?? (_legendBackgroundCommand = 
 new RibbonCommand("LegendBackgroundCommand", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), BoardUtilities.Globalization.Localize.Me("Background")));
			}
		}

		private static RibbonCommand _legendDefaultBackgroundCommand;

		public static RibbonCommand LegendDefaultBackgroundCommand
		{
			get
			{
				return _legendDefaultBackgroundCommand ?? (_legendDefaultBackgroundCommand = 
 new RibbonCommand("LegendDefaultBackgroundCommand", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), BoardUtilities.Globalization.Localize.Me("Default Background")));
			}
		}

        private static RibbonCommand _isLegendVisibleCommand;
        
        public static RibbonCommand IsLegendVisibleCommand
		{
			get
			{
                return _isLegendVisibleCommand ?? (_isLegendVisibleCommand =
 new RibbonCommand("IsLegendVisibleCommand", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), BoardUtilities.Globalization.Localize.Me("Show Legend")));
			}
		}

	    private static RibbonCommand _legendHoverModeCommand;

	    public static RibbonCommand LegendHoverModeCommand
	    {
	        get
	        {
	            // Same lazy pattern as above. The name string passed here is
	            // "LegendHoverModeCommand", and the label is "Hover Mode" run through Localize.Me.
	            return _legendHoverModeCommand ?? (_legendHoverModeCommand =
 new RibbonCommand("LegendHoverModeCommand", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), BoardUtilities.Globalization.Localize.Me("Hover Mode")));
	        }
	    }

	}

	#endregion
}
