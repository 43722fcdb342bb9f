/*
 * Code-behind for a vertical screen menu. A list selection raises NodeClicked with the chosen
 * SiteMapNode, and the selection is cleared right away so the same node stays clickable.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for VerticalScreensMenu.xaml
    /// </summary>
    public partial class VerticalScreensMenu : UserControl
    {
        private Orientation _orientation;
        public Orientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                _orientation = value;
            }
        }

        /// <summary>
        /// Kept in a plain field; nothing in this class reads it.
        /// </summary>
        private Point _renderTransformOrigin;
        public Point RenderTransformOrigin
        {
            get 
            { 
                return _renderTransformOrigin; 
            }
            set
            {
                _renderTransformOrigin = value;
            }
        }


        public event SiteMapNodeEventHandler NodeClicked;

        public VerticalScreensMenu()
        {
            InitializeComponent();
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SiteMapNode node = ((ListBox)sender).SelectedItem as SiteMapNode;
            ((ListBox)sender).SelectedItem = null;
            // The event is marked handled only when a listener actually got the node.
            if (node != null && NodeClicked != null)
            {
                SiteMapNodeEventArgs args = new SiteMapNodeEventArgs(node);
                NodeClicked(this, args);
                e.Handled = true;
            }
        }
    }
}
