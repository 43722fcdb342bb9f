// Stand-in for DevExpress's WPF grid: a row handle wrapped as an object.
namespace DevExpress.Xpf.Data
{
    /// <summary>
    /// A grid row handle as an object, as a RowData holds it.
    /// </summary>
    public class RowHandle
    {
        /// <summary>
        /// Wraps <paramref name="value"/>.
        /// </summary>
        public RowHandle(int value)
        {
            Value = value;
        }

        /// <summary>
        /// The row handle.
        /// </summary>
        public int Value { get; private set; }
    }
}
