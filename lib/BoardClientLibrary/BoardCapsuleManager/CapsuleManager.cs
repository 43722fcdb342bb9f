using System;
using System.IO;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardCapsuleManager
{
    /// <summary>
    /// Reads the content of capsules: their screens and their media files.
    /// </summary>
    public static class CapsuleManager
    {
        /// <summary>
        /// Copies a media file of a capsule into the local media folder (when it is not there
        /// already, or older) and returns its local path; null when the capsule has no such file.
        /// The media of a capsule are kept in the folder "&lt;capsule&gt;.media" beside the capsule
        /// file, each named by its id and the extension of its file name.
        /// </summary>
        public static string GetMedia(Capsule capsule, Guid mediaId)
        {
            if (capsule == null || capsule.MediaMetaData == null || !capsule.MediaMetaData.ContainsKey(mediaId) || string.IsNullOrEmpty(capsule.Path))
            {
                return null;
            }
            var meta = capsule.MediaMetaData[mediaId];
            var extension = Path.GetExtension(meta.FileName ?? string.Empty);
            var source = Path.Combine(capsule.Path + ".media", mediaId.ToString() + extension);
            if (!File.Exists(source))
            {
                return null;
            }
            var folder = BoardCapsuleManager.TMP_MEDIA_DIRECTORY;
            Directory.CreateDirectory(folder);
            var target = Path.Combine(folder, mediaId.ToString() + extension);
            if (!File.Exists(target) || File.GetLastWriteTime(target) != meta.LastModified)
            {
                File.Copy(source, target, true);
                File.SetLastWriteTime(target, meta.LastModified);
            }
            return target;
        }

        /// <summary>
        /// Returns a screen of a capsule: among its templates (masks) for
        /// <see cref="ScreenType.Template"/>, among its screens otherwise; null when it has none
        /// with that id.
        /// </summary>
        public static Screen GetScreen(Capsule capsule, Guid screenId, ScreenType type)
        {
            if (capsule == null)
            {
                return null;
            }
            var screens = type == ScreenType.Template ? capsule.Templates : capsule.Screens;
            Screen screen;
            return screens != null && screens.TryGetValue(screenId, out screen) ? screen : null;
        }
    }
}
