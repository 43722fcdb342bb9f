// Stand-in for DevExpress's WPF grid: the data of an editor's EditValueChanged event.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Tells that an editor's value changed from one value to another.
    /// </summary>
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Makes the data of a change from <paramref name="oldValue"/> to <paramref name="newValue"/>.
        /// </summary>
        public EditValueChangedEventArgs(object oldValue, object newValue)
            : base(BaseEdit.EditValueChangedEvent)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// The value before the change.
        /// </summary>
        public object OldValue { get; private set; }

        /// <summary>
        /// The value after the change.
        /// </summary>
        public object NewValue { get; private set; }
    }
}
