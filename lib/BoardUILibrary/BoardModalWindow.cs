using System;
using System.Windows;
using System.Windows.Controls;

namespace BoardUILibrary
{
    /// <summary>
    /// The window in which the toolbox shows its dialogs. It shows a dialog (a user control with
    /// its own OK, Cancel, ... buttons) and closes when one of the buttons it was given as closing
    /// buttons is clicked. The caller reads the answer from the dialog after
    /// <see cref="ShowDialog()"/> returns, or in <see cref="WindowClosed"/>, which tells which
    /// closing button was clicked.
    /// </summary>
    public class BoardModalWindow : Window, IDisposable
    {
        private FrameworkElement m_DialogContent;
        private Button[] m_ClosingButtons;
        private Button m_ClickedClosingButton;
        private bool m_IsModal;

        /// <summary>
        /// Raised once the window has closed.
        /// </summary>
        public event DialogClosing WindowClosed;

        /// <summary>
        /// Creates a window that shows the given dialog.
        /// </summary>
        /// <param name="dialogContent">The dialog to show.</param>
        /// <param name="closingButtons">The buttons of the dialog that close the window; the first
        /// one confirms the dialog.</param>
        public BoardModalWindow(FrameworkElement dialogContent, params Button[] closingButtons)
        {
            m_DialogContent = dialogContent;
            m_ClosingButtons = closingButtons ?? new Button[0];

            ShowInTaskbar = false;
            WindowStyle = WindowStyle.SingleBorderWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = dialogContent;

            foreach (var button in m_ClosingButtons)
            {
                if (button != null)
                    button.Click += ClosingButton_Click;
            }

            var application = Application.Current;
            if (application != null && application.MainWindow != null && application.MainWindow != this && application.MainWindow.IsLoaded)
                Owner = application.MainWindow;
            else
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Shows the dialog, sized to its content and resizable, and waits until it is closed.
        /// </summary>
        /// <returns>True when the dialog was closed with its first closing button.</returns>
        public new bool? ShowDialog()
        {
            return ShowDialog(true);
        }

        /// <summary>
        /// Shows the dialog sized to its content and waits until it is closed.
        /// </summary>
        /// <param name="resizable">Whether the user can resize the window.</param>
        /// <returns>True when the dialog was closed with its first closing button.</returns>
        public bool? ShowDialog(bool resizable)
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = resizable ? ResizeMode.CanResize : ResizeMode.NoResize;
            return ShowModal();
        }

        /// <summary>
        /// Shows the dialog in a resizable window of the given size and waits until it is closed.
        /// </summary>
        /// <returns>True when the dialog was closed with its first closing button.</returns>
        public bool? ShowDialog(double width, double height)
        {
            return ShowDialog(width, height, true);
        }

        /// <summary>
        /// Shows the dialog in a window of the given size and waits until it is closed.
        /// </summary>
        /// <param name="width">The width of the window.</param>
        /// <param name="height">The height of the window.</param>
        /// <param name="resizable">Whether the user can resize the window.</param>
        /// <returns>True when the dialog was closed with its first closing button.</returns>
        public bool? ShowDialog(double width, double height, bool resizable)
        {
            SetSize(width, height, resizable);
            return ShowModal();
        }

        /// <summary>
        /// Shows the dialog in a window of the given size, either at the given position or centred.
        /// </summary>
        /// <param name="width">The width of the window.</param>
        /// <param name="height">The height of the window.</param>
        /// <param name="left">The position of the left edge on the screen, when not centred.</param>
        /// <param name="top">The position of the top edge on the screen, when not centred.</param>
        /// <param name="resizable">Whether the user can resize the window.</param>
        /// <param name="centered">Whether the window is centred on its owner instead of placed at
        /// the given position.</param>
        /// <param name="modal">Whether the call waits until the window is closed; otherwise the
        /// window stays open beside the others and the answer comes through
        /// <see cref="WindowClosed"/>.</param>
        /// <returns>True when the dialog was closed with its first closing button; null when the
        /// call does not wait.</returns>
        public bool? ShowDialog(double width, double height, double left, double top, bool resizable, bool centered, bool modal)
        {
            SetSize(width, height, resizable);
            if (!centered)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = left;
                Top = top;
            }

            if (modal)
                return ShowModal();

            Show();
            return null;
        }

        private void SetSize(double width, double height, bool resizable)
        {
            SizeToContent = SizeToContent.Manual;
            Width = width;
            Height = height;
            ResizeMode = resizable ? ResizeMode.CanResize : ResizeMode.NoResize;
        }

        private void ClosingButton_Click(object sender, RoutedEventArgs e)
        {
            m_ClickedClosingButton = (Button)sender;
            if (m_IsModal)
                DialogResult = m_ClosingButtons.Length > 0 && m_ClickedClosingButton == m_ClosingButtons[0];
            else
                Close();
        }

        private bool? ShowModal()
        {
            m_IsModal = true;
            return base.ShowDialog();
        }

        /// <summary>
        /// Tells the listeners that the window has closed, and with which button.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            var handler = WindowClosed;
            if (handler != null)
                handler(this, new DialogCloseEventArgs(m_DialogContent, m_ClickedClosingButton));
        }

        /// <summary>
        /// Lets go of the dialog and of its closing buttons, so that neither keeps the other alive.
        /// </summary>
        public void Dispose()
        {
            foreach (var button in m_ClosingButtons)
            {
                if (button != null)
                    button.Click -= ClosingButton_Click;
            }
            m_ClosingButtons = new Button[0];
            WindowClosed = null;
            Content = null;
            m_DialogContent = null;
        }
    }
}
