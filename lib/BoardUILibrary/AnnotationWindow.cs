using System.Windows;
using System.Windows.Controls;
using BoardClientLibrary;

namespace BoardUILibrary
{
    /// <summary>
    /// Shows the annotation of a control, read only. The caller puts its own closing buttons in the
    /// place returned by <see cref="GetButtonsPlaceHolder"/>.
    /// </summary>
    public class AnnotationWindow : UserControl
    {
        private readonly FlowDocumentScrollViewer m_Viewer = new FlowDocumentScrollViewer
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Margin = new Thickness(10)
        };
        private readonly StackPanel m_ButtonsPlaceHolder = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right
        };
        private string m_SerializedAnnotation;

        /// <summary>
        /// Creates an empty annotation window.
        /// </summary>
        public AnnotationWindow()
        {
            var dock = new DockPanel();
            DockPanel.SetDock(m_ButtonsPlaceHolder, Dock.Bottom);
            dock.Children.Add(m_ButtonsPlaceHolder);
            dock.Children.Add(m_Viewer);
            Content = dock;
        }

        /// <summary>
        /// The annotation, as the control keeps it in its settings (rich text written as text).
        /// </summary>
        public string SerializedAnnotation
        {
            get { return m_SerializedAnnotation; }
            set
            {
                m_SerializedAnnotation = value;
                m_Viewer.Document = BoardClientUtils.FromStringToFlowDoc(value);
            }
        }

        /// <summary>
        /// The panel, below the annotation, that holds the buttons of the window.
        /// </summary>
        public Panel GetButtonsPlaceHolder()
        {
            return m_ButtonsPlaceHolder;
        }
    }
}
