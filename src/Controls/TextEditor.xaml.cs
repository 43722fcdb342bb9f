using BoardBaseClasses;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for TextEditor.xaml
    /// </summary>
    public partial class TextEditor : BoardBaseControl, IDataEntryHelper, IRtfControl
    {
        private string _cellText;
        private readonly BoardDataViewValue m_EditedValue;

        /// <summary>
        /// The text box binds two-way with UpdateSourceTrigger=PropertyChanged, so every keystroke
        /// sets this property and raises the change notification.
        /// </summary>
        public string CellText
        {
            get { return _cellText; }
            set
            {
                _cellText = value;
                NotifyPropertyChanged("CellText");
            }
        }

        public Button OKButton
        {
            get { return ButtonOk; }
        }

        /// <summary>
        /// Gets the value of the text editor. If it is a RTF enabled cell, then the content of the rich text box will be returned
        /// otherwise the simple text is returned. 
        /// </summary>
        public object Value
        {
            get
            {
                // The mode is read from the rich text box's visibility, which each constructor
                // sets once. In RTF mode a clone is returned, so edits made in the box afterwards
                // do not change a value already handed out. In plain mode the bound CellText is
                // returned.
                return _boardRichTextBox.Visibility == Visibility.Visible ? _boardRichTextBox.Document.XamlClone() : CellText;
            }
        }

        public Button CancelButton
        {
            get { return ButtonCancel; }
        }

        /// <summary>
        /// Constructor for a regular textbox editor (non Rtf). The constructor will hide the RTf-related controls
        /// </summary>
        /// <param name="editedValue"></param>
        /// <param name="text"></param>
        /// <param name="isReadOnly"></param>
        public TextEditor(BoardDataViewValue editedValue, string text, bool isReadOnly)
        {
            InitializeComponent();
            m_EditedValue = editedValue;
            CellText = text;
            txtGroupname.IsReadOnly = isReadOnly;
            //Hide the RTF controls
            _boardRichTextBox.Visibility = Visibility.Collapsed;
            _boardFontConfiguration.Visibility = Visibility.Collapsed;
            if (text != null)
            {
                // The caret goes to the end so typing continues after the existing text. With null
                // text it stays at the start.
                txtGroupname.CaretIndex = text.Length;
            }
        }

        /// <summary>
        /// Constructor for a RTF enabled cell. The constructor will hide the non-RTF at editor configuration.
        /// </summary>
        /// <param name="editedValue"></param>
        /// <param name="document"></param>
        /// <param name="isReadOnly"></param>
        public TextEditor(BoardDataViewValue editedValue, FlowDocument document, bool isReadOnly)
        {
            InitializeComponent();
            m_EditedValue = editedValue;
            // The font toolbar applies its changes to this editor only.
            _boardFontConfiguration.ReferenceObjs = new ReadOnlyCollection<BoardBaseControl>(new[] { this });
            // The editor works on a copy, so the caller's document is only changed if it takes
            // Value back. An empty document is used when the clone comes back null.
            _boardRichTextBox.Document = document.XamlClone() ?? new FlowDocument();
            //This is to allow for unlimited document width, so that the document does not wrap over two lines
            //double.NaN is not bound. It simply defaults to larger size.
            _boardRichTextBox.Document.PageWidth = double.NaN;
            _boardRichTextBox.IsReadOnly = isReadOnly;
            //Hide the non-rtf controls
            txtGroupname.Visibility = Visibility.Collapsed;
            // A read-only RTF view offers nothing to confirm, so it shows only a localized Close
            // button. A read-only plain editor still shows OK.
            if (isReadOnly)
            {   
                _boardFontConfiguration.Visibility = Visibility.Collapsed;
                ButtonOk.Visibility = Visibility.Collapsed;
                ButtonCancel.Content = Localize.Me("Close");
            }
        }


        public BoardDataViewValue EditedValue
        {
            get { return m_EditedValue; }
        }


        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Only one editor is visible after construction, so only that one takes focus.
            if (txtGroupname.Visibility == Visibility.Visible)
            {
                txtGroupname.Focus();
            }
            if (_boardRichTextBox.Visibility == Visibility.Visible)
            {
                _boardRichTextBox.Focus();
            }
        }

        public TextSelection RtfTextSelected
        {
            get { return _boardRichTextBox.Selection; }
        }

        public RichTextBox RichTextBox
        {
            get { return _boardRichTextBox; }
        }
    }
}
