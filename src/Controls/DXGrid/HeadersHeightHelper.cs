/*
 * Provides WPF attached properties for grid headers. BorderHelper only stores a bottom border
 * thickness and brush on an element for templates to bind to, and FixedColumnsDelimiterDataContext
 * is a plain holder of visual values. HeadersHeightHelper acts once TrackMaxHeight is set to true
 * on a HeaderItemsControl: it watches that control's ActualHeight and copies each new value into
 * the owning TableView's HeaderPanelMinHeight, keeping the header panel at least as tall as the
 * rendered headers. Loaded and Unloaded handlers drop the height listener while the control is out
 * of the tree, then restore it with one immediate sync when it returns.
 */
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
        /// Registered without metadata, so an element that never sets it reads default(Thickness),
        /// all four sides zero, and no change callback runs.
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

        /// <summary>
        /// Also registered without metadata, so the getter returns null until a brush is set.
        /// Unlike the thickness accessors, these take UIElement rather than DependencyObject.
        /// </summary>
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
    /// Plain property bag with no change notification, so a binding reads these values once unless
    /// the whole object is replaced.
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
        /// Defaults to false, and TrackMaxHeightChanged runs on every change of the value,
        /// including one made by a style or template.
        /// </summary>
        public static readonly DependencyProperty TrackMaxHeightProperty =
            DependencyProperty.RegisterAttached("TrackMaxHeight", typeof(bool), typeof(HeadersHeightHelper), new UIPropertyMetadata(false, TrackMaxHeightChanged));

        /// <summary>
        /// The change to true attaches a single handler while the control is loaded. Setting it back
        /// to false or unloading the control detaches it; loading it again reattaches it.
        /// </summary>
        private static void TrackMaxHeightChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Hard cast: turning tracking on for anything other than a HeaderItemsControl
                // throws InvalidCastException, whereas the false branch below just returns.
                var headerItemsControl = (HeaderItemsControl)sender;
                var descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(HeaderItemsControl));
                // Removing before adding keeps a single subscription even when the property is set
                // to true again; the same pattern guards the Loaded and Unloaded handlers.
                descriptor.RemoveValueChanged(headerItemsControl, OnActualHeightChanged);
                descriptor.AddValueChanged(headerItemsControl, OnActualHeightChanged);
                headerItemsControl.Loaded -= OnHeaderLoaded;
                headerItemsControl.Loaded += OnHeaderLoaded;
                headerItemsControl.Unloaded -= OnHeaderUnloaded;
                headerItemsControl.Unloaded += OnHeaderUnloaded;
            }
            else
            {
                var headerItemsControl = sender as HeaderItemsControl;
                if (headerItemsControl == null)
                    return;
                DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(HeaderItemsControl))
                    .RemoveValueChanged(headerItemsControl, OnActualHeightChanged);
                headerItemsControl.Loaded -= OnHeaderLoaded;
                headerItemsControl.Unloaded -= OnHeaderUnloaded;
            }
        }
        private static void OnHeaderLoaded(object sender, RoutedEventArgs e)
        {
            var headerItemsControl = (HeaderItemsControl)sender;
            var descriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(HeaderItemsControl));
            // The listener is detached first so a repeated Loaded event cannot stack a second one,
            // and it is only restored while TrackMaxHeight is still true.
            descriptor.RemoveValueChanged(headerItemsControl, OnActualHeightChanged);
            if (GetTrackMaxHeight(headerItemsControl))
            {
                descriptor.AddValueChanged(headerItemsControl, OnActualHeightChanged);
                // A height change while the control was unloaded was not heard; it is taken now.
                OnActualHeightChanged(headerItemsControl, EventArgs.Empty);
            }
        }
        private static void OnHeaderUnloaded(object sender, RoutedEventArgs e)
        {
            // A value-changed subscription through DependencyPropertyDescriptor keeps the control
            // referenced, so dropping it here lets an unloaded header be released.
            DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(HeaderItemsControl))
                .RemoveValueChanged((HeaderItemsControl)sender, OnActualHeightChanged);
        }
        private static void OnActualHeightChanged(object sender, EventArgs e)
        {
            var headerControl = (HeaderItemsControl)sender;
            // Assumes the DataContext is a HeadersData whose View is a TableView; any other
            // context makes one of the casts throw. Example: headers rendered 46 pixels tall set
            // HeaderPanelMinHeight to 46.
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
