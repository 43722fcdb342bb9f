/*
 * A list box that raises SelectionChangedByUser only when the user confirms the current selection,
 * either by pressing Return or by releasing the left mouse button over a selected item. The
 * constructor merges a resource dictionary, adds a mouse-up handler to its implicit ListBoxItem
 * style if there is one, and hooks KeyDown. Both input paths lead to UserSelection, which invokes
 * the handlers stored in ack. The event's add and remove accessors update ack with a
 * compare-and-swap loop.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
  public class PagerListBox : ListBox
  {
    public PagerListBox()
    {
      Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("/BoardToolbox;component/BoardToolboxControls/PagerControl/PagerListbox/Resources.xaml", UriKind.Relative)) as ResourceDictionary);
      // The mouse handler is attached only when the merged dictionary supplies a ListBoxItem
      // Style; without it, only Return raises the event.
      if (Resources.Contains(typeof(ListBoxItem)) && Resources[typeof(ListBoxItem)] is Style)
      {
        Style itemstyle = (Style)Resources[typeof(ListBoxItem)];
        itemstyle.Setters.Add(new EventSetter(MouseLeftButtonUpEvent, new System.Windows.Input.MouseButtonEventHandler(ListBoxItem_MouseLeftButtonUp)));
      }
      KeyDown += new System.Windows.Input.KeyEventHandler(PagerListBox_KeyDown);
    }


    void PagerListBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (e.Key == System.Windows.Input.Key.Return && SelectedItem != null)
      {
        UserSelection();
      }
    }

    void ListBoxItem_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // Checking the item's own IsSelected means a release over an unselected item does nothing,
      // even when the list has a selection.
      if (SelectedItem != null && sender is ListBoxItem && ((ListBoxItem)sender).IsSelected)
      {
        UserSelection();
      }
    }

    private void UserSelection()
    {
      // ack is null while no handler is subscribed.
      if (ack != null)
      {
        ack(this, new EventArgs());
      }
    }

    public static DependencyProperty ItemForegroundProperty = DependencyProperty.Register("ItemForeground", typeof(System.Windows.Media.Brush), typeof(ListBox));

    /// <summary>
    /// Gets or sets the Foreground of the items in the Listbox
    /// </summary>
    public Brush ItemForeground
    {
      get { return (Brush)GetValue(ItemForegroundProperty); }
      set { SetValue(ItemForegroundProperty, value); }
    }

    EventHandler ack;

    public event EventHandler SelectionChangedByUser
    {
      add
      {
        EventHandler prevVal, newVal;
        // Reads ack, builds the combined delegate, and stores it only if ack still holds the value
        // read; if another thread changed ack in between, the loop retries from the new value.
        do
        {
          prevVal = ack;
          newVal = (EventHandler)Delegate.Combine(prevVal, value);
        }
        while (System.Threading.Interlocked.CompareExchange(ref ack, newVal, prevVal) != prevVal);
      }
      remove
      {
        EventHandler prevVal, newVal;
        // Same retry loop as add, but removes the handler from the current list.
        do
        {
          prevVal = ack;
          newVal = (EventHandler)Delegate.Remove(prevVal, value);
        }
        while (System.Threading.Interlocked.CompareExchange(ref ack, newVal, prevVal) != prevVal);
      }
    }
  }
}
