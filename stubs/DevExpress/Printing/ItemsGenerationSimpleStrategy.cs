// Stand-in for DevExpress's WPF grid: generates the printed items of a view one by one.
namespace DevExpress.Xpf.Grid.Printing
{
    /// <summary>
    /// Generates a view's printed items one after the other, with no virtualization.
    /// </summary>
    public class ItemsGenerationSimpleStrategy
    {
        /// <summary>
        /// Makes the strategy for <paramref name="view"/>.
        /// </summary>
        public ItemsGenerationSimpleStrategy(TableView view)
        {
            View = view;
        }

        internal TableView View { get; private set; }
    }
}
