namespace BoardToolbox.Controls
{
    /// <summary>
    /// The tools for Pagers and Indicators
    /// </summary>
    public enum SelectedTool
    {
        /// <summary>
        /// First member, so it is the default value (0) of a SelectedTool field.
        /// </summary>
        RubberBand,
        Move,
        Pointer
    }
}
