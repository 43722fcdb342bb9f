/*
 * A rich text viewer whose content lives in the RtfString dependency property. Each change to
 * RtfString is imported into the editor. Double-clicking shows the toolbox and unlocks editing.
 * The button click locks the editor again and writes its document back to RtfString as RTF.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardToolbox.Controls;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.FormatProviders.Rtf;

namespace BoardToolbox
{
    public partial class SimpleEditableRichtextBox : UserControl
    {
       
        public SimpleEditableRichtextBox()
        {
            this.InitializeComponent();
        }


        #region properties
        public string RtfString
        {
            get { return (string)GetValue(RtfStringProperty); }

            set { SetValue(RtfStringProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string; textChanged runs on every value change.
        /// </summary>
        public static readonly DependencyProperty RtfStringProperty =
            DependencyProperty.Register("RtfString", typeof(string), typeof(SimpleEditableRichtextBox),
            new PropertyMetadata("", new PropertyChangedCallback(textChanged)));

        #endregion
        #region callbacks

        private static void textChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SimpleEditableRichtextBox SEE = d as SimpleEditableRichtextBox;

            if (SEE == null)
                return;

            RtfFormatProvider rtfProvider = new RtfFormatProvider();
            // Replaces the whole editor document with a fresh import of the current RTF string.
            SEE.editor.Document= rtfProvider.Import(SEE.RtfString);
            
        }

        
        public void Button_Click(Object sender, RoutedEventArgs e)
        {
            toolBox.Visibility = Visibility.Collapsed;
            editor.IsReadOnly = true;
            // Setting RtfString fires textChanged, so the editor's document is replaced by a
            // re-import of its own export.
            RtfString = ExportToXAML(editor.Document);

        }

        /// <summary>
        /// Returns RTF text produced by a new RtfFormatProvider.
        /// </summary>
        public string ExportToXAML(RadDocument document)
        {
            RtfFormatProvider myFormatProvider = new RtfFormatProvider();

            // to save data use "Export" method
            return myFormatProvider.Export(document);

        }


        void UserControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Paired with Button_Click, which hides the toolbox and sets read-only again.
            toolBox.Visibility = Visibility.Visible;
            editor.IsReadOnly = false;
        }
        #endregion




    }
}
