using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BoardUtilities
{
    /// <summary>
    /// A picture that never fails to draw: it is read from the address given by the subclass, and
    /// when it cannot be read (missing file, broken download, unknown format) it draws as a single
    /// transparent pixel instead of throwing. The picture actually read is
    /// <see cref="InternalImage"/>.
    /// </summary>
    public abstract class BoardFaultTolerantBitmapImage : BitmapSource
    {
        private static readonly BitmapSource _emptyImage = CreateEmptyImage();

        private BitmapImage _internalImage;
        private bool _isLoaded;
        private bool _useImageCache = true;
        private bool _loadImmediately;

        /// <summary>
        /// The picture read from <see cref="GetImageUri"/>; null when it could not be read.
        /// </summary>
        public BitmapImage InternalImage
        {
            get
            {
                EnsureLoaded();
                return _internalImage;
            }
        }

        /// <summary>
        /// Whether the picture may come from the process-wide image cache; false reads it again.
        /// </summary>
        protected bool UseImageCache
        {
            get { return _useImageCache; }
            set { _useImageCache = value; }
        }

        /// <summary>
        /// Whether the picture is decoded completely when it is first read, instead of when it
        /// is first drawn.
        /// </summary>
        protected bool LoadImmediately
        {
            get { return _loadImmediately; }
            set { _loadImmediately = value; }
        }

        /// <summary>
        /// Address of the picture, or null when there is none yet.
        /// </summary>
        protected abstract Uri GetImageUri();

        /// <summary>
        /// Forgets the picture read so far, so the next use reads it again (after the address
        /// has changed).
        /// </summary>
        protected void ResetImage()
        {
            WritePreamble();
            _internalImage = null;
            _isLoaded = false;
            WritePostscript();
        }

        /// <summary>
        /// Reads the picture now when <see cref="LoadImmediately"/> is set.
        /// </summary>
        protected void LoadIfImmediate()
        {
            if (_loadImmediately)
            {
                EnsureLoaded();
            }
        }

        private BitmapSource Source
        {
            get
            {
                EnsureLoaded();
                if (_internalImage == null || _internalImage.IsDownloading)
                {
                    return _emptyImage;
                }
                return _internalImage;
            }
        }

        private void EnsureLoaded()
        {
            if (_isLoaded)
            {
                return;
            }
            _isLoaded = true;
            _internalImage = null;
            try
            {
                Uri uri = GetImageUri();
                if (uri == null || (uri.IsFile && !File.Exists(uri.LocalPath)))
                {
                    return;
                }
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.UriSource = uri;
                image.CacheOption = _loadImmediately ? BitmapCacheOption.OnLoad : BitmapCacheOption.Default;
                if (!_useImageCache)
                {
                    image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                }
                image.EndInit();
                if (image.IsDownloading)
                {
                    // A remote picture arrives later: draw empty until then, and tell the
                    // renderers to draw again when it is there.
                    image.DownloadCompleted += (sender, args) => { WritePreamble(); WritePostscript(); };
                    image.DownloadFailed += (sender, args) => { _internalImage = null; WritePreamble(); WritePostscript(); };
                }
                _internalImage = image;
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is NotSupportedException || ex is UriFormatException || ex is WebException
                      || ex is ArgumentException || ex is UnauthorizedAccessException || ex is InvalidOperationException))
                {
                    throw;
                }
                _internalImage = null;
            }
        }

        private static BitmapSource CreateEmptyImage()
        {
            BitmapSource empty = BitmapSource.Create(1, 1, 96, 96, PixelFormats.Bgra32, null, new byte[4], 4);
            empty.Freeze();
            return empty;
        }

        #region BitmapSource

        /// <summary>
        /// Width of the picture in pixels.
        /// </summary>
        public override int PixelWidth
        {
            get { return Source.PixelWidth; }
        }

        /// <summary>
        /// Height of the picture in pixels.
        /// </summary>
        public override int PixelHeight
        {
            get { return Source.PixelHeight; }
        }

        /// <summary>
        /// Horizontal resolution of the picture.
        /// </summary>
        public override double DpiX
        {
            get { return Source.DpiX; }
        }

        /// <summary>
        /// Vertical resolution of the picture.
        /// </summary>
        public override double DpiY
        {
            get { return Source.DpiY; }
        }

        /// <summary>
        /// Pixel format of the picture.
        /// </summary>
        public override PixelFormat Format
        {
            get { return Source.Format; }
        }

        /// <summary>
        /// Palette of the picture, if it has one.
        /// </summary>
        public override BitmapPalette Palette
        {
            get { return Source.Palette; }
        }

        /// <summary>
        /// Copies all the pixels of the picture.
        /// </summary>
        public override void CopyPixels(Array pixels, int stride, int offset)
        {
            Source.CopyPixels(pixels, stride, offset);
        }

        /// <summary>
        /// Copies the pixels of a rectangle of the picture.
        /// </summary>
        public override void CopyPixels(Int32Rect sourceRect, Array pixels, int stride, int offset)
        {
            Source.CopyPixels(sourceRect, pixels, stride, offset);
        }

        /// <summary>
        /// Copies the pixels of a rectangle of the picture into unmanaged memory.
        /// </summary>
        public override void CopyPixels(Int32Rect sourceRect, IntPtr buffer, int bufferSize, int stride)
        {
            Source.CopyPixels(sourceRect, buffer, bufferSize, stride);
        }

        #endregion

        #region Freezable

        /// <summary>
        /// Copies the address and the flags of <paramref name="source"/>; the subclass copies its
        /// own address fields.
        /// </summary>
        protected virtual void CopyFrom(BoardFaultTolerantBitmapImage source)
        {
            _useImageCache = source._useImageCache;
            _loadImmediately = source._loadImmediately;
            _internalImage = source._internalImage;
            _isLoaded = source._isLoaded;
        }

        /// <summary>
        /// Makes this instance a copy of <paramref name="sourceFreezable"/>.
        /// </summary>
        protected override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
            CopyFrom((BoardFaultTolerantBitmapImage)sourceFreezable);
        }

        /// <summary>
        /// Makes this instance a copy of the current value of <paramref name="sourceFreezable"/>.
        /// </summary>
        protected override void CloneCurrentValueCore(Freezable sourceFreezable)
        {
            base.CloneCurrentValueCore(sourceFreezable);
            CopyFrom((BoardFaultTolerantBitmapImage)sourceFreezable);
        }

        /// <summary>
        /// Makes this instance a frozen copy of <paramref name="sourceFreezable"/>.
        /// </summary>
        protected override void GetAsFrozenCore(Freezable sourceFreezable)
        {
            base.GetAsFrozenCore(sourceFreezable);
            CopyFrom((BoardFaultTolerantBitmapImage)sourceFreezable);
        }

        /// <summary>
        /// Makes this instance a frozen copy of the current value of
        /// <paramref name="sourceFreezable"/>.
        /// </summary>
        protected override void GetCurrentValueAsFrozenCore(Freezable sourceFreezable)
        {
            base.GetCurrentValueAsFrozenCore(sourceFreezable);
            CopyFrom((BoardFaultTolerantBitmapImage)sourceFreezable);
        }

        #endregion
    }
}
