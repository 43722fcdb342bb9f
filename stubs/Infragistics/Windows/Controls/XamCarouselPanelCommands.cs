// Stand-in for the Infragistics WPF 12.1 carousel panel commands, written from the way BoardToolbox
// calls them.
using System.Windows.Input;

namespace Infragistics.Windows.Controls
{
    /// <summary>
    /// The commands a <see cref="XamCarouselPanel"/> executes.
    /// </summary>
    public static class XamCarouselPanelCommands
    {
        private static readonly RoutedCommand s_NavigateToNextItem = new RoutedCommand("NavigateToNextItem", typeof(XamCarouselPanelCommands));
        private static readonly RoutedCommand s_NavigateToPreviousItem = new RoutedCommand("NavigateToPreviousItem", typeof(XamCarouselPanelCommands));

        /// <summary>
        /// Moves the carousel forward by one item.
        /// </summary>
        public static RoutedCommand NavigateToNextItem
        {
            get { return s_NavigateToNextItem; }
        }

        /// <summary>
        /// Moves the carousel back by one item.
        /// </summary>
        public static RoutedCommand NavigateToPreviousItem
        {
            get { return s_NavigateToPreviousItem; }
        }
    }
}
