using System;
using System.IO;
using System.Windows;

namespace BoardClientLibrary
{
    /// <summary>
    /// Icons of the screen tiles of the mobile capsules.
    /// </summary>
    public static class TileIconUtils
    {
        private const string ICONS_DIR = "/BoardUILibrary;component/Images/WorkspaceIcons/32/";

        private static readonly string[] s_Icons =
        {
            "DatasheetView.png", "DocumentEdit.png", "OpenCapsule.png", "Photo.png", "Print.png",
            "AutoPlay.png", "PagerDatabase.png", "PagerEntity.png", "SelectorSummary.png", "Config.png",
        };

        /// <summary>
        /// Returns the resource path of an icon for a new screen tile. The screen id picks the
        /// icon, so the same screen always gets the same one.
        /// </summary>
        /// <param name="screenId">The id of the screen of the tile.</param>
        public static string GetRandomIcon(Guid screenId)
        {
            var index = new Random(screenId.GetHashCode()).Next(s_Icons.Length);
            return ICONS_DIR + s_Icons[index];
        }

        /// <summary>
        /// Copies an image of the application resources into a folder (once) and returns the path
        /// of the copy.
        /// </summary>
        /// <param name="folder">The folder to copy into.</param>
        /// <param name="resourcePath">The resource path of the image.</param>
        public static string GetResourceImageCachePath(string folder, string resourcePath)
        {
            var fileName = resourcePath.Trim('/').Replace('/', '_').Replace(';', '_');
            var path = Path.Combine(folder, fileName);
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(folder);
                var resource = Application.GetResourceStream(new Uri(resourcePath, UriKind.RelativeOrAbsolute));
                if (resource == null)
                {
                    throw new FileNotFoundException(string.Format(BoardUtilities.Globalization.Localize.Me("The image '{0}' is not among the resources."), resourcePath));
                }
                using (var input = resource.Stream)
                using (var output = File.Create(path))
                {
                    input.CopyTo(output);
                }
            }
            return path;
        }
    }
}
