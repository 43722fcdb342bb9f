/*
 * Wraps a Windows Forms WebBrowser in a WPF user control so that a page can be shown, reported as
 * finished and captured as an image. The browser and its WindowsFormsHost are created in
 * OnInitialized, so Source, the printing calls and GenerateImage all need initialization to have
 * run first. Setting Source starts navigation, and each completed document raises
 * PageRenderedCompleted. GenerateImage copies the browser window's pixels into a WPF image.
 * Dispose tears down the host and nulls both fields, after which the control cannot be used.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BoardUILibrary;
using BoardUtilities;
using Procedures;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for BoardWebBrowser.xaml
    /// </summary>
    public partial class BoardWebBrowser : System.Windows.Controls.UserControl, IImageGenerator, IDisposable
    {
        /// <summary>
        /// Raised each time the hosted browser fires DocumentCompleted, with this control as
        /// sender.
        /// </summary>
        public event RoutedEventHandler PageRenderedCompleted;

        private System.Windows.Forms.WebBrowser browser;
        private WindowsFormsHost host;
        private ImageSource m_image;

        private string m_SourceUrl;

        public string Source
        {
            get { return m_SourceUrl; }
            // Each assignment navigates, even when the address is the same as before.
            set
            {
                m_SourceUrl = value;
                Navigate(m_SourceUrl);
            }
        }

        public BoardWebBrowser()
        {
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Created here rather than in the constructor because mainGrid comes from the XAML
            // that InitializeComponent loads.
            browser = new System.Windows.Forms.WebBrowser();
            host = new WindowsFormsHost { Child = browser };

            mainGrid.Children.Add(host);
        }

        public void PrepareForPrinting()
        {
            // Turned on only while printing and turned off again by PrintingCompleted.
            browser.ScriptErrorsSuppressed = true;
        }

        public void PrintingCompleted()
        {
            browser.ScriptErrorsSuppressed = false;
        }

        private void Navigate(string url)
        {
            m_image = null;

            // Removing the handler before adding it keeps a single completion subscription,
            // however often Navigate runs.
            browser.DocumentCompleted -= browser_DocumentCompleted;
            browser.DocumentCompleted += browser_DocumentCompleted;
            // After navigation lands, every script error raised in the document's window is marked
            // handled.
            browser.Navigated += (sender, args) => browser.Document.Window.Error += (o, eventArgs) => eventArgs.Handled = true;
            browser.Navigate(url);
        }

        void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            RaisePageRenderedCompleted();
        }

        void RaisePageRenderedCompleted()
        {
            // Skipped when nothing has subscribed.
            if (PageRenderedCompleted != null)
            {
                PageRenderedCompleted(this, new RoutedEventArgs());
            }
        }

        private ImageSource GetImageFromBrowser()
        {
            // Copies the browser window through GDI, then re-encodes the result as PNG into a WPF
            // BitmapImage.
            return browser.DrawToImage().ToBitmapImage();
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            // Unhooks first, then disposes the browser before detaching it from the host and
            // disposing the host itself.
            browser.DocumentCompleted -= this.browser_DocumentCompleted;
            host.Child.Dispose();
            host.Child = null;
            host.Dispose();
            mainGrid.Children.Clear();
            browser = null;
            host = null;
        }

        #endregion

        #region Implementation of IImageGenerator

        public ImageSource GenerateImage(double dpix, double dpiy)
        {
            // Returns a new capture on every call.
            return GetImageFromBrowser();
        }

        #endregion
    }
}
