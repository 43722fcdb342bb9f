// Stand-in for Actipro's ribbon control library: the ribbon gallery that opens in a popup.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon gallery in a popup: a WPF combo box whose items can be grouped by the category each
    /// one carries, and whose command runs with the item the user picks and can report the item to
    /// select.
    /// </summary>
    public class PopupGallery : Primitives.CommandComboBoxBase
    {
        /// <summary>
        /// Identifies the Category attached property: the category under which an item is shown.
        /// </summary>
        public static readonly DependencyProperty CategoryProperty =
            DependencyProperty.RegisterAttached("Category", typeof(string), typeof(PopupGallery));

        /// <summary>
        /// Identifies the <see cref="CategorizedItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CategorizedItemsSourceProperty =
            DependencyProperty.Register("CategorizedItemsSource", typeof(IEnumerable), typeof(PopupGallery),
                new FrameworkPropertyMetadata(null, OnCategorizedItemsSourceChanged));

        /// <summary>
        /// Creates a gallery that shows a header above each category.
        /// </summary>
        public PopupGallery()
        {
            var header = new FrameworkElementFactory(typeof(TextBlock));
            header.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            header.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
            GroupStyle.Add(new GroupStyle { HeaderTemplate = new DataTemplate { VisualTree = header } });
        }

        /// <summary>
        /// The items, shown grouped by their Category attached property.
        /// </summary>
        public IEnumerable CategorizedItemsSource
        {
            get { return (IEnumerable)GetValue(CategorizedItemsSourceProperty); }
            set { SetValue(CategorizedItemsSourceProperty, value); }
        }

        private static void OnCategorizedItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gallery = (PopupGallery)d;
            var items = e.NewValue as IEnumerable;
            if (items == null)
            {
                gallery.ClearValue(ItemsSourceProperty);
                return;
            }

            var list = items as IList;
            if (list == null)
            {
                var copy = new ArrayList();
                foreach (var item in items)
                    copy.Add(item);
                list = copy;
            }

            var view = new ListCollectionView(list);
            view.GroupDescriptions.Add(new CategoryGroupDescription());
            gallery.ItemsSource = view;
        }

        /// <summary>
        /// Groups items by the Category attached property they carry.
        /// </summary>
        private sealed class CategoryGroupDescription : GroupDescription
        {
            public override object GroupNameFromItem(object item, int level, CultureInfo culture)
            {
                var element = item as DependencyObject;
                return element == null ? null : element.GetValue(CategoryProperty);
            }
        }
    }
}
