// Stand-in for the Infragistics WPF 12.1 ValueEditor, the base of the grid's cell editors, written
// from the way BoardToolbox calls and subclasses it.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// A control that shows and edits one value. Its look comes from the style the grid gives it.
    /// </summary>
    public abstract class ValueEditor : Control
    {
        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(ValueEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The value being shown or edited.
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Whether the editor's size along <paramref name="orientation"/> depends on the value it
        /// shows.
        /// </summary>
        public abstract bool IsExtentBasedOnValue(Orientation orientation);

        /// <summary>
        /// Whether the editor can edit values of <paramref name="type"/>; the grid opens it only
        /// for such values.
        /// </summary>
        public abstract bool CanEditType(Type type);

        /// <summary>
        /// Whether the editor can display values of <paramref name="type"/>.
        /// </summary>
        public abstract bool CanRenderType(Type type);
    }
}
