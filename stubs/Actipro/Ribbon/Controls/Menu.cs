// Stand-in for Actipro's ribbon control library: the ribbon menu, a list of ribbon items.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon menu: a WPF menu that lists its items one below the other and is not the main
    /// menu of its window.
    /// </summary>
    public class Menu : System.Windows.Controls.Menu
    {
        /// <summary>
        /// Identifies the <see cref="ItemVariantSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemVariantSizeProperty =
            DependencyProperty.Register("ItemVariantSize", typeof(VariantSize), typeof(Menu),
                new FrameworkPropertyMetadata(VariantSize.Normal));

        static Menu()
        {
            var panel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(System.Windows.Controls.StackPanel)));
            panel.Seal();
            ItemsPanelProperty.OverrideMetadata(typeof(Menu), new FrameworkPropertyMetadata(panel));
            IsMainMenuProperty.OverrideMetadata(typeof(Menu), new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// The size in which the items are shown.
        /// </summary>
        public VariantSize ItemVariantSize
        {
            get { return (VariantSize)GetValue(ItemVariantSizeProperty); }
            set { SetValue(ItemVariantSizeProperty, value); }
        }
    }
}
