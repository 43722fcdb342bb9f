using System;
using System.ComponentModel;

namespace BoardSharedStructures
{
    /// <summary>
    /// The site map of a capsule: the root folder of its menu.
    /// </summary>
    public class SiteMapDefinition : INotifyPropertyChanged
    {
        private SiteMapFolder _root;

        /// <summary>
        /// Creates a site map with an empty root.
        /// </summary>
        public SiteMapDefinition()
        {
            _root = new SiteMapFolder();
        }

        /// <summary>
        /// Raised when the root is replaced.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The root folder.
        /// </summary>
        public SiteMapFolder Root
        {
            get { return _root; }
            set
            {
                _root = value;
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("Root"));
                }
            }
        }

        /// <summary>
        /// Links every entry of the tree to its folder (after the tree was read back from
        /// storage).
        /// </summary>
        public void SetParents()
        {
            if (_root != null)
            {
                _root.Parent = null;
                _root.SetParents();
            }
        }
    }
}
