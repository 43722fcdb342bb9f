/*
 * A RichTextBox subclass that adds a bindable SyncDocument property, ties its read-only state to
 * the design-mode flag of BoardContext.Current, and keeps some properties out of serialization.
 * Any non-null FlowDocument assigned to SyncDocument is copied into the inherited Document. SetRtf
 * replaces the content with RTF text loaded through the selection.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public class BoardRichTextBox : RichTextBox
    {
                public FlowDocument SyncDocument
                {
                    get { return GetValue(DocumentProperty) as FlowDocument; }
                    set { SetValue(DocumentProperty, value); }
                }
        
                /// <summary>
                /// Registered with the Journal option. The change callback copies only non-null
                /// values, so setting SyncDocument to null leaves the current Document in place.
                /// </summary>
                public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
                    "SyncDocument", typeof(FlowDocument), typeof(BoardRichTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Journal, OnDocumentChanged) );
        
                /// <summary>
                /// The cast assumes the property is only registered on BoardRichTextBox, which
                /// holds because the owner type is this class.
                /// </summary>
                private static void OnDocumentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs  args)
                {
                    if (args.NewValue != null)
                    {
                        ((BoardRichTextBox)obj).Document = (FlowDocument)args.NewValue;
                    }
                }

        protected override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            if (dp.Name == "IsReadOnly")
            {
                return false;
            }

            if (dp.Name == "BackGround")
            {
                return false;
            }
            return base.ShouldSerializeProperty(dp);
        }
               
                public BoardRichTextBox()
                {
                    SetUpControl();
                }

        private void SetUpControl()
        {
            // Any local value is cleared first so the binding becomes the source of IsReadOnly.
            // The flag then follows IsDesignMode, passed through TrueFalseConverter.
            this.ClearValue(TextBoxBase.IsReadOnlyProperty);
            this.SetBinding(TextBoxBase.IsReadOnlyProperty, new Binding("IsDesignMode") { Source = BoardContext.Current, Converter = new TrueFalseConverter() });
        }
               
                public BoardRichTextBox(FlowDocument doc)
                    : base(doc)
                {
                    SetUpControl();
                }
               
                /// <summary>
                /// The text is encoded as UTF-8. An empty string installs a fresh empty
                /// FlowDocument. Otherwise the whole content is selected and the bytes are loaded
                /// as RTF into that selection, which replaces the existing content.
                /// </summary>
                public void SetRtf(string document)
                {
                    var temp = System.Text.Encoding.UTF8.GetBytes(document);
                    if (temp.Length == 0)
                    {    
                        Document = new FlowDocument();
                        return;
                    }
                    using (var stream = new MemoryStream(temp))
                    {
                        stream.Position = 0;
                        SelectAll();
                        Selection.Load(stream, DataFormats.Rtf);
                    }
                }
               
    }
}
