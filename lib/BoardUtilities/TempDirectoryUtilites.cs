using System;
using System.IO;

namespace BoardUtilities
{
    /// <summary>
    /// Housekeeping of the temporary folders the client downloads files into.
    /// </summary>
    public static class TempDirectoryUtilites
    {
        /// <summary>
        /// Deletes the files that downloads from the server (cell files and pictures) left in a
        /// temporary folder. A file still open elsewhere is kept, subfolders are left alone, and a
        /// folder that does not exist holds nothing to delete.
        /// </summary>
        public static void PurgeHTTPFiles(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(directory))
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                    // In use: it goes at a later purge.
                }
                catch (UnauthorizedAccessException)
                {
                    // Read-only or not ours: it stays.
                }
            }
        }
    }
}
