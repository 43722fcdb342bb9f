using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BoardUILibrary
{
    /// <summary>
    /// The rich text editor in which the user writes the annotation of a control.
    /// </summary>
    public class BoardSimpleRichTextBox : RichTextBox
    {
        /// <summary>
        /// The document edited, as a property a binding can set and read back: a new value is shown
        /// in the editor, and each edit hands the edited document back to the binding.
        /// </summary>
        public static readonly DependencyProperty BoundDocumentProperty = DependencyProperty.Register(
            "BoundDocument", typeof(FlowDocument), typeof(BoardSimpleRichTextBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBoundDocumentChanged));

        private bool m_ShowingBoundDocument;
        private bool m_HandingBackDocument;

        /// <summary>
        /// Creates an empty editor that accepts line breaks and tabs.
        /// </summary>
        public BoardSimpleRichTextBox()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        /// <summary>
        /// Gets or sets the document edited; see <see cref="BoundDocumentProperty"/>.
        /// </summary>
        public FlowDocument BoundDocument
        {
            get { return (FlowDocument)GetValue(BoundDocumentProperty); }
            set { SetValue(BoundDocumentProperty, value); }
        }

        /// <summary>
        /// Hands the edited document back to the binding of <see cref="BoundDocument"/>.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            var binding = GetBindingExpression(BoundDocumentProperty);
            if (binding != null && !m_ShowingBoundDocument)
            {
                // The source may answer with a new copy of the document; the editor keeps the one
                // being edited.
                m_HandingBackDocument = true;
                BoundDocument = Document;
                binding.UpdateSource();
                m_HandingBackDocument = false;
            }
        }

        private static void OnBoundDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (BoardSimpleRichTextBox)d;
            if (box.m_HandingBackDocument || ReferenceEquals(box.Document, e.NewValue))
            {
                return;
            }
            box.m_ShowingBoundDocument = true;
            box.Document = (FlowDocument)e.NewValue ?? new FlowDocument();
            box.m_ShowingBoundDocument = false;
        }
    }
}
