/*
 * Provides the chart ribbon's commands as static RibbonCommand instances, each created on first
 * use with a name, the Ribbon type as owner and, for most of them, a text passed through
 * Localize.Me. Every getter follows one pattern. On first read it builds the command and stores it
 * in its private static backing field, and every later read returns that stored instance. All XAML
 * bindings and handlers that reference a property therefore act on the same command object.
 * Commands share no state with one another, and no call order is needed.
 */
namespace BoardToolbox.Controls {
    using ActiproSoftware.Windows.Controls.Ribbon;
    using ActiproSoftware.Windows.Controls.Ribbon.Input;
    using BoardUtilities.Globalization;

    /// <summary>
    /// Holds only static members, so an instance carries nothing; callers use the properties
    /// through the type itself.
    /// </summary>
    public class NewChartControlCommands {
        #region Properties

        /// <summary>
        /// Stays null until SwitchDefaultCombineModeCommand is first read, then keeps the single
        /// instance that getter returns.
        /// </summary>
        private static RibbonCommand _switchDefaultCombineModeCommand;
        public static RibbonCommand SwitchDefaultCombineModeCommand {
            // The ?? operator returns the stored command when one exists; otherwise the assignment
            // both stores the new command and yields it as the result. The command name is
            // DefaultCombineMode, without the Switch prefix the property has, so anything looking
            // the command up by name must use the string given here.
            get { return _switchDefaultCombineModeCommand ?? (_switchDefaultCombineModeCommand = new RibbonCommand("DefaultCombineMode", typeof (Ribbon), Localize.Me("DefaultCombineMode"))); }
        }

        private static RibbonCommand _chartBackgroundCommand;

        public static RibbonCommand ChartBackgroundCommand {
            get { return _chartBackgroundCommand ?? (_chartBackgroundCommand = new RibbonCommand("ChartBackgroundCommand", typeof(Ribbon), Localize.Me("Background"))); }
        }

        private static RibbonCommand _chartDefaultBackgroundCommand;

        public static RibbonCommand ChartDefaultBackgroundCommand {
            // The name ChartDefaultBackgroundCommand and the text Default Background are separate
            // arguments and need not match; only the text goes through Localize.Me.
            get { return _chartDefaultBackgroundCommand ?? (_chartDefaultBackgroundCommand = new RibbonCommand("ChartDefaultBackgroundCommand", typeof(Ribbon), Localize.Me("Default Background"))); }
        }

        private static RibbonCommand _currentPaletteCommand;

        public static RibbonCommand CurrentPaletteCommand {
            get { return _currentPaletteCommand ?? (_currentPaletteCommand = new RibbonCommand("CurrentPaletteCommand", typeof(Ribbon), Localize.Me("Palette"))); }
        }

        private static RibbonCommand _switchRowColumnCommand;

        public static RibbonCommand SwitchRowColumnCommand {
            get { return _switchRowColumnCommand ?? (_switchRowColumnCommand = new RibbonCommand("SwitchRowColumnCommand", typeof(Ribbon), Localize.Me("Switch Row/Column"))); }
        }

        private static RibbonCommand _switchOrientationCommand;

        public static RibbonCommand SwitchOrientationCommand {
            get { return _switchOrientationCommand ?? (_switchOrientationCommand = new RibbonCommand("SwitchOrientationCommand", typeof(Ribbon), Localize.Me("Switch orientation"))); }
        }

        private static RibbonCommand _markerTypeCommand;

        public static RibbonCommand MarkerTypeCommand {
            get { return _markerTypeCommand ?? (_markerTypeCommand = new RibbonCommand("MarkerTypeCommand", typeof(Ribbon), Localize.Me("Marker Type"))); }
        }

        private static RibbonCommand _showAllMarkersValueCommand;

        public static RibbonCommand ShowAllMarkersValueCommand {
            get { return _showAllMarkersValueCommand ?? (_showAllMarkersValueCommand = new RibbonCommand("ShowAllMarkersValueCommand", typeof(Ribbon), Localize.Me("Marker Values"))); }
        }

        private static RibbonCommand _markersRotationAngleCommand;

        public static RibbonCommand MarkersRotationAngleCommand {
            get { return _markersRotationAngleCommand ?? (_markersRotationAngleCommand = new RibbonCommand("MarkersRotationAngleCommand", typeof(Ribbon), Localize.Me("Markers Rotation Angle"))); }
        }

        private static RibbonCommand _axesConfigurationCommand;

        public static RibbonCommand AxesConfigurationCommand {
            get { return _axesConfigurationCommand ?? (_axesConfigurationCommand = new RibbonCommand("AxesConfigurationCommand", typeof (Ribbon), Localize.Me("Axes Configuration"))); }
        }

        private static RibbonCommand _hideZerosCommand;

        public static RibbonCommand HideZerosCommand {
            get { return _hideZerosCommand ?? (_hideZerosCommand = new RibbonCommand("HideZerosCommand", typeof (Ribbon), Localize.Me("Hide Zeros"))); }
        }

        private static RibbonCommand _selectChartTypeCommand;

        public static RibbonCommand SelectChartTypeCommand {
            // Unlike the other commands, this one gets no third argument, so no Localize.Me text
            // is supplied, and its name contains spaces.
            get { return _selectChartTypeCommand ?? (_selectChartTypeCommand = new RibbonCommand("Select Chart Type", typeof (Ribbon))); }
        }

        private static RibbonCommand _changeCrosshairVisibilityCommand;

        public static RibbonCommand ChangeCrosshairVisibilityCommand {
            // The name CrosshairVisibility drops the Change prefix and Command suffix of the
            // property, and the text is a full instruction sentence rather than a short label; the
            // zoom and drag commands below follow the same style.
            get { return _changeCrosshairVisibilityCommand ?? (_changeCrosshairVisibilityCommand = new RibbonCommand("CrosshairVisibility", typeof (Ribbon), Localize.Me("Choose the Crosshair visibility."))); }
        }

        private static RibbonCommand _changeZoomModeCommand;

        public static RibbonCommand ChangeZoomModeCommand {
            get { return _changeZoomModeCommand ?? (_changeZoomModeCommand = new RibbonCommand("ZoomMode", typeof (Ribbon), Localize.Me("Choose which axis to enable the zoom."))); }
        }

        private static RibbonCommand _changeDragModeCommand;

        public static RibbonCommand ChangeDragModeCommand {
            get { return _changeDragModeCommand ?? (_changeDragModeCommand = new RibbonCommand("DragMode", typeof (Ribbon), Localize.Me("Choose the behaviour to apply while dragging the mouse on chart."))); }
        }

        private static RibbonCommand _enableTrackBallBehaviourCommand;

        public static RibbonCommand EnableTrackBallBehaviourCommand {
            // The name IsTrackBallBehaviourEnabled is worded as a flag and does not match the
            // property name EnableTrackBallBehaviourCommand.
            get { return _enableTrackBallBehaviourCommand ?? (_enableTrackBallBehaviourCommand = new RibbonCommand("IsTrackBallBehaviourEnabled", typeof (Ribbon), Localize.Me("Enable or disable the trackball."))); }
        }

        private static RibbonCommand _cartesianHoverModeCommand;

        public static RibbonCommand CartesianHoverModeCommand {
            // The Cartesian, pie chart and radar hover commands all pass the same Hover Mode text
            // but distinct names, so they remain three separate command objects.
            get { return _cartesianHoverModeCommand ?? (_cartesianHoverModeCommand = new RibbonCommand("CartesianHoverModeCommand", typeof (Ribbon), Localize.Me("Hover Mode"))); }
        }

        private static RibbonCommand _pieChartHoverModeCommand;

        public static RibbonCommand PieChartHoverModeCommand {
            get { return _pieChartHoverModeCommand ?? (_pieChartHoverModeCommand = new RibbonCommand("PieChartHoverModeCommand", typeof (Ribbon), Localize.Me("Hover Mode"))); }
        }

        private static RibbonCommand _pieChartLabelsDisplayModeCommand;

        public static RibbonCommand PieChartLabelsDisplayModeCommand {
            // The two pie chart label commands have similar names but different texts, Display
            // Mode here and Display info in the next one.
            get { return _pieChartLabelsDisplayModeCommand ?? (_pieChartLabelsDisplayModeCommand = new RibbonCommand("PieChartLabelsDisplayModeCommand", typeof (Ribbon), Localize.Me("Display Mode"))); }
        }

        private static RibbonCommand _pieChartLabelsModeCommand;

        public static RibbonCommand PieChartLabelsModeCommand {
            get { return _pieChartLabelsModeCommand ?? (_pieChartLabelsModeCommand = new RibbonCommand("PieChartLabelsModeCommand", typeof (Ribbon), Localize.Me("Display info"))); }
        }

        private static RibbonCommand _startAngleCommand;

        public static RibbonCommand StartAngleCommand {
            get { return _startAngleCommand ?? (_startAngleCommand = new RibbonCommand("StartAngleCommand", typeof(Ribbon), Localize.Me("Start Angle"))); }
        }

        private static RibbonCommand _sweepDirectionCommand;

        public static RibbonCommand SweepDirectionCommand
        {
            // The name SweepDirection has no Command suffix, unlike most neighbouring commands.
            get { return _sweepDirectionCommand ?? (_sweepDirectionCommand = new RibbonCommand("SweepDirection", typeof(Ribbon), Localize.Me("Sweep Direction"))); }
        }

        private static RibbonCommand _polarLineVisibilityCommand;

        public static RibbonCommand PolarLineVisibilityCommand {
            // The property speaks of polar line visibility while the text passed to Localize.Me is
            // Grid Visibility.
            get { return _polarLineVisibilityCommand ?? (_polarLineVisibilityCommand = new RibbonCommand("PolarLineVisibilityCommand", typeof(Ribbon), Localize.Me("Grid Visibility"))); }
        }

        private static RibbonCommand _radarHoverModeCommand;

        public static RibbonCommand RadarHoverModeCommand {
            // Last of the hover-mode commands, it reuses the Hover Mode text under its own name
            // RadarHoverModeCommand, so it is a separate instance from the Cartesian and pie chart
            // ones.
            get { return _radarHoverModeCommand ?? (_radarHoverModeCommand = new RibbonCommand("RadarHoverModeCommand", typeof(Ribbon), Localize.Me("Hover Mode"))); }
        }

        #endregion
    }
}
