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
        TileLayout
    }
}
