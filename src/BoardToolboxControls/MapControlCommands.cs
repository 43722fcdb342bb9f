/*
 * Supplies ribbon commands for map settings: visibility of navigation, command bar, zoom bar and
 * scale, provider selection, image provider start and stop coordinates and base zoom, clustering,
 * and spot colours. Each static property creates its RibbonCommand on first read and stores it in
 * a static field, so every later read returns that same instance. Handlers and bindings can
 * therefore match against one object per command. Every command is registered with the Ribbon type
 * as owner, and its label passes through Localize.Me when it is built.
 */
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities.Globalization;

namespace BoardToolbox.BoardToolboxControls
{
    internal class MapControlCommands
    {
        /// <summary>
        /// Each backing field stays null until its property is first read; the instance is then
        /// kept for the life of the process.
        /// </summary>
        private static RibbonCommand _isNavigationVisibleCommand;
        private static RibbonCommand _isCommandBarVisibleCommand;
        private static RibbonCommand _isZoomBarVisibleCommand;
        private static RibbonCommand _isScaleVisibleCommand;
        private static RibbonCommand _selectProviderCommand;
        private static RibbonCommand _imageProviderStartLocationLnCommand;
        private static RibbonCommand _imageProviderStartLocationLtCommand;
        private static RibbonCommand _imageProviderStopLocationLnCommand;
        private static RibbonCommand _imageProviderStopLocationLtCommand;
        private static RibbonCommand _imageProviderBaseZoomCommand;
        private static RibbonCommand _isClusteringEnabled;
        

        /// <summary>
        /// The null-coalescing assignment builds the command only once. The six-argument form
        /// passes no small or large image and repeats the localized label as its last argument.
        /// </summary>
        public static RibbonCommand IsNavigationVisibleCommand
        {
            get
            {
                return _isNavigationVisibleCommand ??  (_isNavigationVisibleCommand = new RibbonCommand(
                    "IsNavigationVisibleCommand",
                    typeof(Ribbon),
                    Localize.Me("Show Navigation"),
                    default(ImageSource),
                    default(ImageSource),
                    Localize.Me("Show Navigation")
                    ));
            }
        }

        /// <summary>
        /// Same lazy pattern as the navigation command; only the name and label differ.
        /// </summary>
        public static RibbonCommand IsCommandBarVisibleCommand
        {
            get
            {
                return _isCommandBarVisibleCommand ?? (_isCommandBarVisibleCommand = new RibbonCommand(
                    "IsCommandBarVisibleCommand",
                    typeof(Ribbon),
                    Localize.Me("Show CommandBar"),
                    default(ImageSource),
                    default(ImageSource),
                    Localize.Me("Show CommandBar")
                    ));
            }
        }
        
        /// <summary>
        /// Created on first read with the six-argument constructor and no images.
        /// </summary>
        public static RibbonCommand IsZoomBarVisibleCommand
        {
            get
            {
                return _isZoomBarVisibleCommand ?? (_isZoomBarVisibleCommand = new RibbonCommand(
                    "IsZoomBarVisibleCommand",
                    typeof(Ribbon),
                    Localize.Me("Show Zoom Bar"),
                    default(ImageSource),
                    default(ImageSource),
                    Localize.Me("Show Zoom Bar")
                    ));
            }
        }

        /// <summary>
        /// The last visibility command; it follows the same constructor pattern as the three above
        /// it.
        /// </summary>
        public static RibbonCommand IsScaleVisibleCommand
        {
            get
            {
                return _isScaleVisibleCommand ?? (_isScaleVisibleCommand = new RibbonCommand(
                    "IsScaleVisibleCommand",
                    typeof(Ribbon),
                    Localize.Me("Show Scale"),
                    default(ImageSource),
                    default(ImageSource),
                    Localize.Me("Show Scale")
                    ));
            }
        }

        /// <summary>
        /// Picks the map provider rather than toggling a visibility, but it is built the same way
        /// as the visibility commands, with no images.
        /// </summary>
        public static RibbonCommand SelectProviderCommand
        {
            get
            {
                return _selectProviderCommand ?? (_selectProviderCommand = new RibbonCommand(
                    "SelectProviderCommand",
                    typeof(Ribbon),
                    Localize.Me("Map Provider"),
                    default(ImageSource),
                    default(ImageSource),
                    Localize.Me("Map Provider")
                    ));
            }
        }

        /// <summary>
        /// The image provider commands use the shorter three-argument constructor: name, owner type
        /// and localized label only. The label names the value as the start longitude.
        /// </summary>
        public static RibbonCommand ImageProviderStartLocationLn
        {
            get
            {
                return _imageProviderStartLocationLnCommand ?? (_imageProviderStartLocationLnCommand =
                       new RibbonCommand(
                           "ImageProviderStartLocationLn", typeof(Ribbon), Localize.Me("Image provider start Longitude")));
            }
        }

        /// <summary>
        /// Pairs with ImageProviderStartLocationLn; the label gives the start latitude.
        /// </summary>
        public static RibbonCommand ImageProviderStartLocationLt
        {
            get
            {
                return _imageProviderStartLocationLtCommand ?? (_imageProviderStartLocationLtCommand =
                       new RibbonCommand(
                           "ImageProviderStartLocationLt", typeof(Ribbon), Localize.Me("Image provider start Latitude")));
            }
        }

        /// <summary>
        /// Stop commands mirror the start pair, with one command for each coordinate.
        /// </summary>
        public static RibbonCommand ImageProviderStopLocationLn
        {
            get
            {
                return _imageProviderStopLocationLnCommand ?? (_imageProviderStopLocationLnCommand =
                       new RibbonCommand(
                           "ImageProviderStopLocationLn", typeof(Ribbon), Localize.Me("Image provider stop Longitude")));
            }
        }

        public static RibbonCommand ImageProviderStopLocationLt
        {
            get
            {
                return _imageProviderStopLocationLtCommand ?? (_imageProviderStopLocationLtCommand =
                       new RibbonCommand(
                           "ImageProviderStopLocationLt", typeof(Ribbon), Localize.Me("Image provider stop Latitude")));
            }
        }

        /// <summary>
        /// Carries the image provider's base zoom; it is built like the coordinate commands.
        /// </summary>
        public static RibbonCommand ImageProviderBaseZoom
        {
            get
            {
                return _imageProviderBaseZoomCommand ?? (_imageProviderBaseZoomCommand =
                       new RibbonCommand(
                           "ImageProviderBaseZoom", typeof(Ribbon), Localize.Me("Image provider base zoom value")));
            }
        }

        /// <summary>
        /// The field name lacks the Command suffix used by the fields above, but the lazy creation
        /// is the same.
        /// </summary>
        public static RibbonCommand IsClusteringEnabled
        {
            get
            {
                return _isClusteringEnabled ??
                       (_isClusteringEnabled = new RibbonCommand("IsClusteringEnabled", typeof (Ribbon), Localize.Me("Enable Clustering")));
            }
        }

        /// <summary>
        /// This field is declared next to its property, unlike the fields at the top. It shares the
        /// label Map Spot Color with MapSpotDefaultColor, but the two are distinct commands with
        /// distinct names.
        /// </summary>
        private static RibbonCommand _mapSpotColor;
        public static RibbonCommand MapSpotColor
        {
            get { return _mapSpotColor ?? (_mapSpotColor = new RibbonCommand("MapSpotColor", typeof (Ribbon), Localize.Me("Map Spot Color"))); }
        }

        private static RibbonCommand _mapSpotDefaultColor;
        public static RibbonCommand MapSpotDefaultColor
        {
            get
            {
                // This overload takes the two image sources as pack URI strings; both arguments
                // name the same image.
                return _mapSpotDefaultColor ??
                       (_mapSpotDefaultColor = new RibbonCommand("MapSpotDefaultColor", typeof(Ribbon), Localize.Me("Map Spot Color"),
                           "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png"));
            }
        }
    }
}
