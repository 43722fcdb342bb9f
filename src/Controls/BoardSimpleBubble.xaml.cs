/*
 * A content control drawn as a bubble. Fill is a dependency property that is red unless it is set.
 * Stroke and BubbleDescription are plain CLR properties that raise PropertyChanged through
 * NotifyPropertyChanged rather than going through the WPF property system.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public partial class BoardSimpleBubble : ContentControl, INotifyPropertyChanged, IBoardBubble
    {
        /// <summary>
        /// Registered as a dependency property, so Fill can be bound, styled or animated, and WPF
        /// reports its changes without NotifyPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof(Brush), typeof(BoardSimpleBubble), new FrameworkPropertyMetadata(Brushes.Red));

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        private Brush m_stroke;
        public Brush Stroke
        {
            // A null backing field reads back as light gray, so assigning null brings back the
            // default on the next read instead of returning null.
            get { return m_stroke ?? Brushes.LightGray; }
            set { m_stroke = value; NotifyPropertyChanged("Stroke"); }
        }

        private string m_BubbleDescription;
        public string BubbleDescription
        {
            get { return m_BubbleDescription; }
            set { m_BubbleDescription = value; NotifyPropertyChanged("BubbleDescription"); }
        }

        public BoardSimpleBubble()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string info)
        {
            // With no subscribers the event is null, and the notification is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
