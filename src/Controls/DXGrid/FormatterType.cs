namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// The engine handles two kind of formatter
    /// </summary>
    public enum FormatterType
    {
        /// <summary>
        /// the formatter attached to a specifi Block (Header,Footer, Selection], e.g. specific formula (PaC-level0)
        /// </summary>
        Block,

        /// <summary>
        /// the formatter is used the all cells of the column (because it depends on each cell value)
        /// </summary>
        CellTemplate
    }
}
