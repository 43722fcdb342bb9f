using System.Windows;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Settings of the elements that a control shows inside the page designer.
    /// </summary>
    public static class DesignerItem
    {
        /// <summary>
        /// Whether the element takes the mouse. An element that does not (a watermark over a
        /// container, for instance) lets clicks and drops through to what lies beneath it.
        /// </summary>
        public static readonly DependencyProperty IsHitTestingAllowedProperty = DependencyProperty.RegisterAttached(
            "IsHitTestingAllowed", typeof(bool), typeof(DesignerItem), new PropertyMetadata(true, OnIsHitTestingAllowedChanged));

        /// <summary>
        /// Sets whether the element takes the mouse.
        /// </summary>
        public static void SetIsHitTestingAllowed(DependencyObject element, bool value)
        {
            element.SetValue(IsHitTestingAllowedProperty, value);
        }

        private static void OnIsHitTestingAllowedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as UIElement;
            if (element != null)
            {
                element.IsHitTestVisible = (bool)e.NewValue;
            }
        }
    }
}
