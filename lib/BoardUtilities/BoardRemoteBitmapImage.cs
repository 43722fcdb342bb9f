using System;
using System.Windows;

namespace BoardUtilities
{
    /// <summary>
    /// A picture given by its address: a web address or a file path.
    /// </summary>
    public class BoardRemoteBitmapImage : BoardFaultTolerantBitmapImage
    {
        private string _imagePath;

        /// <summary>
        /// Creates a picture without address, for XAML; set <see cref="ImagePath"/>.
        /// </summary>
        public BoardRemoteBitmapImage()
        {
        }

        /// <summary>
        /// The picture at <paramref name="imagePath"/>, read when first drawn.
        /// </summary>
        public BoardRemoteBitmapImage(string imagePath)
            : this(imagePath, false)
        {
        }

        /// <summary>
        /// The picture at <paramref name="imagePath"/>; <paramref name="loadImmediately"/> reads
        /// it at once, so <see cref="BoardFaultTolerantBitmapImage.InternalImage"/> is ready.
        /// </summary>
        public BoardRemoteBitmapImage(string imagePath, bool loadImmediately)
        {
            _imagePath = imagePath;
            LoadImmediately = loadImmediately;
            LoadIfImmediate();
        }

        /// <summary>
        /// Address of the picture.
        /// </summary>
        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                _imagePath = value;
                ResetImage();
            }
        }

        /// <summary>
        /// The address as an absolute URI; null when it is empty or not well formed.
        /// </summary>
        protected override Uri GetImageUri()
        {
            Uri uri;
            if (string.IsNullOrWhiteSpace(_imagePath) || !Uri.TryCreate(_imagePath.Trim(), UriKind.Absolute, out uri))
            {
                return null;
            }
            return uri;
        }

        /// <summary>
        /// Copies the address and the flags of <paramref name="source"/>.
        /// </summary>
        protected override void CopyFrom(BoardFaultTolerantBitmapImage source)
        {
            base.CopyFrom(source);
            _imagePath = ((BoardRemoteBitmapImage)source)._imagePath;
        }

        /// <summary>
        /// A new empty instance, for cloning.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BoardRemoteBitmapImage();
        }
    }
}
