// Stand-in for Telerik UI for WPF: a range between two values, as the time bar selects it.
namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The values from <see cref="Start"/> to <see cref="End"/>.
    /// </summary>
    public struct SelectionRange<T>
    {
        /// <summary>
        /// Creates the range from start to end.
        /// </summary>
        public SelectionRange(T start, T end) : this()
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// The first value of the range.
        /// </summary>
        public T Start { get; private set; }

        /// <summary>
        /// The last value of the range.
        /// </summary>
        public T End { get; private set; }
    }
}
