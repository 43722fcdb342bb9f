using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// What a capsule records of a media file (image, document) it holds.
    /// </summary>
    [Serializable]
    public class MediaFileMetaData
    {
        /// <summary>
        /// The file name, with its extension.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// When the file was last changed.
        /// </summary>
        public DateTime LastModified { get; set; }
    }
}
