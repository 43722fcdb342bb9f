// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;

namespace BoardServer
{
    /// <summary>
    /// A folder or capsule file of the server's capsule folder.
    /// </summary>
    public class ServerDirectory
    {
        /// <summary>
        /// Creates an entry.
        /// </summary>
        public ServerDirectory(string name, string path, bool isFile, bool isSelectable)
        {
            Name = name;
            Path = path;
            IsFile = isFile;
            IsSelectable = isSelectable;
            SubDirectories = new List<ServerDirectory>();
        }

        /// <summary>
        /// Gets the name of the folder or file.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the full path.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets whether the entry is a capsule file.
        /// </summary>
        public bool IsFile { get; private set; }

        /// <summary>
        /// Gets whether the entry can be opened.
        /// </summary>
        public bool IsSelectable { get; private set; }

        /// <summary>
        /// Gets the folders and files inside a folder.
        /// </summary>
        public List<ServerDirectory> SubDirectories { get; private set; }
    }
}
