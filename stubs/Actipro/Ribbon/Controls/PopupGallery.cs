// Stand-in for Actipro's ribbon control library: the ribbon gallery that opens in a popup.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon gallery in a popup: a WPF combo box whose items can be grouped by the category each
    /// one carries, and whose command runs with the item the user picks and can report the item to
    /// select.
    /// </summary>
    public class PopupGallery : System.Windows.Controls.ComboBox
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
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(PopupGallery),
                new FrameworkPropertyMetadata(null, OnCommandChanged));

        private readonly ValueCommandSupport m_commandSupport;

        /// <summary>
        /// Creates a gallery that shows a header above each category.
        /// </summary>
        public PopupGallery()
        {
            m_commandSupport = new ValueCommandSupport(this, value => SetCurrentValue(SelectedItemProperty, value));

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

        /// <summary>
        /// The command run with the picked item.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Enabled only while the command can run.
        /// </summary>
        protected override bool IsEnabledCore
        {
            get { return base.IsEnabledCore && (m_commandSupport == null || m_commandSupport.CanExecute); }
        }

        /// <summary>
        /// Runs the command with an item the user picked.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem != null && (IsDropDownOpen || IsKeyboardFocusWithin))
                m_commandSupport.Execute(SelectedItem);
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

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gallery = (PopupGallery)d;
            gallery.m_commandSupport.OnCommandChanged(e.NewValue as ICommand);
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
