using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities.Globalization;

namespace BoardWindows
{
    /// <summary>
    /// The dialog that prints one toolbox control: the user picks the orientation of the page and
    /// whether the control is shrunk to fit it, then <see cref="OKButton"/> sends the control to the
    /// printer chosen in the system print dialog. A text kept in the control's tag (the path of a
    /// drill down, for example) is printed above it.
    /// </summary>
    public class BoardPrintDialog : UserControl
    {
        private const double PageMargin = 48;

        private readonly BoardBaseControl m_Control;
        private readonly Screen m_Screen;
        private readonly Button m_OkButton = DialogLayout.CreateButton("Print", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly RadioButton m_Portrait = new RadioButton { Content = Localize.Me("Portrait"), IsChecked = true, Margin = new Thickness(0, 2, 0, 2) };
        private readonly RadioButton m_Landscape = new RadioButton { Content = Localize.Me("Landscape"), Margin = new Thickness(0, 2, 0, 2) };
        private readonly CheckBox m_FitToPage = new CheckBox { Content = Localize.Me("Fit to page"), IsChecked = true, Margin = new Thickness(0, 8, 0, 2) };

        /// <summary>
        /// Creates the dialog for the given control.
        /// </summary>
        /// <param name="control">The control to print.</param>
        /// <param name="screen">The screen that holds the control.</param>
        public BoardPrintDialog(BoardBaseControl control, Screen screen)
        {
            m_Control = control;
            m_Screen = screen;

            if (control != null && control.ActualWidth > control.ActualHeight)
            {
                m_Landscape.IsChecked = true;
            }

            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(DialogLayout.Label("Orientation"));
            form.Children.Add(m_Portrait);
            form.Children.Add(m_Landscape);
            form.Children.Add(m_FitToPage);

            m_OkButton.Click += OkButton_Click;
            Content = DialogLayout.Frame(form, m_OkButton, m_CancelButton);
            MinWidth = 260;
        }

        /// <summary>
        /// Prints the control.
        /// </summary>
        public Button OKButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Closes the dialog without printing.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (m_Control == null)
                return;

            var printDialog = new PrintDialog();
            printDialog.PrintTicket.PageOrientation = m_Landscape.IsChecked == true ? PageOrientation.Landscape : PageOrientation.Portrait;
            if (printDialog.ShowDialog() != true)
                return;

            printDialog.PrintVisual(CreatePage(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight), Description());
        }

        /// <summary>
        /// The name of the print job: the screen, the control, and the text in its tag.
        /// </summary>
        private string Description()
        {
            string description = m_Control.ToString();
            var subtitle = m_Control.Tag as string;
            if (!string.IsNullOrEmpty(subtitle))
                description += " - " + subtitle;
            return description;
        }

        /// <summary>
        /// Lays the control out on a page of the given size: the text of its tag on top, then an
        /// image of the control, shrunk to the page when asked.
        /// </summary>
        private FrameworkElement CreatePage(double pageWidth, double pageHeight)
        {
            double width = m_Control.ActualWidth > 0 ? m_Control.ActualWidth : m_Control.Width;
            double height = m_Control.ActualHeight > 0 ? m_Control.ActualHeight : m_Control.Height;
            if (double.IsNaN(width) || double.IsNaN(height) || width <= 0 || height <= 0)
            {
                m_Control.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                width = m_Control.DesiredSize.Width;
                height = m_Control.DesiredSize.Height;
            }

            var page = new StackPanel { Margin = new Thickness(PageMargin) };
            var subtitle = m_Control.Tag as string;
            if (!string.IsNullOrEmpty(subtitle))
            {
                page.Children.Add(new TextBlock { Text = subtitle, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) });
            }

            var image = new Rectangle
            {
                Width = width,
                Height = height,
                Fill = new VisualBrush(m_Control) { Stretch = Stretch.Fill }
            };
            if (m_FitToPage.IsChecked == true)
            {
                double availableWidth = Math.Max(1, pageWidth - 2 * PageMargin);
                double availableHeight = Math.Max(1, pageHeight - 2 * PageMargin - 30);
                double scale = Math.Min(1.0, Math.Min(availableWidth / width, availableHeight / height));
                image.LayoutTransform = new ScaleTransform(scale, scale);
            }
            page.Children.Add(image);

            var size = new Size(pageWidth, pageHeight);
            page.Measure(size);
            page.Arrange(new Rect(size));
            page.UpdateLayout();
            return page;
        }
    }
}
