/*
 * Code-behind for a flat menu list; it only stops the list's selection events from travelling
 * further up the element tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for FlatItemsMenu.xaml
    /// </summary>
    public partial class FlatItemsMenu : UserControl
    {
        public FlatItemsMenu()
        {
            InitializeComponent();
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marking the routed event handled keeps ancestor selectors from reacting to this
            // list's selection.
            e.Handled = true;
        }
    }
}
