/*
 * Tests the image cache helper in a fresh temporary folder that the constructor creates and
 * Dispose deletes with its contents. CheckConvertImage is expected to copy an image whose leading
 * bytes match the formats named in the test to a sibling file with an "_ok" suffix. It should also
 * serve an existing "_ok" copy in place of the image and return null for a missing path.
 * DownloadRemoteImage is expected to store a copy in the mobile cache folder under the web root.
 */
using System;
using System.IO;
using BoardSharedStructures;
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class ImageCacheDownloaderTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each test class instance gives every test its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ImageCacheDownloaderTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void APngOrJpegHeaderIsKeptAsTheOkCopy()
        {
            var png = Cached("png", new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 1, 2, 3 });
            var jpeg = Cached("jpeg", new byte[] { 255, 216, 255, 224, 9 });

            // The returned streams are only disposed, so that no handle stays open when the files
            // are read back below.
            using (ImageCacheDownloader.CheckConvertImage(png, Guid.Empty))
            using (ImageCacheDownloader.CheckConvertImage(jpeg, Guid.Empty))
            {
            }

            Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(png + "_ok"));
            Assert.Equal(File.ReadAllBytes(jpeg), File.ReadAllBytes(jpeg + "_ok"));
        }

        [Fact]
        public void AnExistingOkCopyIsServedAndAMissingImageGivesNothing()
        {
            var image = Cached("image", new byte[] { 1, 2, 3 });
            // The "_ok" copy holds one byte unlike the image, so reading 9 shows that the copy was
            // served instead of the image.
            File.WriteAllBytes(image + "_ok", new byte[] { 9 });

            using (var stream = ImageCacheDownloader.CheckConvertImage(image, Guid.Empty))
            {
                Assert.Equal(9, stream.ReadByte());
            }
            Assert.Null(ImageCacheDownloader.CheckConvertImage(Path.Combine(_folder, "missing"), Guid.Empty));
        }

        [Fact]
        public void ARemoteImageLandsInsideTheMobileCache()
        {
            var remote = Cached("remote.png", new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 4 });
            var settings = new SilverlightServerSettings { WebRootPath = _folder };

            // A file URI of a local file stands in for the remote image, so the download needs no
            // network.
            var path = ImageCacheDownloader.DownloadRemoteImage(new Uri(remote).AbsoluteUri, settings.GetMobileCachePath());

            // Callers hand the file on as "MobileCache/" + its name, relative to the web root.
            Assert.Equal(File.ReadAllBytes(remote), File.ReadAllBytes(Path.Combine(_folder, "MobileCache", Path.GetFileName(path))));
        }

        /// <summary>
        /// Writes the bytes to a file of that name in the test folder and returns its full path.
        /// </summary>
        private string Cached(string name, byte[] content)
        {
            var path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, content);
            return path;
        }
    }
}
