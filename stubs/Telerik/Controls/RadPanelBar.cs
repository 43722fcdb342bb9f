// Stand-in for Telerik UI for WPF: the panel bar (an accordion of items). Its items are shown in a
// scrolling list; no expand animation.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A list of headed items that scrolls vertically.
    /// </summary>
    public class RadPanelBar : ItemsControl
    {
        /// <summary>
        /// Gives the bar its scrolling template.
        /// </summary>
        public RadPanelBar()
        {
            var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer));
            scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(RadPanelBar)) { VisualTree = scrollViewer };
        }

        /// <summary>
        /// The scroll viewer of the bar's template, or null before the template is applied.
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            get { return this.FindChildByType<ScrollViewer>(); }
        }

        /// <summary>
        /// Each item is shown in a <see cref="RadPanelBarItem"/>.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadPanelBarItem();
        }

        /// <summary>
        /// An item that is already a <see cref="RadPanelBarItem"/> is its own container.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadPanelBarItem;
        }
    }

    /// <summary>
    /// A headed item of a <see cref="RadPanelBar"/>; the items under it are headed items too.
    /// </summary>
    public class RadPanelBarItem : HeaderedItemsControl
    {
        /// <summary>
        /// Each item is shown in a <see cref="RadPanelBarItem"/>.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadPanelBarItem();
        }

        /// <summary>
        /// An item that is already a <see cref="RadPanelBarItem"/> is its own container.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadPanelBarItem;
        }
    }
}
