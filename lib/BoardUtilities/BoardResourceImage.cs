using System;
using System.Windows;

namespace BoardUtilities
{
    /// <summary>
    /// A picture shipped with the application, given by its resource path, for example
    /// "/Resources/Images/JPG/Abstract/4.jpg".
    /// </summary>
    public class BoardResourceImage : BoardFaultTolerantBitmapImage
    {
        private string _resourcePath;

        /// <summary>
        /// Creates a picture without path, for XAML; set <see cref="ResourcePath"/>.
        /// </summary>
        public BoardResourceImage()
        {
        }

        /// <summary>
        /// The resource picture at <paramref name="resourcePath"/>.
        /// </summary>
        public BoardResourceImage(string resourcePath)
        {
            _resourcePath = resourcePath;
        }

        /// <summary>
        /// Path of the picture among the application's resources.
        /// </summary>
        public string ResourcePath
        {
            get { return _resourcePath; }
            set
            {
                _resourcePath = value;
                ResetImage();
            }
        }

        /// <summary>
        /// The application pack address of the resource.
        /// </summary>
        protected override Uri GetImageUri()
        {
            if (string.IsNullOrWhiteSpace(_resourcePath))
            {
                return null;
            }
            return new Uri("pack://application:,,," + (_resourcePath.StartsWith("/", StringComparison.Ordinal) ? _resourcePath : "/" + _resourcePath), UriKind.Absolute);
        }

        /// <summary>
        /// Copies the path and the flags of <paramref name="source"/>.
        /// </summary>
        protected override void CopyFrom(BoardFaultTolerantBitmapImage source)
        {
            base.CopyFrom(source);
            _resourcePath = ((BoardResourceImage)source)._resourcePath;
        }

        /// <summary>
        /// A new empty instance, for cloning.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BoardResourceImage();
        }
    }
}
