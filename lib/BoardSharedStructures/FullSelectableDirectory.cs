using System;
using System.Collections.Generic;
using System.Linq;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A folder (or file) of the server's capsule tree with everything below it, telling which
    /// entries the user may open.
    /// </summary>
    [Serializable]
    public class FullSelectableDirectory : ISelectableDirectory
    {
        /// <summary>
        /// Creates an empty entry.
        /// </summary>
        public FullSelectableDirectory()
        {
            Children = new List<FullSelectableDirectory>();
        }

        /// <summary>
        /// The name of the folder or file.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The path of the folder or file.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The user may open it.
        /// </summary>
        public bool IsSelectable { get; set; }

        /// <summary>
        /// It is a file (a capsule), not a folder.
        /// </summary>
        public bool IsFile { get; set; }

        /// <summary>
        /// The entries below it.
        /// </summary>
        public List<FullSelectableDirectory> Children { get; set; }

        /// <summary>
        /// The entries below it.
        /// </summary>
        public IEnumerable<ISelectableDirectory> SubDirectories
        {
            get { return Children == null ? Enumerable.Empty<ISelectableDirectory>() : Children.Cast<ISelectableDirectory>(); }
        }
    }
}
