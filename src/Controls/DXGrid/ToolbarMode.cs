namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// The toolbar displays a number of buttons to export data for example
    /// There are three modes : default (all), select (print only) and dataentry toolbar (autoupdate & commit transaction)
    /// </summary>
    public enum ToolbarMode
    {
        /// <summary>
        /// Default value (0): shows all toolbar buttons.
        /// </summary>
        Full,
        Select,
        /// <summary>
        /// Adds the auto-update and commit-transaction buttons used for data entry.
        /// </summary>
        Dataentry
    }
}
