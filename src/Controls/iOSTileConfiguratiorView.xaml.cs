using System.Windows.Controls;

namespace BoardToolbox.Controls
{
    public partial class iOSTileConfiguratorView : UserControl
    {
        /// <summary>
        /// Code-behind that only loads the XAML view, which declares no content of its own.
        /// </summary>
        public iOSTileConfiguratorView()
        {
            InitializeComponent();
        }
    }
}
