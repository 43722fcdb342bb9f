/*
 * Keeps a disk cache of media images and remote images, and hands out read streams over a
 * companion "_ok" file that holds the image as PNG or JPEG. GetBoardImageStream gets the cached
 * path from GetBoardImageCachePath, which fetches through a caller-supplied delegate when the file
 * is missing or its write time disagrees with the current capsule's metadata, then
 * CheckConvertImage builds the "_ok" copy, converting other formats to PNG. DownloadRemoteImage
 * maps each URI to a per-process GUID, downloads it again on every call, and drops the "_ok" copy
 * only when the content hash changed. One static lock serializes fetches, downloads and
 * conversions, and the purge methods remove "_uri" downloads and snapshots at least an hour old.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardCapsuleManager;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public static class ImageCacheDownloader
    {
        /// <summary>
        /// Maps each URI to a GUID created on its first request, so the same URI reuses one cache
        /// file name for the life of the process; access is guarded by locking on the dictionary
        /// itself.
        /// </summary>
        private static readonly Dictionary<string, Guid> _uriToID = new Dictionary<string, Guid>();
        /// <summary>
        /// Shared by delegate fetches, WebClient downloads and "_ok" conversions so that no two of
        /// them write cache files at the same time.
        /// </summary>
        private static readonly object CacheFileLock = new object();

        /// <summary>
        /// Returns null when no cached file exists after the fetch attempt, because
        /// CheckConvertImage returns null for a missing original.
        /// </summary>
        public static FileStream GetBoardImageStream(string cpsPath, Guid imageID, GetMediaFunction getMediaFunction, HostDescription hostDescription)
        {
            string cachePath = GetBoardImageCachePath(cpsPath, imageID, BoardCapsuleManager.BoardCapsuleManager.TMP_SILVERLIGHT_MEDIA_DIRECTORY, getMediaFunction, hostDescription);
            return CheckConvertImage(cachePath, imageID);
        }

        /// <summary>
        /// The cache file is named by the image GUID inside cachePath, and the capsule metadata's
        /// LastModified is stamped on it as its write time, so a differing write time marks the
        /// entry stale; the path is returned even when nothing was fetched.
        /// </summary>
        public static string GetBoardImageCachePath(string cpsPath, Guid imageID, string cachePath, GetMediaFunction getMediaFunction, HostDescription hostDescription)
        {
            if (!Directory.Exists(cachePath))
            {
                Directory.CreateDirectory(cachePath);
            }

            // True when a fetch should be attempted: the file is missing, or it was stale and
            // could be deleted.
            bool handlingImageMeta = false;
            string localFilepath = Path.Combine(cachePath, imageID.ToString());
            if (File.Exists(localFilepath))
            {
                // Only tested when the capsule metadata has an entry for this image; without one,
                // an existing file is kept as it is.
                if (BoardContext.Current.CurrentCapsule != null &&
                    BoardContext.Current.CurrentCapsule.MediaMetaData != null &&
                    BoardContext.Current.CurrentCapsule.MediaMetaData.ContainsKey(imageID) &&
                    BoardContext.Current.CurrentCapsule.MediaMetaData[imageID].LastModified != File.GetLastWriteTime(localFilepath))
                {
                    // Removing the "_ok" copy as well is needed, since CheckConvertImage would
                    // otherwise keep serving the converted stale image.
                    try
                    {
                        if (File.Exists(localFilepath + "_ok"))
                        {
                            //bugfix in case of cache directory already purged
                            File.Delete(localFilepath + "_ok");
                        }
                        if (File.Exists(localFilepath))
                        {
                            //bugfix in case of cache directory already purged
                            File.Delete(localFilepath);
                        }
                        handlingImageMeta = true;
                    }
                    catch (IOException)
                    {
                        // If a delete fails, for instance because the file is open, the stale file
                        // is kept and no fetch is tried on this call.
                        handlingImageMeta = false;
                    }
                }
            }
            else
            {
                handlingImageMeta = true;
            }

            if (handlingImageMeta)
            {
                lock (CacheFileLock)
                {
                    // Checked again under the lock because another thread may have fetched the
                    // file between the first check and taking the lock.
                    if (!File.Exists(localFilepath))
                    {
                        // The delegate is expected to write a file named by the GUID into
                        // cachePath; if it does not, the stamping below is skipped.
                        getMediaFunction(hostDescription, cpsPath, imageID, cachePath);

                        if (File.Exists(localFilepath) &&
                            BoardContext.Current.CurrentCapsule != null &&
                            BoardContext.Current.CurrentCapsule.MediaMetaData != null &&
                            BoardContext.Current.CurrentCapsule.MediaMetaData.ContainsKey(imageID))
                        {
                            try
                            {
                                // With the metadata time stamped, the next call sees matching
                                // times and skips the fetch; if stamping fails, the entry is
                                // simply fetched again later.
                                File.SetLastWriteTime(localFilepath, BoardContext.Current.CurrentCapsule.MediaMetaData[imageID].LastModified);
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            return localFilepath;
        }

        /// <summary>
        /// Callback that fetches the media with this guid from the capsule at capsulePath into
        /// destinationFolder.
        /// </summary>
        public delegate void GetMediaFunction(HostDescription hostDescription, string capsulePath, Guid guid, string destinationFolder);

        /// <summary>
        /// Produces originalPath + "_ok" as a PNG or JPEG file and returns an open read stream that
        /// the caller must dispose; it tries the cheapest checks first: the metadata file
        /// extension, then the header bytes, then full decoding with System.Drawing.
        /// </summary>
        public static FileStream CheckConvertImage(string originalPath, Guid imageGuid)
        {
            if (!File.Exists(originalPath))
            {
                return null;
            }

            string convertedFileCheckPath = originalPath + "_ok";
            // Fast path outside the lock: an existing "_ok" file is served without inspection.
            if (File.Exists(convertedFileCheckPath))
            {
                return File.OpenRead(convertedFileCheckPath);
            }

            lock (CacheFileLock)
            {
                // Checked again under the lock, as another thread may have created it while this
                // one waited.
                if (!File.Exists(convertedFileCheckPath))
                {
                    // inspect images and only convert what needs converting
                    if (imageGuid != Guid.Empty &&
                        BoardContext.Current.CurrentCapsule != null &&
                        BoardContext.Current.CurrentCapsule.MediaMetaData != null &&
                        BoardContext.Current.CurrentCapsule.MediaMetaData.ContainsKey(imageGuid))
                    {
                        // Comparison ignores case, e.g. a FileName "Photo.JPG" gives ".jpg" and
                        // the file is copied unchanged without being read.
                        string ext = Path.GetExtension(BoardContext.Current.CurrentCapsule.MediaMetaData[imageGuid].FileName).ToLowerInvariant();
                        if (ext == ".jpg" || ext == ".jpeg" || ext == ".png")
                        {
                            File.Copy(originalPath, convertedFileCheckPath);
                            return File.OpenRead(convertedFileCheckPath);
                        }
                    }

                    // Compares the file's leading bytes with two fixed signatures; a match means
                    // the file is copied as it is without decoding.
                    if (FileMatchesSignature(originalPath, new List<byte[]> { new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, new byte[] { 255, 216, 255 } }))
                    {
                        File.Copy(originalPath, convertedFileCheckPath);
                        return File.OpenRead(convertedFileCheckPath);
                    }

                    // Decoding throws for data System.Drawing can't read, and that exception
                    // leaves this method with no "_ok" file written.
                    using (System.Drawing.Image img = System.Drawing.Image.FromFile(originalPath, true))
                    {
                        if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png) ||
                            img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                        {
                            File.Copy(originalPath, convertedFileCheckPath);
                            return File.OpenRead(convertedFileCheckPath);
                        }

                        // Any other format is drawn onto a new bitmap of the same width and height
                        // and saved as PNG at the "_ok" path.
                        using (System.Drawing.Bitmap png = new System.Drawing.Bitmap(img.Width, img.Height))
                        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(png))
                        {
                            g.DrawImage(img, 0, 0);
                            png.Save(convertedFileCheckPath, System.Drawing.Imaging.ImageFormat.Png);
                        }
                    }
                }
            }
            // Reached after the PNG save, or when another thread created the "_ok" file while this
            // one waited for the lock.
            return File.OpenRead(convertedFileCheckPath);
        }

        /// <summary>
        /// Reads as many bytes as the longest signature and checks whether the header starts with
        /// any one signature; with signatures of 8 and 3 bytes, 8 bytes are read and the 3-byte one
        /// is compared with the first 3 of them.
        /// </summary>
        private static bool FileMatchesSignature(string filePath, List<byte[]> signatures)
        {
            var longestSignatureLength = signatures.Select(s => s.Length).OrderByDescending(l => l).ToArray()[0];
            var fileHeader = new byte[longestSignatureLength];
            using (FileStream fs = File.Open(filePath, FileMode.Open))
            {
                fs.Read(fileHeader, 0, fileHeader.Length);
            }

            foreach (byte[] signature in signatures)
            {
                if (fileHeader.Take(signature.Length).SequenceEqual(signature))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes only files ending in "_uri" or "_uri_ok", the remote downloads and their
        /// converted copies; failures are swallowed, so files still in use stay behind.
        /// </summary>
        public static void PurgeAllRemoteImages(string dir)
        {
            if (!Directory.Exists(dir))
            {
                return;
            }

            string[] s = Directory.GetFiles(dir);
            foreach (string entry in s)
            {
                if (entry.EndsWith("_uri") || entry.EndsWith("_uri_ok"))
                {
                    try
                    {
                        if (File.Exists(entry))
                        {
                            File.Delete(entry);
                        }
                    }
                    catch
                    {
                        // dont log, likely in use
                    }
                }
            }
        }

        /// <summary>
        /// A missing directory is created and nothing is purged; otherwise each file matching
        /// pattern is deleted once it is an hour old, with per-file errors ignored.
        /// </summary>
        public static void PurgeOldControlSnapshots(string path, string pattern)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                return;
            }
            var controlSnapshots = new List<string>(Directory.GetFiles(path, pattern));
            foreach (var snapshot in controlSnapshots)
            {
                try
                {
                    // Uses creation time: a file created 59 minutes ago stays, one created 60
                    // minutes or more ago is deleted.
                    if (DateTime.Now.Subtract(File.GetCreationTime(snapshot)).TotalHours >= 1.0)
                    {
                        File.Delete(snapshot);
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Returns the SHA-256 of the file as 64 uppercase hex characters without dashes, read
        /// through a 32 KB buffer; only used to compare two versions of a download.
        /// </summary>
        private static string GetChecksumBuffered(string filePath)
        {
            using (var fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Read))
            using (var bs = new BufferedStream(fs, 1024*32))
            {
                var sha = new SHA256Managed();
                byte[] checksum = sha.ComputeHash(bs);
                return BitConverter.ToString(checksum).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Uses the same media directory as GetBoardImageStream.
        /// </summary>
        public static string DownloadRemoteImage(string uri)
        {
            return DownloadRemoteImage(uri, BoardCapsuleManager.BoardCapsuleManager.TMP_SILVERLIGHT_MEDIA_DIRECTORY);
        }

        /// <summary>
        /// Downloads uri on every call, overwriting the previous copy, and returns the local path
        /// for CheckConvertImage to convert and open.
        /// </summary>
        public static string DownloadRemoteImage(string uri, string cachePath)
        {
            if (!Directory.Exists(cachePath))
            {
                Directory.CreateDirectory(cachePath);
            }

            Guid id;
            lock (_uriToID)
            {
                if (!_uriToID.ContainsKey(uri))
                {
                    _uriToID.Add(uri, Guid.NewGuid());
                }
                id = _uriToID[uri];
            }

            // cachePath and the GUID are joined without a separator, so the file lands inside the
            // directory only when cachePath ends with one.
            string remotePath = cachePath + id + "_uri";
            string currentChecksum = null;
            // The old hash is only taken when a converted "_ok" copy exists, since only then is
            // there something to invalidate.
            if (File.Exists(remotePath) && File.Exists(remotePath + "_ok"))
            {
                currentChecksum = GetChecksumBuffered(remotePath);
            }
            // Adds TLS 1.2 to the process-wide allowed protocols and keeps those already enabled.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            lock (CacheFileLock)
            {
                using (WebClient client = new WebClient())
                {
                    // A null uri becomes an empty string; a failed download throws out of this
                    // method.
                    client.DownloadFile(uri ?? string.Empty, remotePath);
                }
            }

            if (File.Exists(remotePath + "_ok"))
            {
                // only invalidate _ok file if the contents were different from the cached entity
                var newChecksum = GetChecksumBuffered(remotePath);
                // Deleting "_ok" makes the next CheckConvertImage rebuild it from the new
                // download; identical content keeps the existing converted copy.
                if (newChecksum != currentChecksum)
                {
                    File.Delete(remotePath + "_ok");
                }
            }
            return remotePath;
        }
    }
}
