using System.Windows;
using System.Windows.Controls;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for MenuControl.xaml
    /// </summary>
    public partial class MenuControl : UserControl
    {
        /// <summary>
        /// Hosts the menu defined in its XAML.
        /// </summary>
        public MenuControl()
        {
            InitializeComponent();
        }
    }
}
