// Stand-in for the Infragistics WPF 12.1 enumerations of Infragistics.Windows.Controls that
// BoardToolbox uses, written from its calls.
namespace Infragistics.Windows.Controls
{
    /// <summary>
    /// How the containers of records and cells are generated.
    /// </summary>
    public enum ItemContainerGenerationMode
    {
        /// <summary>Containers are reused for the items that scroll into view.</summary>
        Recycle
    }

    /// <summary>
    /// The sort state of a field.
    /// </summary>
    public enum SortStatus
    {
        /// <summary>The field is not sorted.</summary>
        NotSorted,

        /// <summary>The field is sorted in ascending order.</summary>
        Ascending,

        /// <summary>The field is sorted in descending order.</summary>
        Descending
    }
}
