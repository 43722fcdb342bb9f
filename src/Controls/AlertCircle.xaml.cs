/*
 * Round alert marker whose fill brush is the CircleBrush dependency property. It can be set
 * through the constructor or by binding, and it stays null until set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for AlertCircle.xaml
    /// </summary>
    public partial class AlertCircle
    {

        public AlertCircle()
        {
            InitializeComponent();
        }

        public AlertCircle(Brush background)
        {
            // Set before InitializeComponent, so the brush is already in place when the markup
            // loads.
            CircleBrush = background;
            InitializeComponent();
        }

        public Brush CircleBrush
        {
            get { return (Brush)GetValue(CircleBrushProperty); }
            set { SetValue(CircleBrushProperty, value); }
        }
        private static readonly DependencyProperty CircleBrushProperty =
            DependencyProperty.Register("CircleBrush", typeof(Brush), typeof(AlertCircle)); 
    }
}
