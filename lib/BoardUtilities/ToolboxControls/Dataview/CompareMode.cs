using System;

namespace BoardClientLibrary.ToolboxControls.Dataview
{
    /// <summary>
    /// How the values of a grid column are compared when the column is sorted.
    /// </summary>
    public enum CompareMode
    {
        /// <summary>
        /// As text, ignoring case.
        /// </summary>
        Text,

        /// <summary>
        /// As numbers.
        /// </summary>
        Number,

        /// <summary>
        /// As dates.
        /// </summary>
        Date,
    }
}
