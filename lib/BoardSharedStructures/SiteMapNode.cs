using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A leaf of a site map: a screen or a capsule the menu opens.
    /// </summary>
    public class SiteMapNode : SiteMapContainer
    {
        private NodeType _nodeType;
        private string _realName;

        /// <summary>
        /// Creates a node with no name.
        /// </summary>
        public SiteMapNode()
        {
        }

        /// <summary>
        /// Creates a node with a name.
        /// </summary>
        public SiteMapNode(string name)
        {
            Name = name;
        }

        /// <summary>
        /// What the node opens.
        /// </summary>
        public NodeType NodeType
        {
            get { return _nodeType; }
            set { _nodeType = value; OnPropertyChanged("NodeType"); }
        }

        /// <summary>
        /// The name of the screen or capsule itself, which the shown name may differ from.
        /// </summary>
        public string RealName
        {
            get { return _realName ?? Name; }
            set { _realName = value; OnPropertyChanged("RealName"); }
        }

        /// <summary>
        /// Whether the node can be shown: it names the screen or capsule it opens.
        /// </summary>
        public override bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(RealName);
        }
    }
}
