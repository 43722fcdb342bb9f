// Stand-in for Telerik UI for WPF: the legend. It lists its items with its item template, or
// with the template its selector picks for each item.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Lists legend items, usually a chart's.
    /// </summary>
    public class RadLegend : Control
    {
        /// <summary>
        /// The items listed.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items", typeof(IEnumerable), typeof(RadLegend), new PropertyMetadata(null));

        /// <summary>
        /// The template of each item.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(RadLegend), new PropertyMetadata(null));

        /// <summary>
        /// Picks the template of each item when no item template is set.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateSelectorProperty = DependencyProperty.Register(
            "ItemTemplateSelector", typeof(DataTemplateSelector), typeof(RadLegend), new PropertyMetadata(null));

        /// <summary>
        /// Gives the legend a template that lists the items.
        /// </summary>
        public RadLegend()
        {
            var list = new FrameworkElementFactory(typeof(ItemsControl));
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items") { RelativeSource = RelativeSource.TemplatedParent });
            list.SetBinding(ItemsControl.ItemTemplateProperty, new Binding("ItemTemplate") { RelativeSource = RelativeSource.TemplatedParent });
            list.SetBinding(ItemsControl.ItemTemplateSelectorProperty, new Binding("ItemTemplateSelector") { RelativeSource = RelativeSource.TemplatedParent });
            Template = new ControlTemplate(typeof(RadLegend)) { VisualTree = list };
        }

        /// <summary>
        /// Gets or sets the items listed.
        /// </summary>
        public IEnumerable Items
        {
            get { return (IEnumerable)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of each item.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets what picks the template of each item.
        /// </summary>
        public DataTemplateSelector ItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }
    }
}
