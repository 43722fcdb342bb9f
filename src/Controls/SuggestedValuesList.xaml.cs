/*
 * Shows a list of suggested strings and lets the user pick one, confirm with OK or a double-click,
 * clear the value, or cancel. OK is refused with a message unless the choice is empty or one of
 * the listed strings. The list passed in is kept as given, and the wrappers bound to the view are
 * built from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardServerInterface;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for SuggestedValuesList.xaml
    /// </summary>
    public partial class SuggestedValuesList
    {
        private readonly List<string> _list;
        private StringWrapper _choosedValue;

        public SuggestedValuesList(List<string> list)
        {
            _list = list;
            InitializeComponent();
        }

        /// <summary>
        /// A new array is built on each read. It holds the OK and Cancel buttons but not Clear.
        /// </summary>
        public Button[] ClosingButtons { get { return new[] { ButtonOk, ButtonCancel }; } }

        private void list_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ButtonOk.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        public List<StringWrapper> Values
        {
            get
            {
                // Each read builds new StringWrapper objects, so a wrapper chosen earlier is not
                // one of the items of a later read.
                return _list.Select(value => new StringWrapper(value)).ToList();
            }
        }

        public StringWrapper ChoosedValue
        {
            get { return _choosedValue; }
            set { _choosedValue = value; NotifyPropertyChanged("ChoosedValue"); }
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // An empty string is accepted, which is what Clear relies on. Setting Handled marks
            // the click as refused.
            if (ChoosedValue == null || (!String.IsNullOrEmpty(ChoosedValue.String) && !_list.Contains(ChoosedValue.String)))
            {
                BoardUtilities.BoardMessageBox.Show("Please choose a value from the list.");
                e.Handled = true;
            }
        }

        private void ButtonClear_Click(object sender, RoutedEventArgs e)
        {
            ChoosedValue = new StringWrapper(String.Empty);
            // The empty choice passes the OK check, so clearing goes through the same confirmation
            // path as OK.
            ButtonOk.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
    }
}
