using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoardUILibrary
{
    /// <summary>
    /// A layer over a toolbox control that lights up while something is dragged over the control,
    /// to show that it can be dropped there. It covers the panel that holds it and lets the drop
    /// itself go through to the control.
    /// </summary>
    public abstract class DropOverlay : Border, IDisposable
    {
        private FrameworkElement m_Host;

        /// <summary>
        /// Creates the layer with the text it shows while something is dragged over the control.
        /// </summary>
        protected DropOverlay(string caption)
        {
            Visibility = Visibility.Collapsed;
            IsHitTestVisible = false;
            Background = new SolidColorBrush(Color.FromArgb(0x40, 0x1E, 0x90, 0xFF));
            BorderBrush = Brushes.DodgerBlue;
            BorderThickness = new Thickness(2);
            Child = new TextBlock
            {
                Text = caption,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                FontWeight = FontWeights.Bold,
                TextWrapping = TextWrapping.Wrap
            };
            Loaded += DropOverlay_Loaded;
        }

        private void DropOverlay_Loaded(object sender, RoutedEventArgs e)
        {
            var parent = Parent as FrameworkElement;
            if (parent == null || parent == m_Host)
                return;
            Detach();
            m_Host = parent;
            m_Host.PreviewDragEnter += Host_DragEnter;
            m_Host.PreviewDragLeave += Host_DragLeave;
            m_Host.PreviewDrop += Host_Drop;
        }

        private void Host_DragEnter(object sender, DragEventArgs e)
        {
            Visibility = Visibility.Visible;
        }

        private void Host_DragLeave(object sender, DragEventArgs e)
        {
            // Leaving a child of the host also raises this; the layer stays while the pointer is
            // still over the host.
            var position = e.GetPosition(m_Host);
            if (position.X <= 0 || position.Y <= 0 || position.X >= m_Host.ActualWidth || position.Y >= m_Host.ActualHeight)
                Visibility = Visibility.Collapsed;
        }

        private void Host_Drop(object sender, DragEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

        private void Detach()
        {
            if (m_Host == null)
                return;
            m_Host.PreviewDragEnter -= Host_DragEnter;
            m_Host.PreviewDragLeave -= Host_DragLeave;
            m_Host.PreviewDrop -= Host_Drop;
            m_Host = null;
        }

        /// <summary>
        /// Stops following the drags over the control.
        /// </summary>
        public void Dispose()
        {
            Loaded -= DropOverlay_Loaded;
            Detach();
        }
    }
}
