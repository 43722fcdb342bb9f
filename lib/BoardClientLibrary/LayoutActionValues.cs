using System;
using BoardSharedStructures;
using Procedures;

namespace BoardClientLibrary
{
    /// <summary>
    /// The action a layout's value names, for a button or label whose action comes from its
    /// layout: an address to open, a screen to go to, or a procedure to run.
    /// </summary>
    public class LayoutActionValues
    {
        /// <summary>
        /// Gets or sets whether the layout's value names an action.
        /// </summary>
        public bool IsActionValueLayout { get; set; }

        /// <summary>
        /// Gets or sets the address to open, if the value is one.
        /// </summary>
        public string NavigateUrl { get; set; }

        /// <summary>
        /// Gets or sets the screen to go to, if the value names one.
        /// </summary>
        public Guid ScreenId { get; set; }

        /// <summary>
        /// Gets or sets the procedure to run, if the value names one.
        /// </summary>
        public CoreProcedure CoreProcedure { get; set; }
    }
}
