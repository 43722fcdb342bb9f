using System;
using System.IO;

namespace BoardSharedStructures
{
    /// <summary>
    /// Settings of the service that serves screens to web and mobile clients.
    /// </summary>
    public class SilverlightServerSettings
    {
        private static readonly SilverlightServerSettings _default = new SilverlightServerSettings();

        /// <summary>
        /// Creates settings whose web root is the application's folder.
        /// </summary>
        public SilverlightServerSettings()
        {
            WebRootPath = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// The settings in use.
        /// </summary>
        public static SilverlightServerSettings Default
        {
            get { return _default; }
        }

        /// <summary>
        /// The folder the web clients are served from.
        /// </summary>
        public string WebRootPath { get; set; }

        /// <summary>
        /// The folder, under the web root, holding the images prepared for mobile clients (served
        /// as "MobileCache/name"); it is created when missing. It ends with a directory separator,
        /// as callers append file names to it.
        /// </summary>
        public string GetMobileCachePath()
        {
            string path = Path.Combine(WebRootPath ?? AppDomain.CurrentDomain.BaseDirectory, "MobileCache");
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }
    }
}
