using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BoardClientLibrary
{
    /// <summary>
    /// A small button with no background and no border, drawn only by its content; the controls
    /// put it in a corner to open their options.
    /// </summary>
    public class TransparentImageButton : Button
    {
        /// <summary>
        /// Creates the button with a transparent background and no border.
        /// </summary>
        public TransparentImageButton()
        {
            Background = Brushes.Transparent;
            BorderBrush = Brushes.Transparent;
            BorderThickness = new Thickness(0);
            Cursor = Cursors.Hand;
            Focusable = false;
        }
    }
}
