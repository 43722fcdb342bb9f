namespace BoardToolbox.Controls
{
    using ActiproSoftware.Windows.Controls.Ribbon;
    using ActiproSoftware.Windows.Controls.Ribbon.Input;

    using BoardClientLibrary;

    using BoardUtilities.Globalization;

    /// <summary>
    /// This class holds the commands in a heatmap control. The commands are static variables so that they are accessible
    /// at all times. They contain localized text in their descriptions, which allows building quickly a localized 
    /// ribbon without the need to repeat text that is available in code (thus, less error prone)
    /// </summary>
    /// <remarks> 
    /// All commands are initialized at first reference (for example, RotateGroupsLabels), 
    /// so that every ribbon item will have a working command.
    /// </remarks>
    class HeatmapControlCommands
    {
        private static RibbonCommand _rotateGroupsLabels;
        public static RibbonCommand RotateGroupsLabels
        {
            get
            {
                // Created lazily on first read and cached, so the XAML binding and every ribbon
                // item share one instance. The name string must match the one used in the
                // configurator handlers.
                return _rotateGroupsLabels ??
                       (_rotateGroupsLabels =
                       new RibbonCommand("RotateGroupsLabels", typeof(Ribbon), Localize.Me("Rotate labels"),
                           WorkspaceCommands.IconsBaseDir + @"32/Refresh.png",
                           WorkspaceCommands.IconsBaseDir + @"16/Refresh.png",
                           Localize.Me("Rotate the labels of groups")));
            }
        }
    }
}
