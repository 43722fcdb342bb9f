/*
 * Code-behind for a ribbon configuration control that sends the carousel commands' CanExecute and
 * Executed events to shared utility routines. Each routine gets the property name as a string key,
 * the control itself and the event arguments.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace BoardToolbox.Controls
{
    public partial class CarouselConfiguration : BoardUtilities.BoardRibbonConfigurationControl
    {
        public CarouselConfiguration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whether the type command is enabled is decided entirely by ManageCanExecute for the
        /// "CarouselType" key.
        /// </summary>
        public void CarouselTypeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            BoardUtilities.ConfigurationControlUtilities.ManageCanExecute("CarouselType", this, e);
        }
        /// <summary>
        /// The chosen type is taken from the command parameter and applied with SetCommonValue. The
        /// parameter must be an ObjectValueCommandParameter, otherwise the cast throws.
        /// </summary>
        public void CarouselTypeExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            BoardUtilities.ConfigurationControlUtilities.SetCommonValue("CarouselType", ((ObjectValueCommandParameter)e.Parameter).Value, this);
        }

        public void IsNavigatorVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            BoardUtilities.ConfigurationControlUtilities.ManageCanExecute("IsNavigatorVisible", this, e);
        }
        /// <summary>
        /// Unlike the type command, the visibility command hands the whole event arguments to
        /// ManageExecute instead of pulling out a value here.
        /// </summary>
        public void IsNavigatorVisibleExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            BoardUtilities.ConfigurationControlUtilities.ManageExecute("IsNavigatorVisible", this, e);
        }

    }
}
