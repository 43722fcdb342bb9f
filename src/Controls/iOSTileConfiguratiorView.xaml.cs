using System.Windows.Controls;

namespace BoardToolbox.Controls
{
    public partial class iOSTileConfiguratorView : UserControl
    {
        /// <summary>
        /// Loads the XAML view: the tile of a mobile screen, bound to its view model.
        /// </summary>
        public iOSTileConfiguratorView()
        {
            InitializeComponent();
        }
    }
}
