using System;
using System.IO;
using System.Windows;

namespace BoardUtilities
{
    /// <summary>
    /// A picture of the capsule's media library, given by its ID. It is read from the local
    /// media cache (<see cref="GetImageCachePath"/>), where the capsule's media are downloaded.
    /// </summary>
    public class BoardBitmapImage : BoardFaultTolerantBitmapImage
    {
        private static string _imageCacheDirectory = Path.Combine(Path.GetTempPath(), "BoardImageCache");

        private Guid _imageID;

        /// <summary>
        /// Creates a picture without ID, for XAML; set <see cref="ImageID"/>.
        /// </summary>
        public BoardBitmapImage()
        {
        }

        /// <summary>
        /// The picture <paramref name="imageID"/>, read from the image cache when first drawn.
        /// </summary>
        public BoardBitmapImage(Guid imageID)
            : this(imageID, true, false)
        {
        }

        /// <summary>
        /// The picture <paramref name="imageID"/>.
        /// </summary>
        /// <param name="imageID">ID of the picture in the media library.</param>
        /// <param name="useImageCache">False reads the file again even if the process already
        /// holds the picture.</param>
        /// <param name="loadImmediately">True reads the picture at once, so
        /// <see cref="BoardFaultTolerantBitmapImage.InternalImage"/> is ready.</param>
        public BoardBitmapImage(Guid imageID, bool useImageCache, bool loadImmediately)
        {
            _imageID = imageID;
            UseImageCache = useImageCache;
            LoadImmediately = loadImmediately;
            LoadIfImmediate();
        }

        /// <summary>
        /// Folder of the local media cache: each picture is the file named after its ID.
        /// </summary>
        public static string ImageCacheDirectory
        {
            get { return _imageCacheDirectory; }
            set { _imageCacheDirectory = value; }
        }

        /// <summary>
        /// ID of the picture in the capsule's media library.
        /// </summary>
        public Guid ImageID
        {
            get { return _imageID; }
            set
            {
                _imageID = value;
                ResetImage();
            }
        }

        /// <summary>
        /// Path of the file that holds picture <paramref name="imageID"/> in the local media
        /// cache (which may not exist yet).
        /// </summary>
        public static string GetImageCachePath(Guid imageID)
        {
            return Path.Combine(ImageCacheDirectory, imageID.ToString());
        }

        /// <summary>
        /// The cached file of the picture.
        /// </summary>
        protected override Uri GetImageUri()
        {
            if (_imageID == Guid.Empty)
            {
                return null;
            }
            return new Uri(GetImageCachePath(_imageID), UriKind.Absolute);
        }

        /// <summary>
        /// Copies the ID and the flags of <paramref name="source"/>.
        /// </summary>
        protected override void CopyFrom(BoardFaultTolerantBitmapImage source)
        {
            base.CopyFrom(source);
            _imageID = ((BoardBitmapImage)source)._imageID;
        }

        /// <summary>
        /// A new empty instance, for cloning.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BoardBitmapImage();
        }
    }
}
