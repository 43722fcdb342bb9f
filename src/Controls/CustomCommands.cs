using System.Windows.Input;

using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// The commands of the chart configuration ribbon. The configurator binds each of them to its
    /// CanExecute/Executed handlers, and the ribbon items send them with the chosen value as parameter.
    /// </summary>
    public static class CustomCommands
    {
        /// <summary>
        /// The command that switches the chart's default combine mode.
        /// </summary>
        public static readonly RoutedUICommand SwitchDefaultCombineModeCommand =
            new RoutedUICommand(Localize.Me("Switch default combine mode"), "SwitchDefaultCombineModeCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that sets the chart background.
        /// </summary>
        public static readonly RoutedUICommand ChartBackgroundCommand =
            new RoutedUICommand(Localize.Me("Chart background"), "ChartBackgroundCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that resets the chart background to its default.
        /// </summary>
        public static readonly RoutedUICommand ChartDefaultBackgroundCommand =
            new RoutedUICommand(Localize.Me("Default chart background"), "ChartDefaultBackgroundCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses the chart palette.
        /// </summary>
        public static readonly RoutedUICommand CurrentPaletteCommand =
            new RoutedUICommand(Localize.Me("Palette"), "CurrentPaletteCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that swaps the chart's rows and columns.
        /// </summary>
        public static readonly RoutedUICommand SwitchRowColumnCommand =
            new RoutedUICommand(Localize.Me("Switch row/column"), "SwitchRowColumnCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that switches the chart's orientation.
        /// </summary>
        public static readonly RoutedUICommand SwitchOrientationCommand =
            new RoutedUICommand(Localize.Me("Switch orientation"), "SwitchOrientationCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses the series marker type.
        /// </summary>
        public static readonly RoutedUICommand MarkerTypeCommand =
            new RoutedUICommand(Localize.Me("Marker type"), "MarkerTypeCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that shows or hides the value of every marker.
        /// </summary>
        public static readonly RoutedUICommand ShowAllMarkersValueCommand =
            new RoutedUICommand(Localize.Me("Show all marker values"), "ShowAllMarkersValueCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that sets the rotation angle of the marker labels.
        /// </summary>
        public static readonly RoutedUICommand MarkersRotationAngleCommand =
            new RoutedUICommand(Localize.Me("Markers rotation angle"), "MarkersRotationAngleCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that opens the axes configuration.
        /// </summary>
        public static readonly RoutedUICommand AxesConfiguratorCommand =
            new RoutedUICommand(Localize.Me("Axes"), "AxesConfiguratorCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that hides or shows the zero values.
        /// </summary>
        public static readonly RoutedUICommand HideZerosCommand =
            new RoutedUICommand(Localize.Me("Hide zeros"), "HideZerosCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses the chart type.
        /// </summary>
        public static readonly RoutedUICommand SelectChartTypeCommand =
            new RoutedUICommand(Localize.Me("Chart type"), "SelectChartTypeCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that shows or hides the crosshair.
        /// </summary>
        public static readonly RoutedUICommand ChangeCrosshairVisibilityCommand =
            new RoutedUICommand(Localize.Me("Crosshair"), "ChangeCrosshairVisibilityCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses the zoom mode.
        /// </summary>
        public static readonly RoutedUICommand ChangeZoomModeCommand =
            new RoutedUICommand(Localize.Me("Zoom mode"), "ChangeZoomModeCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses the drag mode.
        /// </summary>
        public static readonly RoutedUICommand ChangeDragModeCommand =
            new RoutedUICommand(Localize.Me("Drag mode"), "ChangeDragModeCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that turns the trackball behaviour on or off.
        /// </summary>
        public static readonly RoutedUICommand EnableTrackBallBehaviourCommand =
            new RoutedUICommand(Localize.Me("Trackball"), "EnableTrackBallBehaviourCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses the hover mode of cartesian charts.
        /// </summary>
        public static readonly RoutedUICommand CartesianHoverModeCommand =
            new RoutedUICommand(Localize.Me("Hover mode"), "CartesianHoverModeCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses the hover mode of pie charts.
        /// </summary>
        public static readonly RoutedUICommand PieChartHoverModeCommand =
            new RoutedUICommand(Localize.Me("Hover mode"), "PieChartHoverModeCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses how the pie chart labels are displayed.
        /// </summary>
        public static readonly RoutedUICommand PieChartLabelsDisplayModeCommand =
            new RoutedUICommand(Localize.Me("Labels display mode"), "PieChartLabelsDisplayModeCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses what the pie chart labels show.
        /// </summary>
        public static readonly RoutedUICommand PieChartLabelsModeCommand =
            new RoutedUICommand(Localize.Me("Labels mode"), "PieChartLabelsModeCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that sets the start angle of pie charts.
        /// </summary>
        public static readonly RoutedUICommand StartAngleCommand =
            new RoutedUICommand(Localize.Me("Start angle"), "StartAngleCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses the sweep direction of pie charts.
        /// </summary>
        public static readonly RoutedUICommand SweepDirectionCommand =
            new RoutedUICommand(Localize.Me("Sweep direction"), "SweepDirectionCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that shows or hides the polar lines of radar charts.
        /// </summary>
        public static readonly RoutedUICommand PolarLineVisibilityCommand =
            new RoutedUICommand(Localize.Me("Polar lines"), "PolarLineVisibilityCommand", typeof(CustomCommands));

        /// <summary>
        /// The command that chooses the hover mode of radar charts.
        /// </summary>
        public static readonly RoutedUICommand RadarHoverModeCommand =
            new RoutedUICommand(Localize.Me("Hover mode"), "RadarHoverModeCommand", typeof(CustomCommands));
    }
}
