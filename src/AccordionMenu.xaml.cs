/*
 * Rounds the outer corners of a Telerik panel bar menu and takes over mouse-wheel scrolling. On
 * first load it reads the corner radius from the menu's NavigationControlConfigurationProperties
 * data context. It gives the top corners of the first panel bar item's borders and the bottom
 * corners of the last item's borders that radius. Each wheel notch moves the menu's own scroll
 * viewer.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardToolbox.Controls;

namespace BoardToolbox
{
    /// <summary>
    /// Implementation of the Telerik based Accordion Menu control
    /// </summary>
    public partial class AccordionMenu : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccordionMenu"/> class.
        /// </summary>
	    public AccordionMenu()
	    {
		    this.InitializeComponent();
	    }

        private void AccordionMenu_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching here means that later Loaded events, such as after the control is re-added
            // to a visual tree, do not run the corner pass again.
            this.Loaded -= AccordionMenu_Loaded;

            NavigationControlConfigurationProperties config = menu.DataContext as NavigationControlConfigurationProperties;
            CornerRadius cRadius = config.CornerRadius;

            if (menu.Items.Count > 0)
            {
                List<DependencyObject> list = BoardClientUtils.FindControl(menu, typeof(Telerik.Windows.Controls.RadPanelBarItem));
                for (int i = 0; i < list.Count; i++)
                {
                    // With a single item only this branch runs, so that item gets rounded top
                    // corners and square bottom corners.
                    if (i == 0)
                    {
                        List<DependencyObject> itemList = BoardClientUtils.FindControl(list[i], typeof(Border));
                        foreach (Border b in itemList)
                        {
                            b.CornerRadius = new CornerRadius(cRadius.TopLeft, cRadius.TopRight, 0, 0);

                        }
                    }
                    else if (i == menu.Items.Count - 1)
                    {
                        List<DependencyObject> itemList = BoardClientUtils.FindControl(list[i], typeof(Border));
                        foreach (Border b in itemList)
                        {
                            // WPF's CornerRadius order is top-left, top-right, bottom-right,
                            // bottom-left, so only the two bottom corners take the configured
                            // radius.
                            b.CornerRadius = new CornerRadius(0, 0, cRadius.BottomRight, cRadius.BottomLeft);

                        }
                    }
                }
            }
        }

        private void menu_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel rolls away from the user, so subtracting it scrolls
            // up; an offset of 300 with a delta of 120 becomes 180.
            menu.ScrollViewer.ScrollToVerticalOffset(menu.ScrollViewer.VerticalOffset - e.Delta);
            // Marking the event handled keeps other elements from acting on the same wheel
            // movement.
            e.Handled = true;
        }
    }
}
