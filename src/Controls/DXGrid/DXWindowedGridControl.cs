/*
 * Base class for DevExpress grid views shown in their own window. On the first rendered layout it
 * sizes the host RibbonWindow to the visible columns and content, clamps it to 85% of the screen
 * and centres it with an offset per WindowLevel. Subclasses supply the margin, minimum height,
 * level and close button. It also disables the grid while a render error is reported and maps F5,
 * F9 and Escape to show, save and close.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using System;
using BoardClientLibrary;
using BoardClientLibrary.Utilities;
using BoardUtilities;
using DevExpress.Xpf.Grid;

namespace BoardToolbox.Controls.DXGrid
{
    public abstract class DXWindowedGridControl : DXGridControl
    {
        private readonly IATOContainer _ATOContainer;
        private bool _isDisablingDataView;

        protected abstract Size WindowMargin { get; }
        protected abstract double WindowMinHeight { get; }
        protected abstract int WindowLevel { get; }
        public abstract Button Close { get; }


        protected DXWindowedGridControl(bool disableAutosize, IATOContainer container, bool showToolTipOnFormulasIn = false) : base(showToolTipOnFormulasIn)
        {
            // When autosize is disabled the flag starts false, and the IsLayoutRendered setter
            // never resizes the window.
            FirstLayoutRendered = !disableAutosize;

            Loaded += DXLoaded;

            ((INotifyPropertyChanged)this).PropertyChanged += DXPropertyChanged;

            _ATOContainer = container;
        }

        protected bool FirstLayoutRendered { get; private set; }

        protected virtual void DXLoaded(object sender, RoutedEventArgs e)
        {
            var parent = BoardClientUtils.FindParent(this, typeof(Window)) as Window;

            if (parent != null)
                parent.LocationChanged += WindowLocationChanged;

            // Unsubscribes itself so this setup runs only on the first Loaded event, even if the
            // control is loaded again.
            Loaded -= DXLoaded;
            MouseManager.SetToNull();
            ShowAndRemoveWaitControl();

            Focus();
            LayoutResult();
        }

        protected virtual void WindowLocationChanged(object sender, EventArgs e)
	    {

	    }

        public override void Dispose()
        {
            var parent = BoardClientUtils.FindParent(this, typeof (Window)) as Window;

            if (parent != null)
                parent.LocationChanged -= WindowLocationChanged;

            ((INotifyPropertyChanged)this).PropertyChanged -= DXPropertyChanged;

            base.Dispose();
            // Clearing DataContext last detaches the bindings from their data object.
            DataContext = null;
        }

        public override bool DontApplyFiltersToScreen { get { return true; } }

        public override IATOContainer GetMyATOContainer()
        {
            return _ATOContainer;
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // Marked handled without calling the base method, so the release stops here for
            // handlers that ignore handled events.
            e.Handled = true;
        }

        private void DXPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Guards against re-entry. If clearing IsRenderFailedMessage below raises this event
            // again, the nested call does nothing, so it cannot see the empty message and
            // re-enable the grid that was just disabled.
            if (e.PropertyName == "IsRenderFailedMessage" && !_isDisablingDataView)
            {
                _isDisablingDataView = true;

                if (!string.IsNullOrEmpty(IsRenderFailedMessage))
                {
                    BoardMessageBox.Show(IsRenderFailedMessage, "Layout Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    Grid.IsEnabled = false;
                    IsRenderFailedMessage = null;
                }
                else
                {
                    Grid.IsEnabled = true;
                }

                _isDisablingDataView = false;
            }
        }

        public override bool IsLayoutRendered
        {
            get
            {
                return base.IsLayoutRendered;
            }
            set
            {
                base.IsLayoutRendered = value;

                if (value && FirstLayoutRendered)
                {
                    var ribbonWindow = BoardClientUtils.FindParent(this, typeof(RibbonWindow)) as RibbonWindow;

                    if (ribbonWindow != null)
                    {
                        var screenSizeInRealPixels = BoardClientUtils.GetScreenSizeInRealPixels();

                        // With top alignment in a tall, narrow window, Grid.ActualHeight after
                        // UpdateLayout is the grid's content height, not the full window height.
                        Grid.VerticalAlignment = VerticalAlignment.Top;
                        ribbonWindow.SetSize(100, screenSizeInRealPixels.Height * 0.85);
                        UpdateLayout();

                        // Only visible, ungrouped columns count toward the width.
                        var windowWidth = Grid.Columns.Sum(x => x.Visible && !x.IsGrouped ? BoardClientUtils.ToWPFXPixels(x.Width) : 0);
                        var windowHeight = Grid.ActualHeight;

                        Grid.VerticalAlignment = VerticalAlignment.Stretch;

                        // Example: columns totalling 600 plus a margin of 50 give 650, which is
                        // raised to the 800 minimum and then capped at 85% of the screen (1632 on
                        // a 1920-wide screen), so the width is 800. Height is clamped the same
                        // way, between WindowMinHeight and 85% of the screen height.
                        windowWidth = Math.Max(windowWidth + BoardClientUtils.ToWPFXPixels(WindowMargin.Width), 800);
                        windowWidth = Math.Min(screenSizeInRealPixels.Width * 0.85, windowWidth);
                        windowHeight = Math.Max(windowHeight + BoardClientUtils.ToWPFXPixels(WindowMargin.Height), WindowMinHeight);
                        windowHeight = Math.Min(screenSizeInRealPixels.Height * 0.85, windowHeight);

                        ribbonWindow.SetSize(windowWidth, windowHeight);
                        // Each WindowLevel shifts the centred position 20 down and to the right,
                        // so level 2 moves it by 40 and stacked windows do not overlap exactly.
                        var positionOffset = WindowLevel * 20;
                        var newPosition = BoardClientUtils.ToRealPixels(new Point(screenSizeInRealPixels.Width / 2 - windowWidth / 2 + positionOffset, screenSizeInRealPixels.Height / 2 - windowHeight / 2 + positionOffset));
                        ribbonWindow.Left = newPosition.X;
                        ribbonWindow.Top = newPosition.Y;
                    }

                    // Cleared even when no RibbonWindow is found, so auto-sizing is tried only
                    // once.
                    FirstLayoutRendered = false;
                }
            }
        }

        protected virtual void KeyUpOnControl(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                ShowResult();
                e.Handled = true;
            }
            else if (e.Key == Key.F9)
            {
                SaveClick(null, null);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Defaults to Yes, so Escape closes at once unless the owner screen reports
                // pending data entry for this control, in which case the user must confirm.
                // Closing is done by raising the Close button's Click event.
                var dr = MessageBoxResult.Yes;
                if (OwnerScreenObj != null && OwnerScreenObj.IsControlDoingDataEntry(ID))
                    dr = BoardMessageBox.Show(
                        "You have one pending data entry." + "\r\n" +
                        "Do you want to continue?", "Pending Data Entry",
                        MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (dr == MessageBoxResult.Yes)
                    Close.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                e.Handled = true;
            }
        }
    }
}
