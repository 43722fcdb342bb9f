// Stand-in for DevExpress's WPF grid: the columns of a grid control.
namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The columns of a grid control, in the order they were added.
    /// </summary>
    public class GridColumnCollection : AssignableCollection<GridColumn>
    {
    }
}
