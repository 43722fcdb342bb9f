/*
 * Converts WPF brushes or image references into a serializable BoardBrush that holds either an
 * HTML colour string or a relative path to a cached image file. An ImageBrush is classified by the
 * type of its image source, and the matching ImageCacheDownloader or TileIconUtils call places the
 * image in the mobile cache folder. Only the file name of the returned path is kept, behind the
 * "MobileCache/" prefix. Any other brush goes through HtmlUtils and becomes BackgroundHTML. The
 * string overload first tries to resolve the value as a capsule media file name and otherwise
 * treats it as a remote image. Both overloads return null on empty input or on any exception.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Xml.Serialization;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Each property carries both DataMember and XmlAttribute, so the type serializes through data
    /// contracts and XmlSerializer alike; the DefaultValue attributes let XmlSerializer omit unset
    /// values.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/Schemas/")]
    public class BoardBrush
    {
        /// <summary>
        /// Set only for non-image brushes, so ToiOSBrush fills at most one of this and
        /// BackgroundImageRemotePath.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        [DefaultValue(null)]
        public string BackgroundHTML { get; set; }

        /// <summary>
        /// Always of the form "MobileCache/" plus a file name inside the mobile cache folder.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        [DefaultValue(null)]
        public string BackgroundImageRemotePath { get; set; }

        /// <summary>
        /// Defines the way the brush is stretched if filled by picture.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        [DefaultValue(Stretch.None)]
        public Stretch BackgroundImageStretchOption { get; set; }

        /// <summary>
        /// Converts from Board brush to the server`s one.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="cpsPath"></param>
        /// <param name="getMediaFunction"></param>
        /// <param name="hostDescription"></param>
        public static BoardBrush ToiOSBrush(Brush brush, string cpsPath, ImageCacheDownloader.GetMediaFunction getMediaFunction,
            HostDescription hostDescription)
        {
            // Null and transparent brushes give no BoardBrush at all, rather than an empty one.
            if (brush == null || brush.IsTransparent())
                return null;
            // Any failure while caching or converting is swallowed, and the caller receives null.
            try
            {
                var retVal = new BoardBrush();
                var boardBrush = brush as ImageBrush;
                if (boardBrush != null)
                {
                    // Stretch is copied even when the image source type matches none of the
                    // branches below, in which case no path is set.
                    retVal.BackgroundImageStretchOption = boardBrush.Stretch;

                    var image = boardBrush.ImageSource as BoardBitmapImage;
                    // The cache folder is resolved once and shared by all three image branches.
                    var folder = SilverlightServerSettings.Default.GetMobileCachePath();
                    if (image != null)
                    {
                        //Processing board image
                        var imagePath = ImageCacheDownloader.GetBoardImageCachePath(cpsPath,
                            image.ImageID, folder, getMediaFunction, hostDescription);
                        // Only the file name survives, so an image cached as "<folder>\abc.png"
                        // becomes "MobileCache/abc.png".
                        retVal.BackgroundImageRemotePath = "MobileCache/" + Path.GetFileName(imagePath);
                    }
                    else if (boardBrush.ImageSource is BoardRemoteBitmapImage)
                    {
                        //Processing remote image
                        var imagePath = ImageCacheDownloader.DownloadRemoteImage(((BoardRemoteBitmapImage)boardBrush.ImageSource).ImagePath, folder);
                        retVal.BackgroundImageRemotePath = "MobileCache/" + Path.GetFileName(imagePath);
                    }
                    else if (boardBrush.ImageSource is BoardResourceImage)
                    {
                        //Processing resource image, i.e. /Resources/Images/JPG/Abstract/4.jpg
                        var imagePath = TileIconUtils.GetResourceImageCachePath(folder, ((BoardResourceImage)boardBrush.ImageSource).ResourcePath);
                        retVal.BackgroundImageRemotePath = "MobileCache/" + Path.GetFileName(imagePath);
                    }
                }
                else
                    retVal.BackgroundHTML = HtmlUtils.MobileBrushToHtmlString(brush);
                return retVal;
            }
            catch (Exception)
            {
                return null;
            }

        }

        public static BoardBrush ToiOSBrush(string value, string cpsPath, ImageCacheDownloader.GetMediaFunction getMediaFunction, HostDescription hostDescription)
        {
            if (String.IsNullOrWhiteSpace(value))
                return null;
            try
            {
                var retVal = new BoardBrush();
                var folder = SilverlightServerSettings.Default.GetMobileCachePath();
                // A value that matches a media file name in the current capsule yields a non-empty
                // Guid and is served from the board image cache.
                var boardImageId = BoardCapsuleManager.MediaMetaDataManager.FindGuidFromFileName(BoardContext.Current.CurrentCapsule, value);
                if (boardImageId != Guid.Empty)
                {
                    var imagePath = ImageCacheDownloader.GetBoardImageCachePath(cpsPath,
                        boardImageId, folder, getMediaFunction, hostDescription);
                    retVal.BackgroundImageRemotePath = "MobileCache/" + Path.GetFileName(imagePath);
                }
                else
                {
                    // Any other value, including a file name not found in the capsule, is passed
                    // on as a remote image address.
                    var imagePath = ImageCacheDownloader.DownloadRemoteImage(value, folder);
                    retVal.BackgroundImageRemotePath = "MobileCache/" + Path.GetFileName(imagePath);
                }
                return retVal;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
