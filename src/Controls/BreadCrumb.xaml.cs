/*
 * Handles breadcrumb UI events. A list box never keeps a selection, F4 in the combo box closes any
 * open drop-down and runs the workspace DesignMode command against the main window, and an opening
 * popup lines up a border with its placement target.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BoardToolbox.Controls
{
    public partial class BreadCrumb : UserControl
    {

        public BreadCrumb()
        {
            this.InitializeComponent();
        }

        void listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection raises SelectionChanged again with no added items, so this
            // check keeps the handler from looping.
            if (e.AddedItems.Count > 0)
            {
                ((ListBox)sender).SelectedItem = null;
            }
        }


        void combobox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F4)
            {
                if (((ComboBox)sender).IsDropDownOpen == true)
                {
                    ((ComboBox)sender).IsDropDownOpen = false;
                }

                BoardClientLibrary.WorkspaceCommands.DesignMode.Execute(null, Application.Current.MainWindow);

                e.Handled = true;
                return;
            }

            base.OnPreviewKeyDown(e);


        }

        private void popup_Opened(object sender, EventArgs e)
        {
            System.Windows.Controls.Primitives.Popup p = (System.Windows.Controls.Primitives.Popup)sender;
            if (p != null)
            {


                System.Windows.Controls.Border b = (System.Windows.Controls.Border)p.Tag;
                if (b != null)
                {

                    // pt is the target's top-left corner in the child's coordinates. X shifts the
                    // border under the target, and a positive Y (the target sits below the child's
                    // top) collapses the border to zero height instead of one.
                    Point pt = p.PlacementTarget.TranslatePoint(new Point(0, 0), p.Child);
                    b.Margin = new Thickness(pt.X, 0, 0, 0);
                    if (pt.Y > 0.0)
                    {
                        b.Height = 0;
                    }
                    else
                    {
                        b.Height = 1;
                    }



                }
            }
        }  
    }
}
