namespace BoardToolbox.BoardToolboxControls.DXGridControl.Utils
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using BoardSharedStructures;

    using GalaSoft.MvvmLight.Messaging;
    using DevExpress.Xpf.Grid;

    using BoardUtilities.Globalization;

    /// <summary>
    /// Interaction logic for PaCBlockInputBox.xaml
    /// </summary>
    /// <notes>
    /// The full-featured modal dialog box window is difficult to make based on XAML UI controls. Therefore, a small
    /// dialog box window is written as a <see cref="UserControl"/>, so that the size of its <see cref="Window"/>
    /// container can be set exactly to the measures needed by this dialog.
    /// </notes>
    public partial class PaCBlockInputBox : UserControl
    {
        /// <summary>
        /// Gets or sets text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Modes offered in the combo box; the constructor fills this from the layout with every
        /// item whose mode is CreateBlock left out.
        /// </summary>
        public List<PointAndClickItem> PaCModes { get; set; }

        /// <summary>
        /// Null when defaultMode is CreateBlock or is not among the filtered items, so callers must
        /// handle no selection.
        /// </summary>
        public PointAndClickItem SelectedPaCMode { get; set; }

        /// <summary>
        /// Gets access to the Ok button in order to be able to initialize a default button in an action.
        /// </summary>
        public Button OkButton
        {
            get { return this.ButtonOk; }
        }

        /// <summary>
        /// Gets access to the cancel button in order to be able to initialize a default button in an action.
        /// </summary>
        public Button CancelButton
        {
            get { return this.ButtonCancel; }
        }

        public PaCBlockInputBox(CoreLayout clLayout, PointAndClickMode defaultMode, string defaultName = null)
        {
            // These assignments must come before InitializeComponent, because the bindings read
            // the plain properties once and would otherwise show an empty list and no selection.
            PaCModes =
                PointAndClickItem.GetItemsFromLayout(clLayout).Where(x => x.Configuration.Mode != PointAndClickMode.CreateBlock).ToList();
            SelectedPaCMode = PaCModes.FirstOrDefault(x => x.Configuration.Mode == defaultMode);

            // Text is set before InitializeComponent for the same reason, so the text box starts
            // with the default name; null shows an empty box.
            this.Text = defaultName;
            this.InitializeComponent();
            this.NewDescriptionTextBox.Focus();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {

        }
    }
}
