/*
 * Shows a layout result in a drill-down grid window and lets the user print it or reopen and rerun
 * its layout. The constructor stores the layout, result and settings before InitializeComponent,
 * then runs the base setup and clears size bindings. Clicking the layout button opens a modal
 * LayoutWindow. When that window closes with anything but Cancel, mWin_WindowClosed takes the
 * edited layout, runs it on the server and redraws the grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BoardLayoutConfigurator;
using BoardSharedStructures;
using BoardUILibrary;
using BoardServerInterface.ServerActions;
using BoardWindows;
using BoardServerInterface;
using BoardToolbox;
using BoardClientLibrary;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls.DXGrid
{
    public sealed partial class DXExternalDrillDownControl : DXWindowedGridControl
    {
        /// <summary>
        /// Set once in the constructor from canOpenLayout, which defaults to true, and read only by
        /// CanOpenLayoutVisibility.
        /// </summary>
        private bool _canOpenLayout;

        //Drill Down Control XAML
        public DXExternalDrillDownControl(Guid id, Layout drilldownLayout, LayoutResponse result, DataViewConfigurationProperties properties, bool canOpenLayout = true) : base(true, null, false)
        {
            //Set window properties
            ID = id;
            // Bindings in the XAML resolve against this control's own properties, such as
            // CanOpenLayoutVisibility.
            DataContext = this;
            Layout = drilldownLayout;
            Result = result;
            _canOpenLayout = canOpenLayout;
            ConfigurationProperties = properties;
            InitializeComponent();

            // Comes after InitializeComponent because the Grid and Close overrides return _grid
            // and _closeButton, which only exist once the XAML has loaded.
            Initialize(false);

            //Clear any automatic bindings
            BindingOperations.ClearBinding(this, WidthProperty);
            // Removes any binding on Width and Height, so the window logic alone decides the size.
            BindingOperations.ClearBinding(this, HeightProperty);
        }

        public Visibility CanOpenLayoutVisibility
        {
            get
            {
                // Collapsed also frees the element's layout space, which Hidden would keep.
                return _canOpenLayout ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public override Button Close
        {
            get { return _closeButton; }
        }

        public override DevExpress.Xpf.Grid.GridControl Grid
        {
            get { return _grid; }
        }

        protected override Size WindowMargin
        {
            get { return new Size(75, 175); }
        }

        protected override double WindowMinHeight
        {
            get { return 400; }
        }

        /// <summary>
        /// We always want to appear out on the same level as our parent control
        /// </summary>
        protected override int WindowLevel
        {
            get { return 1; }
        }

        private void DXDrillDownControl_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Raising Click on the close button means Escape runs the same handlers as a mouse
            // click.
            if (e.Key == Key.Escape)
            {
                //Close drilldown window
                _closeButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        protected override void PrintClick(object sender, RoutedEventArgs e)
        {
            // This is set on the type rather than on ConfigurationProperties, so it reaches beyond
            // this control.
            DataViewConfigurationProperties.PrintColors = false;
            DataViewControl pc = PrintingGrid;
            pc.Tag = string.Empty;
            if (!string.IsNullOrEmpty((string)pc.Tag))
            {
                var printTag = (string)pc.Tag;
                pc.Tag = printTag.Remove(printTag.Length - " / ".Length);
            }

            // The print dialog gets the printing grid and the owner screen object, and then runs
            // modally with OK and Cancel.
            var bdPrint = new BoardPrintDialog(pc, OwnerScreenObj);
            var mWin = new BoardModalWindow(bdPrint, new[] { bdPrint.OKButton, bdPrint.CancelButton });
            mWin.Title = Localize.Me("Print");
            mWin.ShowDialog();
        }

        /// <summary>
        /// This opens the layout configuration window.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The dialog edits a copy of the current Layout; the edited result is read back in
            // mWin_WindowClosed as PersistentUserLayout.
            var layoutWindow = new LayoutWindow(Layout, IsOfficeAddin, GetObjectFriendlyName, null, CanUseMultiValueAlert)
            {
                IsOfficeAddIn = IsOfficeAddin
            };

            var mWin = new BoardModalWindow(layoutWindow, new[] { layoutWindow.OkButton, layoutWindow.CancelButton, layoutWindow.ApplyButton });
            mWin.Title = Localize.Me("Layout");
            // Subscribed before ShowDialog so the handler can see which button closed the window.
            mWin.WindowClosed += mWin_WindowClosed;
            mWin.ShowDialog(850, 700, true);

            // Disposal happens only after ShowDialog returns, by which point mWin_WindowClosed has
            // already read the layout.
            layoutWindow.Dispose();
            mWin.Dispose();
        }

        void mWin_WindowClosed(object sender, DialogCloseEventArgs e)
        {
            // The handler only acts on windows that hold a LayoutWindow.
            if (!(e.DialogContent is LayoutWindow))
                return;

            // Cancel leaves Layout and Result unchanged; any other closing button applies the
            // edit.
            if (e.ClickedClosingButton == ((LayoutWindow) e.DialogContent).CancelButton)
                return;

            //Updating the control's layout object.
            Layout = ((LayoutWindow) e.DialogContent).PersistentUserLayout;

            //Updating the control's result object, which will update the grid.
            Result =
            BoardServerInterface.BoardServerInterface.ExecuteLayoutToSpread(Layout.CoreLayout, Guid.Empty,
                                                                             Layout.CoreLayout.DatabaseName,
                                                                             (ClientFilters)null,
                                                                             (ActionSource)null,
                                                                             string.Empty,
                                                                             string.Empty,
                                                                             Guid.Empty);

            // Result now comes from rerunning Layout.CoreLayout against its own database, with no
            // client filters or action source, empty strings and empty Guids. DisplayLayoutResult
            // then redraws the grid from that new Result.
            DisplayLayoutResult();
        }

        private void DXDrillDownControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        protected override void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e)
        {
        }

        protected override void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
        }
    }
}
