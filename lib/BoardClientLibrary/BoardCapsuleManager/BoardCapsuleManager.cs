using System;
using System.IO;

namespace BoardCapsuleManager
{
    /// <summary>
    /// The local folders the client keeps capsule media in.
    /// </summary>
    public static class BoardCapsuleManager
    {
        /// <summary>
        /// Gets the folder of the media (images, files) downloaded from capsules and BLOB cubes.
        /// </summary>
        public static string TMP_MEDIA_DIRECTORY
        {
            get { return Path.Combine(Path.GetTempPath(), "Board", "Media"); }
        }

        /// <summary>
        /// Gets the folder of the media prepared for the web and mobile clients, ending with a
        /// directory separator, as callers append file names to it.
        /// </summary>
        public static string TMP_SILVERLIGHT_MEDIA_DIRECTORY
        {
            get { return Path.Combine(Path.GetTempPath(), "Board", "WebMedia") + Path.DirectorySeparatorChar; }
        }
    }
}
