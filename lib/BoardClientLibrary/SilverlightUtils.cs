using System;
using System.IO;

namespace BoardClientLibrary
{
    /// <summary>
    /// Paths of what the client prepares for the web and mobile clients.
    /// </summary>
    public static class SilverlightUtils
    {
        /// <summary>
        /// Returns the folder the web export writes into, creating it if needed.
        /// </summary>
        public static string GetTempPath()
        {
            var path = BoardCapsuleManager.BoardCapsuleManager.TMP_SILVERLIGHT_MEDIA_DIRECTORY;
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Returns the path of the snapshot image with the given id in the web export folder.
        /// </summary>
        public static string GetSilverlightImagePath(Guid imageId)
        {
            return Path.Combine(GetTempPath(), imageId.ToString() + ".png");
        }
    }
}
