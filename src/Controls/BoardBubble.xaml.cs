/*
 * A WPF user control that holds a bubble's name, description, tooltip visibility and stroke as
 * plain properties that raise PropertyChanged, alongside a Fill dependency property. The
 * constructor stores the name and description, chooses the tooltip visibility from them, and only
 * then calls InitializeComponent to load the XAML.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using BoardUILibrary;

namespace BoardToolbox.Controls
{
    public partial class BoardBubble : UserControl, INotifyPropertyChanged, IBoardBubble
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One static brush is shared by every instance as the registered default for Fill, so
        /// instances that never set Fill use this opaque color.
        /// </summary>
        private static readonly Brush defaultBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x2B, 0x65, 0xB0));
        /// <summary>
        /// Fill uses the dependency property system for change tracking, so it does not call
        /// NotifyPropertyChanged the way the plain properties do.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
        DependencyProperty.Register("Fill", typeof(Brush), typeof(BoardBubble),
          new FrameworkPropertyMetadata(defaultBrush));

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary>
        /// Stroke has no initializer, so it stays null until a caller assigns it.
        /// </summary>
        private Brush m_stroke;
        public Brush Stroke
        {
            get { return m_stroke; }
            set
            {
                m_stroke = value;
                NotifyPropertyChanged("Stroke");
            }
        }


        private System.Windows.Visibility m_toolTipVisibility;
        private string m_bubbleDescription;
        private string m_bubbleName;
        
        public BoardBubble(string bubbleName, string bubbleDescription)
        {
            BubbleName = bubbleName;
            BubbleDescription = bubbleDescription;

            // The tooltip shows if either string is non-empty; it is collapsed only when both are
            // null or empty.
            if (!string.IsNullOrEmpty(bubbleName) || !string.IsNullOrEmpty(bubbleDescription))
            {
                ToolTipVisibility = System.Windows.Visibility.Visible;
            }
            else {
                ToolTipVisibility = System.Windows.Visibility.Collapsed; }
            InitializeComponent();
        }

        public string BubbleName
        {
            get { return m_bubbleName; }
            set
            {
                m_bubbleName = value;
                NotifyPropertyChanged("BubbleName");
            }
        }
        public string BubbleDescription
        {
            get { return m_bubbleDescription; }
            set
            {
                m_bubbleDescription = value;
                NotifyPropertyChanged("BubbleDescription");
            }
        }
        public System.Windows.Visibility ToolTipVisibility
        {
            get { return m_toolTipVisibility; }
            set
            {
                m_toolTipVisibility = value;
                NotifyPropertyChanged("ToolTipVisibility");
            }
        }
        /// <summary>
        /// The string passed in must match the property name exactly, or bound targets will not
        /// refresh.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string info)
        {

            if (PropertyChanged != null)
            {

                PropertyChanged(
                  this,
                  new PropertyChangedEventArgs(info));
            }


        }
    }
}
