using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

//taken from http://supportcenter.devexpress.com/ticket/details/a1788/how-to-implement-the-multi-line-grid-header-with-the-headerpanelmrgheight-property

namespace BoardToolbox.Controls.DXGrid
{
    public static class BorderHelper
    {
        /// <summary>
        /// The attached properties are registered without metadata, so an unset element returns the
        /// type default: a zero Thickness and a null Brush.
        /// </summary>
        public static readonly DependencyProperty BottomBorderThicknessProperty =
            DependencyProperty.RegisterAttached("BottomBorderThickness", typeof(Thickness), typeof(BorderHelper));

        public static Thickness GetBottomBorderThickness(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(BottomBorderThicknessProperty);
        }

        public static void SetBottomBorderThickness(DependencyObject obj, Thickness value)
        {
            obj.SetValue(BottomBorderThicknessProperty, value);
        }

        public static readonly DependencyProperty BottomBorderBrushProperty =
            DependencyProperty.RegisterAttached("BottomBorderBrush", typeof(Brush), typeof(BorderHelper));

        public static void SetBottomBorderBrush(UIElement element, Brush value)
        {
            element.SetValue(BottomBorderBrushProperty, value);
        }

        public static Brush GetBottomBorderBrush(UIElement element)
        {
            return (Brush)element.GetValue(BottomBorderBrushProperty);
        }
    }

    /// <summary>
    /// This holds the brushes, width and border thickness for the line drawn between fixed and
    /// scrolling columns.
    /// </summary>
    public class FixedColumnsDelimiterDataContext
    {
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public double Width { get; set; }
        public Thickness BorderThickness { get; set; }
    }

    public class HeadersHeightHelper
    {
        /// <summary>
        /// When set to true on a HeaderItemsControl, the grid's header panel minimum height follows
        /// the control's actual height, so headers with several lines are not cut off.
        /// </summary>
        public static readonly DependencyProperty TrackMaxHeightProperty =
            DependencyProperty.RegisterAttached("TrackMaxHeight", typeof(bool), typeof(HeadersHeightHelper), new UIPropertyMetadata(false, TrackMaxHeightChanged));

        /// <summary>
        /// Only the change to true attaches a handler. Setting it back to false never detaches it,
        /// and setting it to true twice adds a second handler.
        /// </summary>
        private static void TrackMaxHeightChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // The cast throws if the attached property is set on anything other than a
                // HeaderItemsControl.
                var headerItemsControl = (HeaderItemsControl)sender;
                // ActualHeight is read-only and raises no event of its own, so the property
                // descriptor is used to get change notifications.
                var descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(HeaderItemsControl));
                descriptor.AddValueChanged(headerItemsControl, OnActualHeightChanged);
            }
        }
        private static void OnActualHeightChanged(object sender, EventArgs e)
        {
            // This assumes the DataContext is a HeadersData whose View is a TableView. Any other
            // context makes the casts throw.
            var headerControl = (HeaderItemsControl)sender;
            var headerData = (HeadersData)headerControl.DataContext;
            ((TableView)headerData.View).HeaderPanelMinHeight = headerControl.ActualHeight;
        }
        public static bool GetTrackMaxHeight(DependencyObject obj)
        {
            return (bool)obj.GetValue(TrackMaxHeightProperty);
        }
        public static void SetTrackMaxHeight(DependencyObject obj, bool value)
        {
            obj.SetValue(TrackMaxHeightProperty, value);
        }


    }

    

    
}
