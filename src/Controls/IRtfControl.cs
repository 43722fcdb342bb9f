/*
 * Exposes a WPF RichTextBox and a TextSelection, both read-only.
 */
#region Using Directives
using System.Windows.Controls;
using System.Windows.Documents;
#endregion

namespace BoardToolbox.Controls
{
    public interface IRtfControl
    {
        TextSelection RtfTextSelected { get; }
        RichTextBox RichTextBox { get; }
    }
}
