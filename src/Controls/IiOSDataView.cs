using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// This interface allows accessing to the data used by a control displaying data (to render or analyse it)
    /// </summary>
    public interface IiOSDataView
    {
        /// <summary>
        /// The control properties
        /// </summary>
        DataViewConfigurationProperties DataViewConfigurationProperties
        {
            // Read-only; callers read the configuration through this interface and never replace
            // it.
            get;
        }

        /// <summary>
        /// The visualization layout (list of Blocks)
        /// </summary>
        Layout Layout
        {
            // Read-only; the blocks returned here are the ones GetLastLayoutAnalysis keys by Guid.
            get;
        }

        /// <summary>
        /// The data table
        /// </summary>
        BoardUtilities.BoardDataTable Table
        {
            // Read-only access to the data behind the control, used both to render and to analyse
            // it.
            get;
        }

        /// <summary>
        /// Returns the layoutBlockParams computed by analysis (style, alignment, format...)
        /// </summary>
        /// <param name="clientFilters"></param>
        /// <returns></returns>
        System.Collections.Generic.Dictionary<System.Guid, LayoutBlockParams> GetLastLayoutAnalysis(ClientFilters clientFilters);
    }
}
