/*
 * Code-behind for a menu built from toggle buttons that open popups. Selection in the menu's list
 * boxes is cleared at once and the event is marked handled. F4 unchecks a toggle button or closes
 * a popup. When a popup opens, its tagged Border is aligned under the button, and when it closes,
 * the placement target's toggle is unchecked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BoardToolbox.Controls
{
  public partial class StandardMegaMenu : UserControl
  {
    public StandardMegaMenu()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Clearing SelectedItem raises SelectionChanged again, but the second pass sets null on an
    /// already empty selection. Handled stops the event from bubbling to ancestors.
    /// </summary>
    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (sender is ListBox)
      {
        ((ListBox)sender).SelectedItem = null;
      }
      e.Handled = true;
    }

    private void togglebutton_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.F4 && sender is System.Windows.Controls.Primitives.ToggleButton)
      {
        ((System.Windows.Controls.Primitives.ToggleButton)sender).IsChecked = false;
      }
    }

    private void popup_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.F4 && sender is System.Windows.Controls.Primitives.Popup)
      {
        ((System.Windows.Controls.Primitives.Popup)sender).IsOpen = false;
      }
    }

    private void popup_Opened(object sender, EventArgs e)
    {
      System.Windows.Controls.Primitives.Popup popup = (System.Windows.Controls.Primitives.Popup)sender;
      if (popup != null)
      {
        // Tag must hold a Border or nothing; any other type makes this cast throw.
        Border border = (Border)popup.Tag;
        if (border != null)
        {
          // Gives the target's origin in the popup child's coordinates; a target 40 units right of
          // the child's left edge gives a 40-unit left margin.
          Point pointrel = popup.PlacementTarget.TranslatePoint(new Point(0, 0), popup.Child);
          border.Margin = new Thickness(pointrel.X, 0, 0, 0);
          // When the target lies below the child's top, as when the popup opens above it, the
          // border collapses to zero height; otherwise it is one unit tall.
          if (pointrel.Y > 0)
          {
            border.Height = 0;
          }
          else
          {
            border.Height = 1;
          }
        }
      }
    }

    private void popup_Closed(object sender, EventArgs e)
    {
      if (sender is System.Windows.Controls.Primitives.Popup)
      {
        System.Windows.Controls.Primitives.Popup popup = (System.Windows.Controls.Primitives.Popup)sender;
        // PlacementTarget must be a ToggleButton; otherwise this cast throws.
        System.Windows.Controls.Primitives.ToggleButton tb = (System.Windows.Controls.Primitives.ToggleButton)popup.PlacementTarget;
        tb.IsChecked = false;
      }
    }
  }
}
