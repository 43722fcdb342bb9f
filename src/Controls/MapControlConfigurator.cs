using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BoardToolbox.BoardToolboxControls;
using BoardUtilities;
using Ribbon = ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// The ribbon panel of the map: which parts of the map are shown (navigation, command bar,
    /// zoom bar, scale), whether near spots are clustered, where the map tiles come from, the
    /// corners and base zoom of a picture used as map, and the colour of the spots. Every setting
    /// goes through its command of <see cref="MapControlCommands"/> to the selected maps, and each
    /// command is offered only while every selected control has that setting.
    /// </summary>
    public class MapControlConfigurator : BoardRibbonConfigurationControl
    {
        /// <summary>
        /// Creates the panel.
        /// </summary>
        public MapControlConfigurator()
        {
            var panel = new StackPanel { Margin = new Thickness(4) };

            AddCheckBox(panel, MapControlCommands.IsNavigationVisibleCommand, "IsNavigationVisible");
            AddCheckBox(panel, MapControlCommands.IsCommandBarVisibleCommand, "IsCommandBarVisible");
            AddCheckBox(panel, MapControlCommands.IsZoomBarVisibleCommand, "IsZoomBarVisible");
            AddCheckBox(panel, MapControlCommands.IsScaleVisibleCommand, "IsScaleVisible");
            AddCheckBox(panel, MapControlCommands.IsClusteringEnabled, "IsClusteringEnabled");

            BindSetting(MapControlCommands.SelectProviderCommand, "MapProvider");
            panel.Children.Add(new Ribbon.ComboBox
            {
                Command = MapControlCommands.SelectProviderCommand,
                ItemsSource = Enum.GetValues(typeof(MapProviderEnum))
            });

            AddTextBox(panel, MapControlCommands.ImageProviderStartLocationLn, "ImageProviderStartLocationLn");
            AddTextBox(panel, MapControlCommands.ImageProviderStartLocationLt, "ImageProviderStartLocationLt");
            AddTextBox(panel, MapControlCommands.ImageProviderStopLocationLn, "ImageProviderStopLocationLn");
            AddTextBox(panel, MapControlCommands.ImageProviderStopLocationLt, "ImageProviderStopLocationLt");
            AddTextBox(panel, MapControlCommands.ImageProviderBaseZoom, "ImageProviderBaseZoom");

            // The spot colour is picked among the named colours; the default button clears it, so
            // that the map's own default colour is used again.
            BindSetting(MapControlCommands.MapSpotColor, "MapSpotColor");
            panel.Children.Add(new Ribbon.PopupGallery
            {
                Command = MapControlCommands.MapSpotColor,
                ItemsSource = typeof(Brushes).GetProperties(BindingFlags.Public | BindingFlags.Static).Select(p => p.GetValue(null, null)).ToList()
            });
            CommandBindings.Add(new CommandBinding(MapControlCommands.MapSpotDefaultColor,
                (sender, e) => ConfigurationControlUtilities.SetCommonValue("MapSpotColor", null, this),
                (sender, e) => ConfigurationControlUtilities.ManageCanExecute("MapSpotColor", this, e)));
            panel.Children.Add(new Ribbon.Button { Command = MapControlCommands.MapSpotDefaultColor });

            Content = panel;
        }

        private void BindSetting(RoutedCommand command, string propertyName)
        {
            CommandBindings.Add(new CommandBinding(command,
                (sender, e) => ConfigurationControlUtilities.ManageExecute(propertyName, this, e),
                (sender, e) => ConfigurationControlUtilities.ManageCanExecute(propertyName, this, e)));
        }

        private void AddCheckBox(Panel panel, RoutedCommand command, string propertyName)
        {
            BindSetting(command, propertyName);
            panel.Children.Add(new Ribbon.CheckBox { Command = command });
        }

        private void AddTextBox(Panel panel, RoutedUICommand command, string propertyName)
        {
            BindSetting(command, propertyName);
            panel.Children.Add(new TextBlock { Text = command.Text });
            panel.Children.Add(new Ribbon.TextBox { Command = command });
        }
    }
}
