// Stand-in for the Infragistics WPF 12.1 XamCarouselListBox, written from the way BoardToolbox
// calls it: a list box whose items panel is a XamCarouselPanel showing ItemsPerPage items in a row.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Windows.Controls
{
    /// <summary>
    /// A list box that lays its items out as a carousel.
    /// </summary>
    public class XamCarouselListBox : ListBox
    {
        private readonly CarouselViewSettings m_ViewSettings = new CarouselViewSettings();

        static XamCarouselListBox()
        {
            var panelTemplate = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(XamCarouselPanel)));
            panelTemplate.Seal();
            ItemsPanelProperty.OverrideMetadata(typeof(XamCarouselListBox), new FrameworkPropertyMetadata(panelTemplate));
        }

        /// <summary>
        /// Creates a carousel list box.
        /// </summary>
        public XamCarouselListBox()
        {
            m_ViewSettings.PropertyChanged += ViewSettingsPropertyChanged;
        }

        /// <summary>
        /// The settings of the carousel view, such as the number of items per page.
        /// </summary>
        public CarouselViewSettings ViewSettings
        {
            get { return m_ViewSettings; }
        }

        /// <summary>
        /// The scrolling interface of the carousel panel, in items; null until the panel has been
        /// generated.
        /// </summary>
        public IScrollInfo ScrollInfo
        {
            get { return Utilities.GetDescendantFromType(this, typeof(XamCarouselPanel), false) as IScrollInfo; }
        }

        private void ViewSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var panel = ScrollInfo as XamCarouselPanel;

            if (panel != null)
            {
                panel.InvalidateMeasure();
            }
        }
    }
}
