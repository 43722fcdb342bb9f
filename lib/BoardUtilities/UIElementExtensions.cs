using System;
using System.Windows;
using System.Windows.Controls;

namespace BoardUtilities
{
    /// <summary>
    /// Nudges a designer element on the canvas that holds it.
    /// </summary>
    public static class UIElementExtensions
    {
        /// <summary>
        /// Moves the element by <paramref name="delta"/> in one direction. An element held by an
        /// InkCanvas moves through the InkCanvas position, any other through the Canvas position;
        /// a position never set counts as 0.
        /// </summary>
        public static void MoveElement(this UIElement element, Directions direction, double delta)
        {
            bool onInkCanvas = LogicalTreeHelper.GetParent(element) is InkCanvas;
            DependencyProperty leftProperty = onInkCanvas ? InkCanvas.LeftProperty : Canvas.LeftProperty;
            DependencyProperty topProperty = onInkCanvas ? InkCanvas.TopProperty : Canvas.TopProperty;
            double left = (double)element.GetValue(leftProperty);
            double top = (double)element.GetValue(topProperty);
            if (double.IsNaN(left))
            {
                left = 0;
            }
            if (double.IsNaN(top))
            {
                top = 0;
            }

            switch (direction)
            {
                case Directions.Left:
                    element.SetValue(leftProperty, left - delta);
                    break;
                case Directions.Right:
                    element.SetValue(leftProperty, left + delta);
                    break;
                case Directions.Up:
                    element.SetValue(topProperty, top - delta);
                    break;
                case Directions.Down:
                    element.SetValue(topProperty, top + delta);
                    break;
            }
        }
    }
}
