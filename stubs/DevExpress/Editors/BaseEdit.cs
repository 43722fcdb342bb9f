// Stand-in for DevExpress's WPF grid: the in-place editor a table view opens on a cell.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// The editor a table view opens on a cell. It is a text box whose EditValue holds the
    /// cell's value; typing replaces the value with the text typed. Its DataContext is the
    /// EditGridCellData of the edited cell, and a column's EditTemplate, when it fits, becomes
    /// its template.
    /// </summary>
    public class BaseEdit : TextBox
    {
        /// <summary>
        /// Raised when the value changes.
        /// </summary>
        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent(
            "EditValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BaseEdit));

        /// <summary>
        /// The value being edited.
        /// </summary>
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue", typeof(object), typeof(BaseEdit), new FrameworkPropertyMetadata(null, OnEditValueChanged));

        private object _nullValue;
        private bool _updatingText;

        /// <summary>
        /// The value being edited; null until the cell has one.
        /// </summary>
        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        /// <summary>
        /// What the editor shows while its value is null.
        /// </summary>
        public object NullValue
        {
            get { return _nullValue; }
            set
            {
                _nullValue = value;
                if (EditValue == null) ShowValue(null);
            }
        }

        /// <summary>
        /// True while the editor is open on a cell.
        /// </summary>
        public bool IsEditorActive { get; internal set; }

        /// <summary>
        /// Typed text becomes the value; clearing the text of a null value leaves it null.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_updatingText) return;
            if (EditValue == null && string.IsNullOrEmpty(Text)) return;
            EditValue = Text;
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (BaseEdit)d;
            if (!editor._updatingText && !string.Equals(editor.Text, e.NewValue as string))
            {
                editor.ShowValue(e.NewValue);
            }
            editor.RaiseEvent(new EditValueChangedEventArgs(e.OldValue, e.NewValue));
        }

        private void ShowValue(object value)
        {
            var shown = value ?? _nullValue;
            _updatingText = true;
            try
            {
                Text = shown == null ? string.Empty : shown.ToString();
            }
            finally
            {
                _updatingText = false;
            }
        }
    }
}
