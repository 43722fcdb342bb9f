using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The new content of a document cell: a local file to upload, or the removal of the
    /// document.
    /// </summary>
    public class BLOBPointer
    {
        /// <summary>
        /// The local file to upload; null when the document is removed.
        /// </summary>
        public Uri Uri { get; set; }

        /// <summary>
        /// The document is removed.
        /// </summary>
        public bool Delete { get; set; }

        /// <summary>
        /// The file's path, or empty for a removal.
        /// </summary>
        public override string ToString()
        {
            return Uri == null || Delete ? string.Empty : Uri.LocalPath;
        }
    }
}
