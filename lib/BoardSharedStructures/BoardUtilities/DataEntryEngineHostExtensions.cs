using System;
using System.Collections.Generic;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// The data of a data-entry host, as the engine's overrides read it.
    /// </summary>
    public static class DataEntryEngineHostExtensions
    {
        /// <summary>
        /// The host's layout.
        /// </summary>
        public static Layout GetLayout(this IDataEntryEngineHost host)
        {
            return host == null ? null : host.Layout;
        }

        /// <summary>
        /// The result the host shows.
        /// </summary>
        public static LayoutResponse GetResult(this IDataEntryEngineHost host)
        {
            return host == null ? null : host.Result;
        }

        /// <summary>
        /// The host's table of cells.
        /// </summary>
        public static IBoardDataTable GetTable(this IDataEntryEngineHost host)
        {
            return host == null ? null : host.Table;
        }

        /// <summary>
        /// What the last analysis of the host's layout found out about each block.
        /// </summary>
        public static Dictionary<Guid, LayoutBlockParams> GetLastLayoutAnalysis(this IDataEntryEngineHost host)
        {
            return host == null ? null : host.LastLayoutAnalysis;
        }
    }
}
