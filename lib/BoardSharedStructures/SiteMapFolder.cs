using System;
using System.Collections.ObjectModel;

namespace BoardSharedStructures
{
    /// <summary>
    /// A folder of a site map, holding nodes and other folders in menu order.
    /// </summary>
    public class SiteMapFolder : SiteMapContainer
    {
        /// <summary>
        /// Creates an empty folder with no name.
        /// </summary>
        public SiteMapFolder()
        {
            Folders = new ObservableCollection<SiteMapContainer>();
        }

        /// <summary>
        /// Creates an empty folder with a name.
        /// </summary>
        public SiteMapFolder(string name)
            : this()
        {
            Name = name;
        }

        /// <summary>
        /// Creates an empty folder with a name, inside another folder.
        /// </summary>
        public SiteMapFolder(string name, SiteMapFolder parent)
            : this(name)
        {
            Parent = parent;
        }

        /// <summary>
        /// The entries of the folder, in menu order.
        /// </summary>
        public ObservableCollection<SiteMapContainer> Folders { get; private set; }

        /// <summary>
        /// Adds an entry at the end of the folder; the entry's parent becomes this folder.
        /// </summary>
        public void AddContainer(SiteMapContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            container.Parent = this;
            Folders.Add(container);
        }

        /// <summary>
        /// Makes this folder the parent of its entries, and so on down the tree.
        /// </summary>
        public void SetParents()
        {
            foreach (var container in Folders)
            {
                container.Parent = this;
                var folder = container as SiteMapFolder;
                if (folder != null)
                {
                    folder.SetParents();
                }
            }
        }
    }
}
