// Stand-in for Telerik UI for WPF: the map. It holds its provider, limits, zoom level and the
// rectangle in view, and hosts its layers; no imagery is drawn.
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Map;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A map with layers of items.
    /// </summary>
    public class RadMap : ItemsControl
    {
        /// <summary>
        /// Where the imagery comes from.
        /// </summary>
        public static readonly DependencyProperty ProviderProperty = DependencyProperty.Register(
            "Provider", typeof(MapProviderBase), typeof(RadMap), new PropertyMetadata(null));

        /// <summary>
        /// The zoom level: at level n the world is 256 * 2^n pixels wide.
        /// </summary>
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(
            "ZoomLevel", typeof(int), typeof(RadMap), new PropertyMetadata(1, OnZoomLevelChanged, CoerceZoomLevel));

        /// <summary>
        /// The lowest zoom level.
        /// </summary>
        public static readonly DependencyProperty MinZoomLevelProperty = DependencyProperty.Register(
            "MinZoomLevel", typeof(int), typeof(RadMap), new PropertyMetadata(1, OnZoomLimitChanged));

        /// <summary>
        /// The highest zoom level.
        /// </summary>
        public static readonly DependencyProperty MaxZoomLevelProperty = DependencyProperty.Register(
            "MaxZoomLevel", typeof(int), typeof(RadMap), new PropertyMetadata(20, OnZoomLimitChanged));

        /// <summary>
        /// The rectangle the view is kept inside.
        /// </summary>
        public static readonly DependencyProperty GeoBoundsProperty = DependencyProperty.Register(
            "GeoBounds", typeof(LocationRect), typeof(RadMap), new PropertyMetadata(default(LocationRect)));

        /// <summary>
        /// The north-west corner of the rectangle the view is kept inside.
        /// </summary>
        public static readonly DependencyProperty GeoBoundsNWProperty = DependencyProperty.Register(
            "GeoBoundsNW", typeof(Location), typeof(RadMap), new PropertyMetadata(default(Location)));

        /// <summary>
        /// The south-east corner of the rectangle the view is kept inside.
        /// </summary>
        public static readonly DependencyProperty GeoBoundsSEProperty = DependencyProperty.Register(
            "GeoBoundsSE", typeof(Location), typeof(RadMap), new PropertyMetadata(default(Location)));

        /// <summary>
        /// Whether moves of the view are animated.
        /// </summary>
        public static readonly DependencyProperty UseSpringAnimationsProperty = DependencyProperty.Register(
            "UseSpringAnimations", typeof(bool), typeof(RadMap), new PropertyMetadata(true));

        private static readonly DependencyPropertyKey LocationRectPropertyKey = DependencyProperty.RegisterReadOnly(
            "LocationRect", typeof(LocationRect), typeof(RadMap), new PropertyMetadata(default(LocationRect)));

        /// <summary>
        /// The rectangle in view.
        /// </summary>
        public static readonly DependencyProperty LocationRectProperty = LocationRectPropertyKey.DependencyProperty;

        /// <summary>
        /// Raised when the zoom level changes.
        /// </summary>
        public event EventHandler ZoomChanged;

        /// <summary>
        /// Gets or sets where the imagery comes from.
        /// </summary>
        public MapProviderBase Provider
        {
            get { return (MapProviderBase)GetValue(ProviderProperty); }
            set { SetValue(ProviderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the zoom level, kept between the lowest and the highest.
        /// </summary>
        public int ZoomLevel
        {
            get { return (int)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the lowest zoom level.
        /// </summary>
        public int MinZoomLevel
        {
            get { return (int)GetValue(MinZoomLevelProperty); }
            set { SetValue(MinZoomLevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the highest zoom level.
        /// </summary>
        public int MaxZoomLevel
        {
            get { return (int)GetValue(MaxZoomLevelProperty); }
            set { SetValue(MaxZoomLevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the rectangle the view is kept inside.
        /// </summary>
        public LocationRect GeoBounds
        {
            get { return (LocationRect)GetValue(GeoBoundsProperty); }
            set { SetValue(GeoBoundsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the north-west corner of the rectangle the view is kept inside.
        /// </summary>
        public Location GeoBoundsNW
        {
            get { return (Location)GetValue(GeoBoundsNWProperty); }
            set { SetValue(GeoBoundsNWProperty, value); }
        }

        /// <summary>
        /// Gets or sets the south-east corner of the rectangle the view is kept inside.
        /// </summary>
        public Location GeoBoundsSE
        {
            get { return (Location)GetValue(GeoBoundsSEProperty); }
            set { SetValue(GeoBoundsSEProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether moves of the view are animated.
        /// </summary>
        public bool UseSpringAnimations
        {
            get { return (bool)GetValue(UseSpringAnimationsProperty); }
            set { SetValue(UseSpringAnimationsProperty, value); }
        }

        /// <summary>
        /// The rectangle in view; empty until a view is set.
        /// </summary>
        public LocationRect LocationRect
        {
            get { return (LocationRect)GetValue(LocationRectProperty); }
        }

        /// <summary>
        /// Shows the rectangle: it becomes the rectangle in view, and the zoom level becomes the
        /// highest at which the rectangle still fits the map's size.
        /// </summary>
        public void SetView(LocationRect rect)
        {
            SetValue(LocationRectPropertyKey, rect);
            ZoomLevel = FittingZoomLevel(rect);
        }

        private int FittingZoomLevel(LocationRect rect)
        {
            var widthInPixels = ActualWidth > 0 ? ActualWidth : 256;
            var heightInPixels = ActualHeight > 0 ? ActualHeight : 256;
            var zoom = MaxZoomLevel;
            if (rect.Width > 0)
            {
                zoom = Math.Min(zoom, (int)Math.Floor(Math.Log(widthInPixels * 360 / (256 * rect.Width), 2)));
            }

            if (rect.Height > 0)
            {
                zoom = Math.Min(zoom, (int)Math.Floor(Math.Log(heightInPixels * 180 / (256 * rect.Height), 2)));
            }

            return zoom;
        }

        private static object CoerceZoomLevel(DependencyObject d, object value)
        {
            var map = (RadMap)d;
            var zoom = (int)value;
            if (zoom > map.MaxZoomLevel)
            {
                zoom = map.MaxZoomLevel;
            }

            return zoom < map.MinZoomLevel ? map.MinZoomLevel : zoom;
        }

        private static void OnZoomLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ZoomLevelProperty);
        }

        private static void OnZoomLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var handler = ((RadMap)d).ZoomChanged;
            if (handler != null)
            {
                handler(d, EventArgs.Empty);
            }
        }
    }
}
