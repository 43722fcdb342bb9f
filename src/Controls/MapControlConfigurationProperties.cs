/*
 * Serializable settings for a map control: provider, clustering, which map chrome is visible,
 * image-provider bounds and base zoom, and two brushes. Plain properties keep a backing field and
 * call NotifyPropertyChanged with their own name. The brush properties instead go through the base
 * class GetPropertyValue/SetPropertyValue, passing a [NonSerialized] object field together with a
 * serialized name string, plus a fallback for the getter.
 */
using System;
using BoardToolbox.Controls;
using System.ComponentModel;
using System.Windows.Media;
using BoardUtilities;
using BoardServerInterface;
using System.Windows;
using BoardToolbox.BoardToolboxControls.MapControl;


namespace BoardToolbox.Controls
{
    [Serializable]
    public class MapControlConfigurationProperties : ControlConfigurationProperties
    {
        /// <summary>
        /// A hex color string passed as the fallback when MapSpotColor is read.
        /// </summary>
        string _defaultmapSpotColor = "#FF2B65B0";

        #region Backing Fields

        /// <summary>
        /// The brush object is excluded from serialization; only _mapSpotColorName is stored with
        /// the object.
        /// </summary>
        [NonSerialized]
        private object _mapSpotColor;
        private string _mapSpotColorName;
        bool _isClusteringEnabled;
        /// <summary>
        /// Same split as _mapSpotColor: the object is transient and _providerImageSourceName is
        /// serialized.
        /// </summary>
        [NonSerialized]
        private object _providerImageSource;
        private string _providerImageSourceName;
        MapProviderEnum _mapProvider;
        bool _isNavigationVisible;
        bool _isCommandBarVisible;
        bool _isZoomBarVisible;
        bool _isScaleVisible;
        double _imageProviderStartLocationLn;
        double _imageProviderStartLocationLt;
        double _imageProviderStopLocationLn;
        double _imageProviderStopLocationLt;
        /// <summary>
        /// Starts at 0, outside the 1..20 range the setter enforces, until a value is assigned.
        /// </summary>
        int _imageProviderBaseZoom;



        #endregion Backing Fields


        #region Constructors

        public MapControlConfigurationProperties()
		{
            // Goes through the property, so a change notification fires during construction.
            MapProvider = MapProviderEnum.OPENSTREETMAP_PROVIDER;
		}
		#endregion Constructors

        #region Public Properties


        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public Brush ProviderImageSource
        {
            get
            {
                // GetDefaultBackground() is the fallback, and the result passes through
                // GetValidBrush before it is returned, unlike MapSpotColor.
                var val = (Brush)(GetPropertyValue(ref _providerImageSource, typeof(Brush), _providerImageSourceName, GetDefaultBackground()));
                return GetValidBrush(val);
            }
            // The name string given here must match the property name for change notification.
            set { SetPropertyValue(ref _providerImageSource, ref _providerImageSourceName, value, "ProviderImageSource"); }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MapProviderEnum MapProvider
        {
            get
            {
                return _mapProvider; 
            }
            set
            {
                _mapProvider = value;
                NotifyPropertyChanged("MapProvider");
            }
        }

        /// <summary>
        /// The DefaultValue of false matches the default value of the bool field; the other bool
        /// settings also start false.
        /// </summary>
        [IsFormattingSettingAttribute]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public Boolean IsClusteringEnabled
        {
            get
            {
                return _isClusteringEnabled;
            }
            set
            {
                _isClusteringEnabled = value;
                NotifyPropertyChanged("IsClusteringEnabled");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsNavigationVisible
        {
            get
            {
                return _isNavigationVisible;
            }
            set
            {
                _isNavigationVisible = value;
                NotifyPropertyChanged("IsNavigationVisible");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsCommandBarVisible
        {
            get
            {
                return _isCommandBarVisible;
            }
            set
            {
                _isCommandBarVisible = value;
                NotifyPropertyChanged("IsCommandBarVisible");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsZoomBarVisible
        {
            get
            {
                return _isZoomBarVisible;
            }
            set
            {
                _isZoomBarVisible = value;
                NotifyPropertyChanged("IsZoomBarVisible");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsScaleVisible
        {
            get
            {
                return _isScaleVisible;
            }
            set
            {
                _isScaleVisible = value;
                NotifyPropertyChanged("IsScaleVisible");
            }
        }

        /// <summary>
        /// Together with the next three properties, this is the start/stop pair of an
        /// image-provider area; none of the four range-checks its value, so any double is stored.
        /// </summary>
        public double ImageProviderStartLocationLn
        {
            get
            {
                return _imageProviderStartLocationLn;
            }
            set
            {
                _imageProviderStartLocationLn = value;
                NotifyPropertyChanged("ImageProviderStartLocationLn");
            }
        }

        public double ImageProviderStartLocationLt
        {
            get
            {
                return _imageProviderStartLocationLt;
            }
            set
            {
                _imageProviderStartLocationLt = value;
                NotifyPropertyChanged("ImageProviderStartLocationLt");
            }
        }

        public double ImageProviderStopLocationLn
        {
            get
            {
                return _imageProviderStopLocationLn;
            }
            set
            {
                _imageProviderStopLocationLn = value;
                NotifyPropertyChanged("ImageProviderStopLocationLn");
            }
        }

        public double ImageProviderStopLocationLt
        {
            get
            {
                return _imageProviderStopLocationLt;
            }
            set
            {
                _imageProviderStopLocationLt = value;
                NotifyPropertyChanged("ImageProviderStopLocationLt");
            }
        }

        public int ImageProviderBaseZoom
        {
            get
            {
                return _imageProviderBaseZoom;
            }
            set
            {
                // Values are clamped to 1..20: 0 becomes 1, 25 becomes 20 and 7 is kept.
                if ((value >= 1) && (value <= 20))
                {
                    _imageProviderBaseZoom = value;
                }
                else if (value < 1)
                {
                    _imageProviderBaseZoom = 1;
                }
                else if (value > 20)
                {
                    _imageProviderBaseZoom = 20;
                }

                // A notification fires even when clamping leaves the stored value unchanged.
                NotifyPropertyChanged("ImageProviderBaseZoom");
            }
        }

        [IsFormattingSettingAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush MapSpotColor
        {
            // The Brush cast runs without GetValidBrush, and _defaultmapSpotColor is the fallback
            // passed to GetPropertyValue.
            get { return (Brush)GetPropertyValue(ref _mapSpotColor, typeof(Brush), _mapSpotColorName, _defaultmapSpotColor); }
            set { SetPropertyValue(ref _mapSpotColor, ref _mapSpotColorName, value, "MapSpotColor"); }
        }

        #endregion Public Properties

    }
}
