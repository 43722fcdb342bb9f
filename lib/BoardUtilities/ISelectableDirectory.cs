using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// A folder or file of a directory tree that the user can pick from.
    /// </summary>
    public interface ISelectableDirectory
    {
        /// <summary>
        /// Name of the folder or file.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Full path of the folder or file.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Whether the user may pick this entry.
        /// </summary>
        bool IsSelectable { get; }

        /// <summary>
        /// Whether this entry is a file rather than a folder.
        /// </summary>
        bool IsFile { get; }

        /// <summary>
        /// The entries inside a folder; null for a file.
        /// </summary>
        IEnumerable<ISelectableDirectory> SubDirectories { get; }
    }
}
