using System;
using BoardSharedStructures;

namespace BoardServerInterface
{
    /// <summary>
    /// What the server sends back when it runs the layouts of a screen for the web and mobile
    /// clients: the filters the layouts ran under.
    /// </summary>
    public class BoardLayoutDirectProxyResult
    {
        /// <summary>
        /// Gets or sets the filters the layouts ran under.
        /// </summary>
        public ClientFilters clientFilters { get; set; }
    }
}
