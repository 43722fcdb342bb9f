using System;
using System.Collections;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace BoardSharedStructures
{
    /// <summary>
    /// An editable combo box that narrows its list to the items matching what the user types.
    /// It tells apart the selections the user makes (picking in the open list, or moving with the
    /// keyboard and pressing Enter) from those set by code, through
    /// <see cref="SelectionChangedByUser"/>, and remembers the last item selected.
    /// </summary>
    public class AutocompleteComboBox : ComboBox
    {
        private bool m_IsUserSelecting;
        private object m_LastSelectedItem;

        /// <summary>
        /// Raised when the user, not the code, changes the selected item.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChangedByUser;

        /// <summary>
        /// Creates an editable combo box.
        /// </summary>
        public AutocompleteComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            StaysOpenOnEdit = true;
            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextChanged));
        }

        /// <summary>
        /// The last item that was selected, kept when the selection is cleared.
        /// </summary>
        public object LastSelectedItem
        {
            get { return m_LastSelectedItem; }
        }

        /// <summary>
        /// Narrows the list to the items whose text contains the given text, ignoring case; an empty
        /// text shows them all. Subclasses that fetch their items elsewhere override this.
        /// </summary>
        /// <param name="filterText">What the user has typed.</param>
        protected virtual void Filter(string filterText)
        {
            var view = CollectionViewSource.GetDefaultView(ItemsSource ?? (IEnumerable)Items);
            if (view == null || !view.CanFilter)
                return;

            if (string.IsNullOrEmpty(filterText))
            {
                view.Filter = null;
                return;
            }
            view.Filter = item => ItemText(item).IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private string ItemText(object item)
        {
            if (item == null)
                return string.Empty;
            if (!string.IsNullOrEmpty(DisplayMemberPath))
            {
                var property = item.GetType().GetProperty(DisplayMemberPath);
                if (property != null)
                    return Convert.ToString(property.GetValue(item, null), CultureInfo.CurrentCulture) ?? string.Empty;
            }
            return Convert.ToString(item, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing, not the text put in the field by a selection, narrows the list.
            if (!IsKeyboardFocusWithin)
                return;
            var selectedText = SelectedItem == null ? null : ItemText(SelectedItem);
            if (selectedText != null && selectedText == Text)
                return;

            Filter(Text);
            if (!IsDropDownOpen)
                IsDropDownOpen = true;
        }

        /// <summary>
        /// Marks the keys by which the user selects an item.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            m_IsUserSelecting = e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Enter || e.Key == Key.PageUp || e.Key == Key.PageDown;
            base.OnPreviewKeyDown(e);
            m_IsUserSelecting = false;
        }

        /// <summary>
        /// Remembers the item selected and tells the listeners whether the user selected it.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem != null)
                m_LastSelectedItem = SelectedItem;

            if (m_IsUserSelecting || IsDropDownOpen)
            {
                var handler = SelectionChangedByUser;
                if (handler != null)
                    handler(this, e);
            }
        }
    }
}
