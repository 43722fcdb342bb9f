using System;
using System.IO;
using System.Linq;
using BoardSharedStructures;

namespace BoardCapsuleManager
{
    /// <summary>
    /// Looks up the media files (images, documents) a capsule holds.
    /// </summary>
    public static class MediaMetaDataManager
    {
        /// <summary>
        /// Returns the id of the capsule media file with the given file name (case is ignored,
        /// and a path before the name is not looked at), or <see cref="Guid.Empty"/> when the
        /// capsule has none.
        /// </summary>
        public static Guid FindGuidFromFileName(Capsule capsule, string fileName)
        {
            if (capsule == null || capsule.MediaMetaData == null || string.IsNullOrWhiteSpace(fileName))
            {
                return Guid.Empty;
            }
            var name = Path.GetFileName(fileName.Trim());
            foreach (Guid id in capsule.MediaMetaData.Keys)
            {
                var meta = capsule.MediaMetaData[id];
                if (meta != null && string.Equals(Path.GetFileName(meta.FileName ?? string.Empty), name, StringComparison.OrdinalIgnoreCase))
                {
                    return id;
                }
            }
            return Guid.Empty;
        }
    }
}
