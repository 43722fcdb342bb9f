/*
 * Code-behind for a XAML user control; the constructor only loads the markup.
 */
using System.Windows.Controls;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for iOSScreenCompilerView.xaml
    /// </summary>
    public partial class iOSScreenCompilerView : UserControl
    {
        public iOSScreenCompilerView()
        {
            this.InitializeComponent();
        }
    }
}
