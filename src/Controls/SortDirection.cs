using System.ComponentModel;

namespace BoardToolbox.Controls
{
    // Summary:
    //     Specifies the direction in which to sort the elements of the page group.
    public enum SortDirection
    {
        // Summary:
        //     Sort in ascending order of row values.
        [Description("Ascending")]
        Ascending = 0,
        //
        // Summary:
        //     Sort in descending order of row values.
        [Description("Descending")]
        Descending = 1
    }
}
