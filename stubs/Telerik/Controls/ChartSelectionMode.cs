// Stand-in for Telerik UI for WPF: how many chart items may be selected at once.
namespace Telerik.Windows.Controls
{
    /// <summary>
    /// How many chart items may be selected at once.
    /// </summary>
    public enum ChartSelectionMode
    {
        /// <summary>No item can be selected.</summary>
        None,

        /// <summary>Any number of items can be selected.</summary>
        Multiple
    }
}
