namespace BoardToolbox.Controls
{
    /// <summary>
    /// Changing the layout of the selectors (summarized is vertical and vertical is tabular)
    /// </summary>
    public enum SelectorType
    {
        /// <summary>
        /// Default value (0) of a SelectorType field; Summarized is laid out vertically.
        /// </summary>
        Summarized,
        /// <summary>
        /// previously called tabular
        /// </summary>
        Vertical
    }
}
