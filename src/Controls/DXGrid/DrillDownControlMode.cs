namespace BoardToolbox.Controls.DXGrid
{
    public enum DrillDownControlMode
    {
        /// <summary>
        /// Default value (0); the other modes reuse the same grid for the procedure debugger and
        /// tile layout.
        /// </summary>
        Drilldown,
        ProcedureDebugger,
        TileLayout,

        /// <summary>
        /// The drill-down stands in a window of its own; only then does it show the button that
        /// opens its layout.
        /// </summary>
        Windowed
    }
}
