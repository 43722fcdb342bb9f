using System.Windows.Controls;

namespace BoardUILibrary
{
    /// <summary>
    /// The rich text editor in which the user writes the annotation of a control.
    /// </summary>
    public class BoardSimpleRichTextBox : RichTextBox
    {
        /// <summary>
        /// Creates an empty editor that accepts line breaks and tabs.
        /// </summary>
        public BoardSimpleRichTextBox()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
    }
}
